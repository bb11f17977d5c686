/// <summary>
/// Thirteen bonus kinds valued 0 to 12; Wagon1Match to Wagon4Match are 3 to 6.
/// </summary>
public enum BonusKind
{
    Battery, SpeedDown, Refresh, Wagon1Match, Wagon2Match, Wagon3Match, Wagon4Match, Key,
    PuzzleEasy, PuzzleNormal, PuzzleHard, Coin, Candy
}
