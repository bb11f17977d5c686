/// <summary>
/// Always and Default share 0; Buying is 1, ByPuzzle is 2.
/// </summary>
public enum LocomotiveOpeningCondition
{
    Always = 0, Default = Always, Buying = 1, ByPuzzle = 2
}
