/// <summary>
/// Three side kinds for a puzzle item: Edge 0, Male 1, Female 2.
/// </summary>
public enum PuzzleItemSideKind
{
    Edge, Male, Female
}
