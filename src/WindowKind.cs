/// <summary>
/// Two window kinds: Window 0, the default, and Dialog 1.
/// </summary>
public enum WindowKind
{
    Window, Dialog
}
