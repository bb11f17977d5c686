/// <summary>
/// Two camera views; Normal is another name for Field, both 0.
/// </summary>
public enum CameraView
{
    Field = 0, Normal = Field, Train = 1
}
