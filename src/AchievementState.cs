/// <summary>
/// Four achievement states, valued 0 to 3 in listed order.
/// </summary>
public enum AchievementState
{
    Disabled, InProgress, Completed, Taken
}
