/// <summary>
/// Four difficulties valued 0 to 3; Kids comes last, after Hard.
/// </summary>
public enum DifficultyType
{
    Easy, Normal, Hard, Kids
}
