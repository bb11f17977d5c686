/// <summary>
/// Two window buttons: Yes 0, the default, and No 1.
/// </summary>
public enum WindowButtonType
{
    Yes, No
}
