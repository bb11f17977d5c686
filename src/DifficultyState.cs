/// <summary>
/// Locked and Disabled are both 0, the default; Unlocked is 1.
/// </summary>
public enum DifficultyState
{
    Locked = 0, Disabled = Locked, Unlocked = 1
}
