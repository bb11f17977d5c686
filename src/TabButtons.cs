/*
 * Keeps one tab selected among buttons paired by index, one of each pair marked selected and one
 * not. Selecting an index shows the selected variant for that index and the plain variant for
 * every other index, and hides the rest. It then raises OnSelect unless told not to. Only the
 * plain variants listen for clicks.
 */
using UnityEngine;

public class TabButtons : MonoBehaviour
{
    public TabButton[] buttons;
    [HideInInspector]
    public int selectedIndex = -1;

    public delegate void SelectEventHandler(int index);
    public event SelectEventHandler OnSelect;

    private void Awake()
    {
        foreach (var button in buttons) {
            if (!button.isSelected) {
                button.OnClick += OnButtonClick;
            }
        }

        SelectButton(0);
    }

    public void SelectButton(int index, bool fireEvent = true)
    {
        // Reselecting the current tab does nothing and raises no event.
        if (selectedIndex == index) {
            return;
        }

        selectedIndex = index;

        foreach (var button in buttons) {
            if (button.isSelected) {
                if (button.index == index) {
                    button.Show();
                } else {
                    button.Hide();
                }
            } else {
                if (button.index == index) {
                    button.Hide();
                } else {
                    button.Show();
                }
            }
        }

        if (fireEvent && OnSelect != null) {
            OnSelect(index);
        }
    }

    private void OnButtonClick(TabButton clickedButton)
    {
        SelectButton(clickedButton.index, true);
    }
}
