/// <summary>
/// Two operations for an achievement value: Set is 0, Add is 1.
/// </summary>
public enum AchievementValueOperation
{
    Set, Add
}
