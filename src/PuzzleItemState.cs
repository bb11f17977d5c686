/// <summary>
/// Hidden is 0, the default; then Shown is 1 and Placed is 2.
/// </summary>
public enum PuzzleItemState
{
    Hidden, Shown, Placed
}
