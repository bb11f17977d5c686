/// <summary>
/// Three camera modes: ThirdPerson 0, the default, Perspective 1, Top 2.
/// </summary>
public enum CameraMode
{
    ThirdPerson, Perspective, Top
}
