/*
 * Runs one level session and carries it across level changes. GoToLevel stores the score, the
 * start time and a clone of the level statistics in static fields, sets nextLevel and reloads the
 * level scene. The next Game instance reads these back in Awake and Start, then clears nextLevel.
 * Time.time keeps counting across scene loads, so the carried start time lets Update count minutes
 * of play for the whole run. An accident of the train's first item ends the game through Win, and
 * SaveResults writes the score once.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
	// delegates -------------------------
	public delegate void EventHandler();
	// variables -------------------------
	public static Game instance = null;
	public static bool nextLevel = false;
	public static int storedGateId;
	public static LevelStatistics storedLevelStatistics;
	public static float storedStartTime;
	public static int storedScore;
	public static int storedOldLevelId;
	public static int storedOldGateId;
	// events ----------------------------
	public event EventHandler OnWin;
	// components ------------------------
	public Field field;
	public Train train;
	// internal
	[HideInInspector]
	public float startTime;
	[HideInInspector]
	public float startLevelTime;
	[HideInInspector]
	public int score = 0;
	private bool gameEnded = false;
	private float minutes;
	private bool resultsSaved = false;

	#region MonoBehaviour ===================================================

	private void Awake()
	{
		instance = this;
		if (nextLevel)
		{
			score = storedScore;
		}
	}

	private void Start()
	{
		Profile.currentLevel.state = LevelState.Unlocked;
		// On a fresh start minutes is 0. On a carried-over start it is set to the minutes already
		// played, so Update does not report them again. For example, startTime 10 and Time.time
		// 135 give diff 125 and minutes 2.
		if (!nextLevel)
		{
			// init profile level statistics
			Profile.currentLevel.statistics.Clear();
			// get start time
			startTime = Time.time;
			startLevelTime = Time.time;
			minutes = 0;
			// init max speed
			Profile.currentLevel.statistics.maxSpeed = Profile.difficulty.startSpeed;
		}
		else
		{
			// copy profile level statistics
			Profile.currentLevel.statistics.Copy(storedLevelStatistics);
			// copy start time
			startTime = storedStartTime;
			startLevelTime = Time.time;
			float diff = Time.time - startTime;
			minutes = Mathf.Floor(diff / 60f);
		}
		// init train
		this.train.Init();
		// init field
		this.field.Init();
		// init cameras
		CamerasManager.instance.Init();
		// handlers
		this.train.firstItem.OnAccident += OnTrainAccident;
		// reset params
		nextLevel = false;
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private void Update()
	{
		// gameEnded is set by Win and stops this check. The achievement is reported only when the
		// floored minute count rises.
		if (!gameEnded)
		{
			// process playing time
			float diff = Time.time - startTime;
			float m = Mathf.Floor(diff / 60f);
			if (m > minutes)
			{
				minutes = m;
				// check playing time achievements
				Profile.ProcessAchievementValue(AchievementType.PlayingTime, minutes);
			}
		}
	}

	#endregion

	#region Handlers ========================================================

	private void OnTrainAccident(TrainItem item)
	{
		Win();
	}

	#endregion

	#region Base ============================================================

	public void Win()
	{
		gameEnded = true;
		if (OnWin != null) OnWin();
	}

	public void SaveResults()
	{
		// The flag stops OnApplicationQuit from adding the score a second time after an explicit
		// call. Kids difficulty still records the score but neither adds it to the profile total
		// nor saves achievements.
		if (resultsSaved) return;
		resultsSaved = true;
		Profile.SetRecord(Profile.difficultyType, score, true);
		if (Profile.difficultyType != DifficultyType.Kids)
		{
			Profile.score += score;
			Profile.SaveAchievements();
		}
	}

	private void OnApplicationQuit()
	{
		SaveResults();
	}

	public void GoToLevel(int nextLevelId, int gateId)
	{
		nextLevel = true;
		storedGateId = gateId;
		storedLevelStatistics = Profile.currentLevel.statistics.Clone();
		storedStartTime = this.startTime;
		storedScore = this.score;
		Train.instance.StoreParams();
		Field.instance.StoreParams();
		Profile.currentLevelId = nextLevelId;
		ScenesManager.ShowScene(SceneType.Level);
	}

	#endregion
}
