/// <summary>
/// Seven control schemes, valued 0 to 6 in listed order.
/// </summary>
public enum ControlType
{
    Buttons, DualsidedButtons, Joystick, Click, Swipe, TurnButtons, TurnClick
}
