/*
 * Builds achievement definitions from parsed JSON. Each AchievementInfo constructor maps the type
 * and valueOperation strings to enum values and copies the id and gpgId fields. It also builds one
 * AchievementStepInfo per element of the steps array, in array order. The objects are plain public
 * fields with no validation, so callers read them directly once constructed.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class AchievementInfo
{
    public int id;	
    public AchievementType type;
	public AchievementValueOperation valueOperation;
    public string googlePlayGamesId;
	public List<AchievementStepInfo> steps;

	public AchievementInfo(JSONNode jsonNode)
    {
        id = jsonNode["id"].AsInt;

        // Matching is exact and case-sensitive. A string with no case here leaves type at the
        // enum's default value instead of failing, so a misspelled type in the data goes
        // unnoticed.
        switch ((string)jsonNode["type"])
        {
		    case "PlayingTime":
                type = AchievementType.PlayingTime;
                break;
		    case "EasyScore":
                type = AchievementType.EasyScore;
                break;
		    case "NormalScore":
                type = AchievementType.NormalScore;
                break;
		    case "HardScore":
                type = AchievementType.HardScore;
                break;
		    case "YellowWagon":
                type = AchievementType.YellowWagon;
                break;
			case "RedWagon":
                type = AchievementType.RedWagon;
                break;
			case "GreenWagon":
                type = AchievementType.GreenWagon;
                break;
			case "BlueWagon":
                type = AchievementType.BlueWagon;
                break;
		    case "TrainLength":
                type = AchievementType.TrainLength;
                break;
		    case "TrainSpeed":
                type = AchievementType.TrainSpeed;
                break;
		    case "BatteryBonus":
                type = AchievementType.BatteryBonus;
                break;
		    case "SpeedDownBonus":
                type = AchievementType.SpeedDownBonus;
                break;
		    case "RefreshBonus":
                type = AchievementType.RefreshBonus;
                break;
		    case "KeyBonus":
                type = AchievementType.KeyBonus;
                break;
		    case "Locomotive1":
                type = AchievementType.Locomotive1;
                break;
			case "Locomotive2":
                type = AchievementType.Locomotive2;
                break;
			case "Locomotive3":
                type = AchievementType.Locomotive3;
                break;
			case "Locomotive4":
                type = AchievementType.Locomotive4;
                break;
			case "Locomotive5":
                type = AchievementType.Locomotive5;
                break;
			case "Locomotive6":
                type = AchievementType.Locomotive6;
                break;
			case "Locomotive7":
                type = AchievementType.Locomotive7;
                break;
        }

		// Same rule as for type: only "Set" and "Add" are recognised, and anything else keeps the
		// default AchievementValueOperation.
		switch ((string)jsonNode["valueOperation"])
       	{
			case "Set":
				valueOperation = AchievementValueOperation.Set;
				break;
			case "Add":
				valueOperation = AchievementValueOperation.Add;
				break;
		}

		googlePlayGamesId = jsonNode["gpgId"];

		steps = new List<AchievementStepInfo>();
		// Each step is built from its own array element, so steps[i] corresponds to element i of
		// the JSON steps array.
		for(int i=0; i < jsonNode["steps"].Count; i++)
        {
            AchievementStepInfo step = new AchievementStepInfo(jsonNode["steps"][i]);
            steps.Add(step);
		}
    }
}

public class AchievementStepInfo
{
	public float value;
	public int score;

	/// <summary>
	/// Pairs a float value with an int score, both read from one element of an achievement's steps
	/// array.
	/// </summary>
	public AchievementStepInfo(JSONNode jsonNode)
    {
        value = jsonNode["value"].AsFloat;
		score = jsonNode["score"].AsInt;
    }
}
