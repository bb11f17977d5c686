/// <summary>
/// Locked, Disabled and Close all mean 0, the default; Unlocked is 1.
/// </summary>
public enum LevelState
{
    Locked = 0, Disabled = Locked, Close = Locked, Unlocked = 1
}
