/// <summary>
/// Thirteen hint kinds valued 0 to 12, RulesHint first, RateUsHint last.
/// </summary>
public enum HintType
{
    RulesHint, AchievementsHint, BonusHint, ControlsHint, MessageHint, WelcomeHint,
    KidsDifficultyHint, UnlockLevelHint, UnlockDifficultyHint, UnlockPuzzleHint,
    LocomotiveByPuzzleHint, LocomotiveOpenedHint, RateUsHint
}
