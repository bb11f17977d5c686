/// <summary>
/// None is 0, so a default Direction is None; North to West are 1 to 4.
/// </summary>
public enum Direction
{
    None, North, East, South, West
}
