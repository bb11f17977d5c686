/*
 * One visual state of a tab, selected or not, which TabButtons shows or hides. Showing reactivates
 * it and tweens a factor from 0 to 1 that drives the layout group's padding, so the tab grows or
 * shrinks into place. Hiding just deactivates it. Clicks are passed on through OnClick along with
 * the button itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TabButton : MonoBehaviour
{
    public int index;
    public bool isSelected;
    public HorizontalLayoutGroup layoutGroup;
    private float showFactor;
    /// <summary>
    /// Starts true, so Show does nothing until the button has been hidden once.
    /// </summary>
    private bool shown = true;

    public delegate void EventHandler(TabButton button);
    public event EventHandler OnClick;

    private void Start()
    {
        
    }

    public void Show()
    {
        if (shown) {
            return;
        }

        shown = true;
        gameObject.SetActive(true);

        // Applied at factor 0 straight away, so the first frame already shows the starting
        // padding.
        showFactor = 0;
        ShowUpdate();

        DOTween.To(() => showFactor, x => showFactor = x, 1f, 0.3f).SetEase(Ease.OutCubic).SetUpdate(true)
            .OnUpdate(ShowUpdate)
            .OnComplete(ShowComplete);
    }

    private void ShowUpdate()
    {
        // A selected tab grows from top 40, right 60 to 60 and 80; an unselected tab shrinks from
        // 60 and 80 to 40 and 60. At factor 0.5, a selected tab gets top 50 and right 70. Bottom
        // and left mirror top and right, and a new RectOffset is assigned through the property.
        RectOffset padding = new RectOffset(layoutGroup.padding.left, layoutGroup.padding.right, layoutGroup.padding.top, layoutGroup.padding.bottom);
        if (isSelected) {
            padding.top = (int)(40 + 20 * showFactor);
            padding.right = (int)(60 + 20 * showFactor);
        } else {
            padding.top = (int)(60 - 20 * showFactor);
            padding.right = (int)(80 - 20 * showFactor);
        }
        padding.bottom = padding.top;
        padding.left = padding.right;
        layoutGroup.padding = padding;
    }

    private void ShowComplete()
    {
        
    }

    public void Hide()
    {
        if (!shown) {
            return;
        }

        shown = false;
        gameObject.SetActive(false);
    }

    public void OnButtonClick()
    {
        if (OnClick != null) {
            OnClick(this);
        }
    }
}
