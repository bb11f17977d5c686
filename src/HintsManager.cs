/// <summary>
/// Two ids whose text equals their own names, as in WindowType.
/// </summary>
public static class HintsManager
{
    public static class Id
    {
        public const string TrainViewHintDialog = "TrainViewHintDialog";
        public const string TrainControlsHintDialog = "TrainControlsHintDialog";
    }
}
