/// <summary>
/// Five house-light states valued 0 to 4, Off first, StaticOn last.
/// </summary>
public enum HouseLightState
{
    Off, On, Random, StaticOff, StaticOn
}
