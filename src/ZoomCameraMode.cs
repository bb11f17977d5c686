/// <summary>
/// Three zoom targets: Train 0, the default, Wagon 1, Bonus 2.
/// </summary>
public enum ZoomCameraMode
{
    Train, Wagon, Bonus
}
