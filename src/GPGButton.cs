/*
 * Leaderboard button whose icon stays dimmed to alpha 0.375 until SocialManager reports
 * authentication, then fades to full opacity. While dimmed, a tap shows a message dialog instead
 * of the leaderboard. The authentication handler unsubscribes itself on its first call, and
 * OnDestroy unsubscribes only while still unauthenticated.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GPGButton : MonoBehaviour
{
    public Image icon;

    private bool buttonEnabled;
    private MessageDialog enterMessage;

    private Color currentColor;
    private Color newColor;
    private float colorFactor;
    private Tweener colorTween;
    
    #region Monobehaviour
    
    private void Start()
    {
        currentColor = icon.color;
        newColor = currentColor;

        if (!SocialManager.isAuthenticated)
        {
            // first = true sets the dimmed colour immediately, without a tween, so the icon does
            // not fade down on load.
            SetEnabled(false, true);
            SocialManager.OnAuthenticate += OnSocialManagerAuthenticate;
        }
        else
        {
            // Calls the handler directly. Its unsubscribe removes a handler that was never added,
            // which does nothing, and the icon then fades from its authored colour.
            OnSocialManagerAuthenticate();
        }
    }

    private void OnDestroy()
    {
        if (!SocialManager.isAuthenticated)
        {
            SocialManager.OnAuthenticate -= OnSocialManagerAuthenticate;
        }
    }

    #endregion

    private void SetEnabled(bool state, bool first = false)
    {
        buttonEnabled = state;

        Color color = icon.color;
        color.a = buttonEnabled ? 1f : 0.375f;

        if (first)
        {
            currentColor = newColor = color;
            icon.color = color;
        }
        else
        {
            ChangeColor(color);
        }
    }

    private void OnSocialManagerAuthenticate()
    {
        SocialManager.OnAuthenticate -= OnSocialManagerAuthenticate;
        SetEnabled(true, false);
    }

    public void OnButtonClick()
    {
        if (buttonEnabled)
        {
            Social.ShowLeaderboardUI();
            SoundManager.PlaySoundFX("button_tap");
        }
        else
        {
            WindowsManager.ShowMessageDialog(Strings.Get("EnterGPG_Message"), Strings.Get("OkButtonLabel"), false);
            SoundManager.PlaySoundFX("button_tap");
        }
    }
    
    /// <summary>
    /// If a fade is running, it is killed and currentColor is frozen at the blend shown, so the new
    /// 0.5 s fade starts from there.
    /// </summary>
    private void ChangeColor(Color color)
    {
        if (colorTween != null)
        {
            colorTween.Kill(false);
            currentColor = Color.Lerp(currentColor, newColor, colorFactor);
        }

        newColor = color;
        colorFactor = 0f;
        colorTween = DOTween.To(() => colorFactor, (x) => colorFactor = x, 1f, 0.5f).SetEase(Ease.InOutQuad).SetUpdate(true).OnUpdate(ColorTweenUpdate).OnComplete(ColorTweenComplete);
    }

    private void ColorTweenUpdate()
    {
        Color color = Color.Lerp(currentColor, newColor, colorFactor);
        icon.color = color;
    }

    private void ColorTweenComplete()
    {
        colorTween = null;
        currentColor = newColor;
    }
}
