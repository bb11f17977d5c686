/// <summary>
/// Two puzzle award types: Score 0, the default, and Locomotive 1.
/// </summary>
public enum PuzzleAwardType
{
    Score, Locomotive
}
