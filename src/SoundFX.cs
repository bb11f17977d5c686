/*
 * String keys naming the game's sound effects, grouped by source: button taps, train wagon drops,
 * takes and matches, accidents, a drop and take pair for each bonus kind, score and win jingles,
 * lock opening, achievements, coins and city tube sounds. Being const, they can serve as switch
 * case labels.
 */
using UnityEngine;

public class SoundFX
{
	/// <summary>
	/// Holds the literal text none, not null or an empty string, so it compares like any other key.
	/// </summary>
	public const string None = "none";
	
	public const string ButtonTap = "button_tap";
	public const string TrainWagonDrop = "train_wagon_drop";
	/// <summary>
	/// Three numbered take variants whose values differ only in the trailing digit.
	/// </summary>
	public const string TrainWagonTake1 = "train_wagon_take_1";
	public const string TrainWagonTake2 = "train_wagon_take_2";
	public const string TrainWagonTake3 = "train_wagon_take_3";
	/// <summary>
	/// The first match and later matches have distinct keys.
	/// </summary>
	public const string TrainWagonMatchFirst = "train_wagon_match_first";
	public const string TrainWagonMatch = "train_wagon_match";
	public const string TrainAccident = "train_accident";
	/// <summary>
	/// Drop keys for battery, speed down, refresh, wagon match, key, puzzle and coin; matching take
	/// keys follow.
	/// </summary>
	public const string BonusBatteryDrop = "bonus_battery_drop";
	public const string BonusSpeedDownDrop = "bonus_speed_down_drop";
	public const string BonusRefreshDrop = "bonus_refresh_drop";
	public const string BonusWagonMatchDrop = "bonus_wagon_match_drop";
	public const string BonusKeyDrop = "bonus_key_drop";
	public const string BonusPuzzleDrop = "bonus_puzzle_drop";
	public const string BonusCoinDrop = "bonus_coin_drop";
	public const string BonusBatteryTake = "bonus_battery_take";
	public const string BonusSpeedDownTake = "bonus_speed_down_take";
	public const string BonusRefreshTake = "bonus_refresh_take";
	public const string BonusWagonMatchTake = "bonus_wagon_match_take";
	public const string BonusKeyTake = "bonus_key_take";
	public const string BonusPuzzleTake = "bonus_puzzle_take";
	public const string BonusCoinTake = "bonus_coin_take";
	public const string ScoreFireworks = "score_fireworks";
	/// <summary>
	/// Three separate end-of-run keys: zero, applause and applause for a record.
	/// </summary>
	public const string WinZero = "win_zero";
	public const string WinApplause = "win_applause";
	public const string WinApplauseRecord = "win_applause_record";
	public const string LockOpen = "lock_open";
	public const string AchievementTake = "achievement_take";
	public const string CoinsTake = "coins_take";
	public const string CoinsStore = "coins_store";
	public const string CityTubeAlarm = "city_tube_alarm";
	public const string CityTubeNoise = "city_tube_noise";
}
