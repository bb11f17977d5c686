/// <summary>
/// Two puzzle states: Locked is 0, the default, and Unlocked is 1.
/// </summary>
public enum PuzzleState
{
    Locked, Unlocked
}
