/*
 * Runs a 3-2-1 countdown, then shows the localized start text, starts the train moving and hides
 * itself a second later. It begins by itself shortly after Awake only when the tutorial is
 * complete; otherwise Countdown has to be called from outside.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartCountdown : MonoBehaviour
{
    public static StartCountdown instance;

    public Text numLabel;
    public Text goLabel;

    private int num;

    private HintDialog rulesHintDialog;
    private Window controlsWindow;


    private void Awake()
    {
        instance = this;
        numLabel.text = string.Empty;
        goLabel.text = string.Empty;

        if(Profile.isTutorialComplete)
        {
            Invoke("Countdown", 0.1f);
        }
    }


    private void OnDestroy()
    {
        instance = null;
    }

    public void Countdown()
    {
        // Tick decrements first, so 4 shows 3, then 2 and 1 at one-second steps, and the fourth
        // tick reaches 0 and finishes.
        num = 4;
        numLabel.text = string.Empty;
        goLabel.text = string.Empty;
        // Reactivated here because Hide deactivates the object at the end of a previous run.
        gameObject.SetActive(true);
        Tick();
    }

    private void Tick()
    {
        num--;

        if (num > 0)
        {
            numLabel.text = num.ToString();
            Invoke("Tick", 1);
        }
        else if (num == 0)
        {
            FinishCountdown();
        }
    }

    private void OnControlsWindowHideStart(Window window)
    {
        controlsWindow.OnHideStart -= OnControlsWindowHideStart;
        controlsWindow = null;
        FinishCountdown();
    }

    private void FinishCountdown()
    {
        numLabel.text = string.Empty;
        goLabel.text = Strings.Get("StartGame_Label");
        Invoke("Hide", 1);
        Train.instance.StartMove();
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
