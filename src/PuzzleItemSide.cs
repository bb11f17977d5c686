/// <summary>
/// Four sides clockwise from Top: Top 0, Right 1, Bottom 2, Left 3.
/// </summary>
public enum PuzzleItemSide
{
    Top, Right, Bottom, Left
}
