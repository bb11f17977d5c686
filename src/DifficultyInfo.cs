/*
 * Reads one difficulty level's settings from a JSON object into public fields. The type string is
 * mapped to DifficultyType, the rest are copied with AsInt or AsFloat, and gpgId is kept as a
 * string.
 */
using UnityEngine;
using SimpleJSON;

public class DifficultyInfo
{
    public DifficultyType type;
    public int wagonsCount;
    public int wagonDropsCount;
    public float startSpeed;
    public float speedInc;
    public float speedDec;
    public float batteryDec;
    public float dropBonusPeriod;
    public float bonusBatteryInc;
    public float bonusSpeedDec;
    public float openGatesDuration;
    public float dayDuration;
    public float nightDuration;
    public bool hasNightTraps;
    public string googlePlayGamesId;

    public DifficultyInfo(JSONNode jsonNode)
    {
        // Only Easy, Normal, Hard and Kids are recognised, case-sensitively; any other value
        // leaves type at the enum's default.
        switch ((string)jsonNode["type"])
        {
            case "Easy":
                type = DifficultyType.Easy;
                break;
            case "Normal":
                type = DifficultyType.Normal;
                break;
            case "Hard":
                type = DifficultyType.Hard;
                break;
            case "Kids":
                type = DifficultyType.Kids;
                break;
        }
        wagonsCount = jsonNode["wagonsCount"].AsInt;
        wagonDropsCount = jsonNode["wagonDropsCount"].AsInt;
        startSpeed = jsonNode["startSpeed"].AsFloat;
        speedInc = jsonNode["speedInc"].AsFloat;
        speedDec = jsonNode["speedDec"].AsFloat;
        batteryDec = jsonNode["batteryDec"].AsFloat;
        dropBonusPeriod = jsonNode["dropBonusPeriod"].AsFloat;
        bonusBatteryInc = jsonNode["bonusBatteryInc"].AsFloat;
        bonusSpeedDec = jsonNode["bonusSpeedDec"].AsFloat;
        openGatesDuration = jsonNode["openGatesDuration"].AsFloat;
        dayDuration = jsonNode["dayDuration"].AsFloat;
        nightDuration = jsonNode["nightDuration"].AsFloat;
        // The flag is true only when the value reads as exactly 1, so 0 or 2 both give false.
        hasNightTraps = jsonNode["hasNightTraps"].AsInt == 1;
        googlePlayGamesId = jsonNode["gpgId"];
    }
}
