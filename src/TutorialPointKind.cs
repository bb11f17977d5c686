/// <summary>
/// Three tutorial point kinds: Swipe 0, Match 1, Finish 2.
/// </summary>
public enum TutorialPointKind
{
    Swipe, Match, Finish
}
