/*
 * Shows whether a carousel scroll button can be used. Changing isActive toggles the Button and its
 * scaler and fades the icon's alpha to 1 or 0.15 over 0.5 s of unscaled time. A change made
 * mid-fade starts from the blended colour reached so far.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CarouselScrollButton : MonoBehaviour
{
    public Button button;
    public ButtonScaler buttonScaler;
    public Image icon;

    private Color currentColor;
    private Color newColor;
    private float colorFactor;
    private Tweener colorTween;

    /// <summary>
    /// Starts true, so setting true first does nothing; only a change to false starts the first
    /// fade.
    /// </summary>
    private bool mIsActive = true;

    public bool isActive
    {
        get { return mIsActive; }
        set
        {
            if (mIsActive != value)
            {
                mIsActive = value;

                button.interactable = mIsActive;
                buttonScaler.isActive = mIsActive;

                Color color = icon.color;
                color.a = mIsActive ? 1f : 0.15f;
                ChangeColor(color);
            }
        }
    }
    
    #region Monobehaviour
    
    private void Awake()
    {
        // Records the icon's authored colour as the start of the first fade.
        currentColor = icon.color;
        newColor = currentColor;
    }

    #endregion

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
