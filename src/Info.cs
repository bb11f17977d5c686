/*
 * Loads the game's static configuration from six JSON text assets in Resources into public static
 * lists and one camera object, and provides lookups over them. Init parses each asset with
 * SimpleJSON, walks the array under the matching top-level key and builds one info object per
 * element, keeping file order. The lookups, and every reader of these fields, depend on Init
 * having run first; until then the fields are null. LevelInfo, LocomotiveInfo and PuzzleInfo below
 * each turn one JSON element into typed fields.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Info
{
	public static List<DifficultyInfo> difficulties;
	public static List<LevelInfo> levels;
	public static List<LocomotiveInfo> locomotives;
	public static List<AchievementInfo> achievements;
	public static List<PuzzleInfo> puzzles;
	public static CameraInfo camera;

	/// <summary>
	/// A missing asset makes Resources.Load return null, so the following ToString throws and Init
	/// stops partway, with later fields left as they were. Each list is created anew, so calling
	/// Init again rebuilds rather than appends.
	/// </summary>
	public static void Init()
	{
		TextAsset difficultyJson = Resources.Load<TextAsset>("difficulty");
		JSONNode difficultyNode = JSON.Parse(difficultyJson.ToString());

		difficulties = new List<DifficultyInfo>();
		for (int i = 0; i < difficultyNode["difficulty"].Count; i++)
		{
			DifficultyInfo difficulty = new DifficultyInfo(difficultyNode["difficulty"][i]);
			difficulties.Add(difficulty);
		}

		TextAsset levelsJson = Resources.Load<TextAsset>("levels");
		JSONNode levelsNode = JSON.Parse(levelsJson.ToString());

		levels = new List<LevelInfo>();
		for (int i = 0; i < levelsNode["levels"].Count; i++)
		{
			LevelInfo level = new LevelInfo(levelsNode["levels"][i]);
			levels.Add(level);
		}

		TextAsset locomotivesJson = Resources.Load<TextAsset>("locomotives");
		JSONNode locomotivesNode = JSON.Parse(locomotivesJson.ToString());

		locomotives = new List<LocomotiveInfo>();
		for (int i = 0; i < locomotivesNode["locomotives"].Count; i++)
		{
			LocomotiveInfo locomotive = new LocomotiveInfo(locomotivesNode["locomotives"][i]);
			locomotives.Add(locomotive);
		}

		TextAsset achievementsJson = Resources.Load<TextAsset>("achievements");
		JSONNode achievementsNode = JSON.Parse(achievementsJson.ToString());

		achievements = new List<AchievementInfo>();
		for (int i = 0; i < achievementsNode["achievements"].Count; i++)
		{
			AchievementInfo achievement = new AchievementInfo(achievementsNode["achievements"][i]);
			achievements.Add(achievement);
		}

		TextAsset puzzlesJson = Resources.Load<TextAsset>("puzzles");
		JSONNode puzzlesNode = JSON.Parse(puzzlesJson.ToString());

		puzzles = new List<PuzzleInfo>();
		for (int i = 0; i < puzzlesNode["puzzles"].Count; i++)
		{
			PuzzleInfo puzzle = new PuzzleInfo(puzzlesNode["puzzles"][i]);
			puzzles.Add(puzzle);
		}

		TextAsset cameraJson = Resources.Load<TextAsset>("camera");
		JSONNode cameraNode = JSON.Parse(cameraJson.ToString());

		camera = new CameraInfo(cameraNode);
	}

	/// <summary>
	/// Indexes by the enum's numeric value, so the entries in the difficulty asset must be ordered
	/// to match DifficultyType. A value past the end throws ArgumentOutOfRangeException.
	/// </summary>
	public static DifficultyInfo GetDifficultyByType(DifficultyType type)
	{
		return Info.difficulties[(int)type];
	}

	/// <summary>
	/// Linear scan that returns the first level whose id matches, or null when none does.
	/// </summary>
	public static LevelInfo GetLevelById(int id)
	{
		foreach (var level in Info.levels)
		{
			if (level.id == id)
				return level;
		}

		return null;
	}
}

public class LevelInfo
{
	public int id;
	public int episodeId;
	public Color back;
	public string scene;
	public int cost;
	public int numGates;

	/// <summary>
	/// The JSON key episode feeds episodeId; scene is stored as the raw string.
	/// </summary>
	public LevelInfo(JSONNode jsonNode)
	{
		id = jsonNode["id"].AsInt;
		episodeId = jsonNode["episode"].AsInt;
		back = Utils.HexToColor(jsonNode["back"]);
		scene = jsonNode["scene"];
		cost = jsonNode["cost"].AsInt;
		numGates = jsonNode["numGates"].AsInt;
	}
}

public class LocomotiveInfo
{
	public class SkillInfo
	{
		public LocomotiveSkillKind kind;
		public float value;
	}

	public int id;
	public Color back;
	public Color buyEffect;
	public Color selection;
	public LocomotiveOpeningCondition openingCondition;
	public int openingValue;
	public List<SkillInfo> skills;

	public LocomotiveInfo(JSONNode jsonNode)
	{
		id = jsonNode["id"].AsInt;
		back = Utils.HexToColor(jsonNode["back"]);
		buyEffect = Utils.HexToColor(jsonNode["buyEffect"]);
		selection = Utils.HexToColor(jsonNode["selection"]);

		// Always is the default, so a missing or unrecognized opening string keeps it; only the
		// exact strings Buying and ByPuzzle change it.
		openingCondition = LocomotiveOpeningCondition.Always;
		switch ((string)jsonNode["opening"])
		{
			case "Buying":
				openingCondition = LocomotiveOpeningCondition.Buying;
				break;
			case "ByPuzzle":
				openingCondition = LocomotiveOpeningCondition.ByPuzzle;
				break;
		}

		// Read whatever the opening condition is.
		openingValue = jsonNode["value"].AsInt;

		skills = new List<SkillInfo>();
		for (int i = 0; i < jsonNode["skills"].Count; i++)
		{
			SkillInfo skill = new SkillInfo();
			// An unknown or missing kind leaves None, but the value is still read and the skill is
			// still added.
			skill.kind = LocomotiveSkillKind.None;
			switch ((string)jsonNode["skills"][i]["kind"])
			{
				case "Battery":
					skill.kind = LocomotiveSkillKind.Battery;
					break;
				case "Speed":
					skill.kind = LocomotiveSkillKind.Speed;
					break;
				case "Coins":
					skill.kind = LocomotiveSkillKind.Coins;
					break;
				case "Wagons":
					skill.kind = LocomotiveSkillKind.Wagons;
					break;
				case "MatchCount":
					skill.kind = LocomotiveSkillKind.MatchCount;
					break;
				case "MatchCoins":
					skill.kind = LocomotiveSkillKind.MatchCoins;
					break;
				case "KeysDelay":
					skill.kind = LocomotiveSkillKind.KeysDelay;
					break;
			}
			skill.value = jsonNode["skills"][i]["value"].AsFloat;

			skills.Add(skill);
		}
	}
}

public class PuzzleInfo
{
	public int id;
	public int episodeId;
	public DifficultyType difficulty;
	public int cols;
	public int rows;
	public string previewName;
	public string imageName;
	public int width;
	public int height;
	public int cost;
	public PuzzleAwardType awardType;
	public int awardValue;

	public PuzzleInfo(JSONNode jsonNode)
	{
		id = jsonNode["id"].AsInt;
		episodeId = jsonNode["episode"].AsInt;
		// Cast without a range check, so any integer is kept even if no DifficultyType member has
		// that value.
		difficulty = (DifficultyType)(jsonNode["difficulty"].AsInt);
		cols = jsonNode["cols"].AsInt;
		rows = jsonNode["rows"].AsInt;
		previewName = jsonNode["preview"];
		imageName = jsonNode["image"];
		width = jsonNode["width"].AsInt;
		height = jsonNode["height"].AsInt;
		cost = jsonNode["cost"].AsInt;

		// Score unless award is exactly Locomotive; value is read as the award amount for either
		// type.
		awardType = PuzzleAwardType.Score;
		switch ((string)jsonNode["award"])
		{
			case "Locomotive":
				awardType = PuzzleAwardType.Locomotive;
				break;
		}
		awardValue = jsonNode["value"].AsInt;
	}
}
