/// <summary>
/// None is 0, the default; seven skill kinds follow as 1 to 7.
/// </summary>
public enum LocomotiveSkillKind
{
    None, Battery, Speed, Coins, Wagons, MatchCount, MatchCoins, KeysDelay
}
