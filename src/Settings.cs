/*
 * Static tuning values and switches read across the game: a review prompt run count, store and
 * feedback links, remote catalog addresses, debug toggles, a table of match scores, bonus drop
 * timings and the night alarm length.
 */
using UnityEngine;

public class Settings
{
	public static int runsToReview = 5;
	public static string googlePlayUrl = "https://play.google.com/store/apps/details?id=com.example.BraveTrain";

	public static string formUrl = "https://forms.example/feedback";
	public static string brilaTorUrl = "https://games-catalog.example/catalog/catalog.json";
	public static string papercraftUrl = "https://papercraft.example/papercraft/bravetrain/papercraft.json";

	/// <summary>
	/// Debug switches; each defaults to false.
	/// </summary>
	public static bool isShowResetButton = false;
	public static bool isTestDrop = false;
	public static bool isTestTrap = false;
	public static bool isTestPuzzles = false;
	public static bool isTestKey = false;
	
	//match profit
	public static int currentMatchScore1 = 15;
	public static int currentMatchScore2 = 30;
	public static int currentMatchScore3 = 57;
	public static int currentMatchScore4 = 93;
	public static int currentMatchScore5 = 140;
	public static int currentMatchScore6 = 200;
	
	//drop times
	public static float dropFirstBonusTime = 5.0f;
	public static float dropBonusDelay = 2.0f;
	public static float dropBatteryStartValue = 0.75f;
	public static float dropBatteryMinValue = 0.25f;
	public static float dropSpeedDownStartValue = 1.0f;
	public static float dropSpeedDownMaxValue = 6.0f;
	/// <summary>
	/// Static initializers run in declaration order, so this reads isTestPuzzles once, at type
	/// initialization; changing isTestPuzzles at runtime leaves this value as it was.
	/// </summary>
	public static int dropPuzzleScore = isTestPuzzles ? 10 : 100;
	public static float dropKeyTime = 60.0f;
	public static float minDropCoinTime = 10.0f;
	public static float maxDropCoinTime = 20.0f;
	
	//night mode
	public static float nightAlarmDuration = 3.0f;

	/// <summary>
	/// Has an empty body, so calling it changes nothing.
	/// </summary>
	public static void Init()
	{
	}
}
