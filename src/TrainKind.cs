/// <summary>
/// Six train parts: Train 0, Trailer 1, and Wagon1 to Wagon4 as 2 to 5.
/// </summary>
public enum TrainKind
{
    Train, Trailer, Wagon1, Wagon2, Wagon3, Wagon4
}
