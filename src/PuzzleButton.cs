/*
 * Shows the total of new items across all puzzles on a badge when the screen starts, e.g. 2 + 0 +
 * 3 shows 5; the button opens the puzzles window.
 */
using UnityEngine;
using UnityEngine.UI;

public class PuzzleButton : MonoBehaviour
{
    public NewIndicator newIndicator;

    private void Start()
    {
        int count = 0;
        foreach (PuzzleProfile puzzle in Profile.puzzles)
            count += puzzle.newItemsCount;

        if (count > 0)
            newIndicator.Show(count);
        else
            newIndicator.Hide();
    }

    public void OnButtonClick()
    {
        WindowsManager.ShowWindow(WindowType.PuzzlesWindow);
        SoundManager.PlaySoundFX("button_tap");
    }
}
