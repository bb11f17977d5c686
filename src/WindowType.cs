/// <summary>
/// Seventeen window types valued 0 to 16; TrainViewHintDialog and TrainControlsHintDialog share
/// their names with the HintsManager.Id strings.
/// </summary>
public enum WindowType
{
    SettingsWindow, ControlsWindow, DifficultyWindow, PuzzlesWindow, WinWindow, MessageDialog,
    ConfirmDialog, HintDialog, BottomHintDialog, HelpDialog, LanguagePopup, SettingsHintDialog,
    TrainViewHintDialog, TrainControlsHintDialog, StoreDialog, StoreProductDialog,
    StoreAdProductDialog
}
