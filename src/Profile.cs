/*
 * Holds the player's persistent state in static members: review counters, score, per-difficulty
 * records, camera and control settings, shown hints, and one profile object per catalog entry in
 * Info for difficulties, levels, locomotives, achievements and puzzles. Init must run first. It
 * builds those lists, hooks each item's OnChange so an item change rewrites only its own stored
 * section, then calls Clear for defaults and Load to overlay what PlayerPrefs holds. Data is
 * stored as six hand-built JSON strings under six PlayerPrefs keys. Most setters act only on a
 * real change, save the scalar section, then raise a static event.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System.Globalization;



public class Profile
{
	/// <summary>
	/// PlayerPrefs keys. Each one holds a single JSON object that its matching Save method writes
	/// and that Load reads back.
	/// </summary>
	private const string PROFILE_VAR_NAME = "Profile";
	private const string DIFFICULTIES_VAR_NAME = "Difficulties";
	private const string LEVELS_VAR_NAME = "Levels";
	private const string LOCOMOTIVES_VAR_NAME = "Locomotives";
	private const string ACHIEVEMENTS_VAR_NAME = "Achievements";
	private const string PUZZLES_VAR_NAME = "Puzzles";
	
	/// <summary>
	/// Kept between 0 and Settings.runsToReview by the setter. Load raises it by one on every call.
	/// </summary>
	private static int mRunsToReview;
	private static bool mReviewShown;
	private static bool mReviewNeverShowAgain;

	// -+-+-+-+-+-+-+-+-+-+-+

	// General:

	private static int mScore;
	/// <summary>
	/// Indexed by the integer value of DifficultyType. Clear allocates four slots.
	/// </summary>
	private static int[] mRecords;
	public static List<DifficultyProfile> difficulties;
	private static DifficultyType mDifficultyType;
	/// <summary>
	/// Cached entry of Info.difficulties at index (int)mDifficultyType. The setter, Clear and Load
	/// each refresh it together with the type.
	/// </summary>
	private static DifficultyInfo mDifficulty;
	private static CameraMode mCameraMode;
	private static float mCameraZoom;
	private static ControlType mControlType;
	private static List<string> shownHints;

	// Levels:

	public static List<LevelProfile> levels;
	private static int mCurrentLevelId;
	private static bool mIsAllLevelsUnlocked;

	// Locomotives:

	public static List<LocomotiveProfile> locomotives;
	private static int mSelectedLocomotiveId;

	// Achievements:

	public static List<AchievementProfile> achievements;

	// Puzzles:

	public static List<PuzzleProfile> puzzles;
	private static int mCurrentPuzzleId;
	
	// -+-+-+-+-+-+-+-+-+-+-+-+-

	public static event EventHandler OnScoreChange;
	public static event EventHandler OnDifficultyChange;
	public static event EventHandler OnCameraModeChange;
	public static event EventHandler OnControlTypeChange;
	public static event EventHandler OnSelectedLocomotiveChange;
	public static event EventHandler OnReset;
	public static event AchievementProfile.StepEventHandler OnAchievementComplete;

	// -+-+-+-+-+-+-+-+-+-+-+-+-
	
	// Review:
	
	public static int runsToReview
	{
		get
		{
			return mRunsToReview;
		}
		
		set
		{
			// If Settings.runsToReview is 5, assigning 7 stores 5 and assigning -1 stores 0. The
			// profile is saved only when the clamped value differs from the stored one.
			int runs = Mathf.Clamp(value, 0, Settings.runsToReview);
			
			if (mRunsToReview != runs)
			{
				mRunsToReview = runs;
				SaveProfile();
			}
		}
	}
	
	public static bool reviewShown
	{
		get
		{
			return mReviewShown;
		}
		set
		{
			// Held only in memory: SaveProfile writes no key for it and Clear does not reset it.
			if (mReviewShown != value)
			{
				mReviewShown = value;
			}
		}
	}
	
	public static bool reviewNeverShowAgain
	{
		get
		{
			return mReviewNeverShowAgain;
		}
		set
		{
			if (mReviewNeverShowAgain != value)
			{
				mReviewNeverShowAgain = value;
				SaveProfile();
			}
		}
	}
	
	// -+-+-+-+-+-+-+-+-+-+-
	
	// General:
	
	#region General:
	
	// --- Score:

	public static int score
	{
		get
		{
			return mScore;
		}
		
		set
		{
			if (mScore != value)
			{
				// The value is stored before OnScoreChange fires. Assigning the current score
				// again neither saves nor raises the event.
				mScore = value;
				SaveProfile();
				if (OnScoreChange != null) OnScoreChange();
			}
		}
	}

	/// <summary>
	/// With score 100, SpendScore(30) leaves 70 and returns true, going through the setter, so it
	/// saves and fires OnScoreChange. SpendScore(150) leaves the score unchanged, opens the store
	/// dialog and returns false.
	/// </summary>
	public static bool SpendScore(int score)
	{
		if (Profile.score >= score)
		{
			Profile.score -= score;
			return true;
		}
		else
		{
			WindowsManager.ShowDialog(WindowType.StoreDialog, false);
			return false;
		}
	}
	
	// --- Records:
	
	public static int GetRecord(DifficultyType difficultyType)
	{
		// The enum value is used directly as the index, so each DifficultyType must fall inside
		// the array's four slots.
		return mRecords[(int)difficultyType];
	}
	
	public static void SetRecord(DifficultyType difficultyType, int value, bool saveProfile = true)
	{
		// Only a higher value replaces the record. With a record of 120, passing 100 changes
		// nothing, while 150 is stored and reported through SocialManager unless the difficulty is
		// Kids. Passing saveProfile false lets a caller save later.
		if (mRecords[(int)difficultyType] < value)
		{
			mRecords[(int)difficultyType] = value;

			if (difficultyType != DifficultyType.Kids)
			{
				SocialManager.ReportScore(difficultyType);
			}

			if (saveProfile)
			{
				SaveProfile();
			}
		}
	}
	
	// --- Difficulty:

	public static DifficultyType difficultyType
	{
		get
		{
			return mDifficultyType;
		}
		
		set
		{
			if (mDifficultyType != value)
			{
				mDifficultyType = value;
				// The lookup is by enum index, so Info.difficulties must be in DifficultyType
				// order.
				mDifficulty = Info.difficulties[(int)mDifficultyType];
				SaveProfile();
				if (OnDifficultyChange != null) OnDifficultyChange();
			}
		}
	}
	
	public static DifficultyInfo difficulty
	{
		get
		{
			return mDifficulty;
		}
	}
	
	/// <summary>
	/// Linear search that returns the first profile whose info type matches, or null.
	/// </summary>
	public static DifficultyProfile GetDifficultyByType(DifficultyType type)
	{
		foreach (DifficultyProfile difficultyProfile in difficulties)
		{
			if (difficultyProfile.info.type == type)
			{
				return difficultyProfile;
			}
		}
		
		return null;
	}
	
	public static DifficultyProfile difficultyProfile
	{
		get
		{
			return GetDifficultyByType(mDifficultyType);
		}
	}
	
	/// <summary>
	/// Subscribed in Init to every DifficultyProfile's OnChange. It rewrites the whole Difficulties
	/// section.
	/// </summary>
	private static void OnDifficultyProfileChange(DifficultyProfile difficulty)
	{
		SaveDifficulties();
	}
	
	// --- Camera:

	public static CameraMode cameraMode
	{
		get
		{
			return mCameraMode;
		}
		
		set
		{
			if (mCameraMode != value)
			{
				mCameraMode = value;
				SaveProfile();
				if (OnCameraModeChange != null) OnCameraModeChange();
			}
		}
	}

	public static float cameraZoom
	{
		get
		{
			return mCameraZoom;
		}
		
		set
		{
			if (mCameraZoom != value)
			{
				mCameraZoom = value;
				SaveProfile();
			}
		}
	}
	
	// --- Control:
	
	public static ControlType controlType
	{
		get
		{
			return mControlType;
		}
		
		set
		{
			if (mControlType != value)
			{
				mControlType = value;
				SaveProfile();
				if (OnControlTypeChange != null) OnControlTypeChange();
			}
		}
	}
	
	// --- Hints:
	
	public static bool IsHintShown(string key)
	{
		// Exact string match against the keys recorded by SetHintShown.
		return shownHints.Contains(key);
	}
	
	public static void SetHintShown(string key)
	{
		// A key already present is ignored and nothing is saved, so the list holds no duplicates.
		if (!shownHints.Contains(key))
		{
			shownHints.Add(key);
			SaveProfile();
		}
	}
	
	public static bool isTutorialComplete
	{
		get
		{
			// Tutorial completion is stored as the RulesHint key in shownHints, so it is persisted
			// with the profile section. The setter marks that key as shown.
			string key = HintType.RulesHint.ToString();
			return IsHintShown(key);
		}
		
		set
		{
			string key = HintType.RulesHint.ToString();
			SetHintShown(key);
		}
	}
	
	#endregion
	
	// -+-+-+-+-+-+-+-+-+-+-
	
	// Levels:
	
	#region Levels:
	
	// --- Current:

	public static int currentLevelId
	{
		get
		{
			return mCurrentLevelId;
		}
		
		set
		{
			// Held only in memory. SaveProfile writes no key for it, and Clear sets it to 1.
			if (mCurrentLevelId != value)
			{
				mCurrentLevelId = value;
			}
		}
	}

	public static int nextLevelId
	{
		get
		{
			// The next level is found by position in Info.levels, not by id arithmetic. With 10
			// levels and the current one at index 9, the index becomes 10, which equals Count, so
			// it wraps to 0 and the first level's id is returned.
			int nextLevelIndex = Info.levels.IndexOf(Info.GetLevelById(currentLevelId));

			nextLevelIndex++;

			if (nextLevelIndex == Info.levels.Count)
			{
				nextLevelIndex = 0;
			}
			
			return Info.levels[nextLevelIndex].id;
		}
	}
	
	public static bool isAllLevelsUnlocked
	{
		get
		{
			// Cached flag, recomputed by CheckAllLevelsComplete from Clear, from Load and on every
			// level change.
			return mIsAllLevelsUnlocked;
		}
	}

	// --- Level:
	
	public static LevelProfile GetLevelById(int id)
	{
		foreach (LevelProfile levelProfile in levels)
		{
			if (levelProfile.info.id == id)
			{
				return levelProfile;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Builds a new list on each call, in the order of levels. It is empty when no level has that
	/// episode.
	/// </summary>
	public static List<LevelProfile> GetLevelsByEpisodeId(int episodeId)
	{
		List<LevelProfile> levelList = new List<LevelProfile>();
		
		foreach (LevelProfile levelProfile in levels)
		{
			if (levelProfile.info.episodeId == episodeId)
			{
				levelList.Add(levelProfile);
			}
		}
		
		return levelList;
	}
	
	public static LevelProfile currentLevel
	{
		get
		{
			return GetLevelById(mCurrentLevelId);
		}
	}
	
	/// <summary>
	/// The unlocked flag is recomputed before the Levels section is saved.
	/// </summary>
	private static void OnLevelChange(LevelProfile level)
	{
		CheckAllLevelsComplete();
		
		SaveLevels();
	}
	
	private static void CheckAllLevelsComplete()
	{
		// True unless some level is in the Close state, so an empty level list also yields true.
		mIsAllLevelsUnlocked = true;

		foreach (LevelProfile levelProfile in levels)
		{
			if (levelProfile.state == LevelState.Close)
			{
				mIsAllLevelsUnlocked = false;
				break;
			}
		}
	}
	
	#endregion
	
	// Locomotives:
	
	#region Locomotives:

	public static int selectedLocomotiveId
	{
		get
		{
			return mSelectedLocomotiveId;
		}
		
		set
		{
			if (mSelectedLocomotiveId != value)
			{
				// Saved before OnSelectedLocomotiveChange fires, matching the other setters.
				mSelectedLocomotiveId = value;
				SaveProfile();
				if (OnSelectedLocomotiveChange != null) OnSelectedLocomotiveChange();
			}
		}
	}
	
	/// <summary>
	/// Returns null when no locomotive has that id, so selectedLocomotive can be null.
	/// </summary>
	public static LocomotiveProfile GetLocomotiveById(int id)
	{
		for (int i = 0; i < locomotives.Count; i++)
		{
			if (locomotives[i].info.id == id)
			{
				return locomotives[i];
			}
		}
		
		return null;
	}

	public static LocomotiveProfile selectedLocomotive
	{
		get
		{
			return GetLocomotiveById(mSelectedLocomotiveId);
		}
	}
	
	private static void OnLocomotiveChange(LocomotiveProfile locomotive)
	{
		SaveLocomotives();
	}
	
	#endregion
	
	// Achievements:

	#region Achievements:

	public static void ProcessAchievementValue(AchievementType type, float value)
	{
		// While the Kids difficulty is active, achievement progress is ignored. An AchievementType
		// with no profile is skipped silently.
		if (difficultyType != DifficultyType.Kids)
		{
			AchievementProfile achievement = GetAchievementByType(type);
			
			if (achievement != null)
			{
				achievement.ProcessValue(value);
			}
		}
	}

	public static AchievementProfile GetAchievementById(int id)
	{
		for (int i = 0; i < achievements.Count; i++)
		{
			if (achievements[i].info.id == id)
			{
				return achievements[i];
			}
		}

		return null;
	}
	
	public static AchievementProfile GetAchievementByType(AchievementType type)
	{
		for (int i = 0; i < achievements.Count; i++)
		{
			if (achievements[i].info.type == type)
			{
				return achievements[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Relays every achievement's OnStepComplete through the single static OnAchievementComplete,
	/// so listeners subscribe once instead of per achievement.
	/// </summary>
	private static void OnAchievementStepComplete(AchievementProfile achievement, AchievementStepProfile step)
	{
		if (OnAchievementComplete != null) OnAchievementComplete(achievement, step);
	}
	
	private static void OnAchievementChange(AchievementProfile achievement)
	{
		SaveAchievements();
	}
	
	#endregion
	
	// Puzzles:
	
	#region Puzzles:
	
	// --- Current:
	
	public static int currentPuzzleId
	{
		get
		{
			return mCurrentPuzzleId;
		}
		
		set
		{
			if (mCurrentPuzzleId != value)
			{
				mCurrentPuzzleId = value;
			}
		}
	}
	
	// --- Puzzle:
	
	public static PuzzleProfile GetPuzzleById(int id)
	{
		foreach (PuzzleProfile puzzleProfile in puzzles)
		{
			if (puzzleProfile.info.id == id)
			{
				return puzzleProfile;
			}
		}
		
		return null;
	}
	
	public static PuzzleProfile GetPuzzle(int episodeId, DifficultyType difficulty)
	{
		foreach (PuzzleProfile puzzleProfile in puzzles)
		{
			// Returns the first puzzle matching both episode and difficulty, or null.
			if (puzzleProfile.info.episodeId == episodeId && puzzleProfile.info.difficulty == difficulty)
			{
				return puzzleProfile;
			}
		}
		
		return null;
	}
	
	public static PuzzleProfile currentPuzzle
	{
		get
		{
			return GetPuzzleById(mCurrentPuzzleId);
		}
	}
	
	private static void OnPuzzleChange(PuzzleProfile puzzle)
	{
		SavePuzzles();
	}
	
	#endregion
	
	// -+-+-+-+-+-+-+-+-+-+-
	
	// Memento:
	
	#region Methods:

	public static void Init()
	{
        // Each list gets one profile per Info entry, in Info's order, and each profile's handlers
        // are attached here. Clear and Load both iterate these lists, so they depend on this step
        // having run.
        difficulties = new List<DifficultyProfile>();
        for (int difficultyIndex = 0; difficultyIndex < Info.difficulties.Count; difficultyIndex++)
        {
            DifficultyProfile difficultyProfile = new DifficultyProfile(Info.difficulties[difficultyIndex]);
            difficultyProfile.OnChange += OnDifficultyProfileChange;
            difficulties.Add(difficultyProfile);
        }
		
		// -+-
		
		levels = new List<LevelProfile>();
		for (int i = 0; i < Info.levels.Count; i++)
		{
			LevelProfile levelProfile = new LevelProfile(Info.levels[i]);
			levelProfile.OnChange += OnLevelChange;
			levels.Add(levelProfile);
		}
		
		locomotives = new List<LocomotiveProfile>();
		for (int i = 0; i < Info.locomotives.Count; i++)
		{
			LocomotiveProfile locomotiveProfile = new LocomotiveProfile(Info.locomotives[i]);
			locomotiveProfile.OnChange += OnLocomotiveChange;
			locomotives.Add(locomotiveProfile);
		}
		
		achievements = new List<AchievementProfile>();
		for (int i = 0; i < Info.achievements.Count; i++)
		{
			AchievementProfile achievementProfile = new AchievementProfile(Info.achievements[i]);
			achievementProfile.OnStepComplete += OnAchievementStepComplete;
			achievementProfile.OnChange += OnAchievementChange;
			achievements.Add(achievementProfile);
		}
		
		puzzles = new List<PuzzleProfile>();
		for (int i = 0; i < Info.puzzles.Count; i++)
		{
			PuzzleProfile puzzleProfile = new PuzzleProfile(Info.puzzles[i]);
			puzzleProfile.OnChange += OnPuzzleChange;
			puzzles.Add(puzzleProfile);
		}
		
		// Clear comes first so any field or item missing from stored data keeps its default; Load
		// then overwrites what it finds.
		Clear();
		
		Load();
	}
	
	private static void Clear()
	{
		mRunsToReview = 0;
		mReviewNeverShowAgain = false;
		
		mScore = 0;
		mRecords = new int[4];
		mDifficultyType = DifficultyType.Easy;
		mDifficulty = Info.difficulties[(int)mDifficultyType];
		// The default camera mode is the second entry of Info.camera.cameraModes, and zoom starts
		// at the maximum.
		mCameraMode = Info.camera.cameraModes[1].mode;
		mCameraZoom = Info.camera.maxZoom;
		mControlType = ControlType.Swipe;
		shownHints = new List<string>();

        for (int difficultyIndex = 0; difficultyIndex < difficulties.Count; difficultyIndex++)
        {
            difficulties[difficultyIndex].Clear();
        }
		
		mCurrentLevelId = 1;
		for (int i = 0; i < levels.Count; i++)
		{
			levels[i].Clear();
		}
		// Recomputed after every level is cleared, so the flag matches the reset states.
		CheckAllLevelsComplete();
		
		mSelectedLocomotiveId = 1;
		for (int i = 0; i < locomotives.Count; i++)
		{
			locomotives[i].Clear();
		}
		
		for (int i = 0; i < achievements.Count; i++)
		{
			achievements[i].Clear();
		}
		
		mCurrentPuzzleId = 1;
		for (int i = 0; i < puzzles.Count; i++)
		{
			puzzles[i].Clear();
		}
	}
	
	public static void Load()
	{
        // Each section is loaded only if its key exists. An absent section keeps the defaults from
        // Clear.
        if (PlayerPrefs.HasKey(PROFILE_VAR_NAME))
        {
            string src = PlayerPrefs.GetString(PROFILE_VAR_NAME);
            var node = JSON.Parse(src);
            
            mRunsToReview = node["rtr"].AsInt;
            // Booleans are stored as 0 or 1.
            mReviewNeverShowAgain = node["rns"].AsInt == 1;

            mScore = node["sc"].AsInt;
            // The loop count comes from the stored array, not from mRecords.Length.
            for (int i = 0; i < node["rec"].Count; i++)
            {
                mRecords[i] = node["rec"][i].AsInt;
            }

            // A stored value of 0 or less falls back to locomotive id 1.
            mSelectedLocomotiveId = Mathf.Max(1, node["lc"].AsInt);
            mDifficultyType = (DifficultyType)node["di"].AsInt;
            mDifficulty = Info.difficulties[(int)mDifficultyType];
            mCameraMode = (CameraMode)node["cm"].AsInt;
            mCameraZoom = node["cz"].AsFloat;
            mControlType = (ControlType)node["ct"].AsInt;
            shownHints = new List<string>();
            for (int i = 0; i < node["hnt"].Count; i++)
            {
                shownHints.Add((string)node["hnt"][i]);
            }
        }

        if (PlayerPrefs.HasKey(DIFFICULTIES_VAR_NAME))
		{
			string src = PlayerPrefs.GetString(DIFFICULTIES_VAR_NAME);
			var node = JSON.Parse(src);
			
			// Entries are matched by their stored "tp" type, not by position. An entry whose type
			// has no profile is skipped.
			for (int difficultyIndex = 0; difficultyIndex < node["dff"].Count; difficultyIndex++)
			{
				DifficultyProfile difficultyProfile = GetDifficultyByType((DifficultyType)node["dff"][difficultyIndex]["tp"].AsInt);
				if (difficultyProfile != null)
				{
					difficultyProfile.UpdateFromJSON(node["dff"][difficultyIndex]);
				}
			}
		}

		if (PlayerPrefs.HasKey(LEVELS_VAR_NAME))
		{
			string src = PlayerPrefs.GetString(LEVELS_VAR_NAME);
			var node = JSON.Parse(src);
			
			for (int i = 0; i < node["lvl"].Count; i++)
			{
				// Entries are matched by id, so stored ids absent from Info are skipped, and
				// levels without a stored entry keep their cleared state.
				LevelProfile levelProfile = GetLevelById(node["lvl"][i]["id"].AsInt);
				if (levelProfile != null)
				{
					levelProfile.UpdateFromJSON(node["lvl"][i]);
				}
			}
			
			// Recomputed once after all stored level states are applied.
			CheckAllLevelsComplete();
		}
		
		if (PlayerPrefs.HasKey(LOCOMOTIVES_VAR_NAME))
		{
			string src = PlayerPrefs.GetString(LOCOMOTIVES_VAR_NAME);
			var node = JSON.Parse(src);
			
			for (int i = 0; i < node["loc"].Count; i++)
			{
				LocomotiveProfile locomotiveProfile = GetLocomotiveById(node["loc"][i]["id"].AsInt);
				if (locomotiveProfile != null)
				{
					locomotiveProfile.UpdateFromJSON(node["loc"][i]);
				}
			}
		}
		
		if (PlayerPrefs.HasKey(ACHIEVEMENTS_VAR_NAME))
		{
			string src = PlayerPrefs.GetString(ACHIEVEMENTS_VAR_NAME);
			var node = JSON.Parse(src);
			
			for (int i = 0; i < node["ach"].Count; i++)
			{
				AchievementProfile achievementProfile = GetAchievementById(node["ach"][i]["id"].AsInt);
				if (achievementProfile != null)
				{
					achievementProfile.UpdateFromJSON(node["ach"][i]);
				}
			}
		}
		
		if (PlayerPrefs.HasKey(PUZZLES_VAR_NAME))
		{
			string src = PlayerPrefs.GetString(PUZZLES_VAR_NAME);
			var node = JSON.Parse(src);
			
			for (int i = 0; i < node["pzl"].Count; i++)
			{
				PuzzleProfile puzzleProfile = GetPuzzleById(node["pzl"][i]["id"].AsInt);
				if (puzzleProfile != null)
				{
					puzzleProfile.UpdateFromJSON(node["pzl"][i]);
				}
			}
		}

		// Goes through the property, so the count is clamped and the profile is saved when it
		// changes. This runs on every Load, even when no profile key exists.
		runsToReview++;
	}

	public static void SaveProfile()
	{
		// Built by string concatenation. The keys must match those Load reads: rtr, rns, sc, rec,
		// lc, di, cm, cz, ct and hnt.
		string src = "{";
		
		src += "\"rtr\":" + mRunsToReview + ",";
		src += "\"rns\":" + (mReviewNeverShowAgain ? "1" : "0") + ",";
		
		src += "\"sc\":" + mScore + ",";
		// Written as a comma-joined array with no trailing comma, for example [0,15,0,0].
		src += "\"rec\":[";
		for (int i = 0; i < mRecords.Length; i++)
		{
			src += mRecords[i];
			if (i < mRecords.Length - 1)
			{
				src += ",";
			}
		}
		src += "],";
		
		src += "\"lc\":" + mSelectedLocomotiveId + ",";
		src += "\"di\":" + (int)mDifficultyType + ",";
		src += "\"cm\":" + (int)mCameraMode + ",";
		// The float is written with the invariant culture, so a locale using a decimal comma
		// writes no comma into the JSON.
		src += "\"cz\":" + mCameraZoom.ToString(CultureInfo.InvariantCulture) + ",";
		src += "\"ct\":" + (int)mControlType + ",";
		src += "\"hnt\":[";
		// Hint keys are joined with commas as they stand.
		for (int i = 0; i < shownHints.Count; i++)
		{
			src += shownHints[i];
			if (i < shownHints.Count - 1)
			{
				src += ",";
			}
		}
		src += "]";
		
		src += "}";
		
		PlayerPrefs.SetString(PROFILE_VAR_NAME, src);
	}
	
	public static void SaveDifficulties()
	{
        string src = "{";

        src += "\"dff\":[";
        // Each difficulty supplies its own JSON through GetJSON. Load reads the array back from
        // "dff" and matches entries by their "tp" field.
        for (int difficultyIndex = 0; difficultyIndex < difficulties.Count; difficultyIndex++)
        {
            src += difficulties[difficultyIndex].GetJSON();
            if (difficultyIndex < difficulties.Count - 1)
            {
                src += ",";
            }
        }
        src += "]";
        
        src += "}";

        PlayerPrefs.SetString(DIFFICULTIES_VAR_NAME, src);
	}

	public static void SaveLevels()
	{
		string src = "{";
		
		src += "\"lvl\":[";
		// Load matches these entries by their "id" field, so each level's GetJSON output must
		// include it.
		for (int i = 0; i < levels.Count; i++)
		{
			src += levels[i].GetJSON();
			if (i < levels.Count - 1)
			{
				src += ",";
			}
		}
		src += "]";
		
		src += "}";
		
		PlayerPrefs.SetString(LEVELS_VAR_NAME, src);
	}
	
	public static void SaveLocomotives()
	{
		string src = "{";

		src += "\"loc\":[";
		for (int i = 0; i < locomotives.Count; i++)
		{
			// Load reads this array from "loc" and matches entries by "id".
			src += locomotives[i].GetJSON();
			if (i < locomotives.Count - 1)
			{
				src += ",";
			}
		}
		src += "]";
		
		src += "}";
		
		PlayerPrefs.SetString(LOCOMOTIVES_VAR_NAME, src);
	}

	public static void SaveAchievements()
	{
		string src = "{";
		
		src += "\"ach\":[";
		for (int i = 0; i < achievements.Count; i++)
		{
			// Load reads this array from "ach" and matches entries by "id".
			src += achievements[i].GetJSON();
			if (i < achievements.Count - 1)
			{
				src += ",";
			}
		}
		src += "]";
		
		src += "}";
		
		PlayerPrefs.SetString(ACHIEVEMENTS_VAR_NAME, src);
	}
	
	public static void SavePuzzles()
	{
		string src = "{";
		
		src += "\"pzl\":[";
		for (int i = 0; i < puzzles.Count; i++)
		{
			// Load reads this array from "pzl" and matches entries by "id".
			src += puzzles[i].GetJSON();
			if (i < puzzles.Count - 1)
			{
				src += ",";
			}
		}
		src += "]";
		
		src += "}";
		
		PlayerPrefs.SetString(PUZZLES_VAR_NAME, src);
	}

	public static void Reset()
	{
		// Clear assigns fields directly and raises no change events. Every section is then
		// rewritten so stored data matches the defaults, and OnReset fires last so listeners see
		// the cleared state.
		Clear();
		SaveProfile();
		SaveDifficulties();
		SaveLevels();
		SaveLocomotives();
		SaveAchievements();
		SavePuzzles();

		CamerasManager.cameraView = CameraView.Field;

		if (OnReset != null) OnReset();
	}
	
	#endregion
	
	// -+-+-+-+-+-+-+-+-+-+-+-+-

	public delegate void EventHandler();
}
