/// <summary>
/// Two turn directions: Left 0, the default, and Right 1.
/// </summary>
public enum RotateDirection
{
    Left, Right
}
