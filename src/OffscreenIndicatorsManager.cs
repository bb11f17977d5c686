/*
 * Keeps one on-screen pointer for each train or bonus drop the field reports, creating it when the
 * drop appears and destroying it when the drop hides. While any window is open the whole layer is
 * slid out, and it returns when the last window closes; this works by growing this rect's offsets
 * so its children are pushed past the screen edges.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class OffscreenIndicatorsManager : MonoBehaviour
{
    public GameObject indicatorObject;
    public Sprite[] trainIcons;
    public Sprite[] bonusIcons;

    /// <summary>
    /// Live indicators; RemoveIndicator finds one by the transform of its drop.
    /// </summary>
    private List<OffscreenIndicator> indicators = new List<OffscreenIndicator>();

    private int indicatorNum;

    private bool initialized;
    /// <summary>
    /// Starts true so that the Hide call in Start, made when a window is already open, is not
    /// skipped.
    /// </summary>
    private bool shown = true;

    private RectTransform rectTransform;
    /// <summary>
    /// 1 means fully shown and 0 fully pushed out; it is tweened between the two and applied by
    /// ShowTweenUpdate.
    /// </summary>
    private float showFactor = 1f;
    private Tweener showTween;


    private void Start()
    {
        Field.instance.OnTrainDropAdd += TrainDropAdd;
        Field.instance.OnTrainDropHide += TrainDropHide;

        Field.instance.OnBonusDropAdd += BonusDropAdd;
        Field.instance.OnBonusDropHide += BonusDropHide;

        WindowsManager.OnWindowShow += OnWindowShow;
        WindowsManager.OnWindowHide += OnWindowHide;

        rectTransform = (RectTransform)transform;
        // Public Show and Hide calls made before this point return without effect.
        initialized = true;

        if (WindowsManager.openedWindowsCount > 0)
        {
            Hide(true);
        }
    }

    private void OnDestroy()
    {
        WindowsManager.OnWindowShow -= OnWindowShow;
        WindowsManager.OnWindowHide -= OnWindowHide;
    }

    private void TrainDropAdd(TrainDrop drop)
    {
        // Icons are indexed by kind minus 2, so the icon for kind value 2 sits at index 0.
        AddIndicator(drop.transform, trainIcons[(int)drop.model.kind - 2]);
    }

    private void TrainDropHide(TrainDrop drop)
    {
        RemoveIndicator(drop.transform);
    }

    private void BonusDropAdd(BonusDrop drop)
    {
        AddIndicator(drop.transform, bonusIcons[(int)drop.model.kind]);
    }

    private void BonusDropHide(BonusDrop drop)
    {
        RemoveIndicator(drop.transform);
    }

    private void AddIndicator(Transform target, Sprite icon)
    {
        GameObject indicatorObj = Instantiate(indicatorObject);
        indicatorObj.name = "Indicator" + indicatorNum;
        indicatorNum++;

        indicatorObj.transform.SetParent(transform, false);
        indicatorObj.SetActive(true);

        OffscreenIndicator indicator = indicatorObj.GetComponent<OffscreenIndicator>();
        indicator.target = target;
        indicator.iconImage.sprite = icon;
        indicators.Add(indicator);
    }

    private void RemoveIndicator(Transform target)
    {
        foreach(OffscreenIndicator indicator in indicators)
        {
            if(indicator.target == target)
            {
                // The break right after Remove means the enumerator is never advanced over the
                // changed list, and only the first match is removed.
                indicators.Remove(indicator);
                Destroy(indicator.gameObject);
                break;
            }
        }
    }

    private void OnWindowShow(Window window, bool immediate)
    {
        Hide(immediate);
    }

    private void OnWindowHide(Window window, bool immediate)
    {
        // A closing window brings the layer back only once no other window remains open.
        if (WindowsManager.openedWindowsCount == 0)
        {
            Show(immediate);
        }
    }

    private void DeleteShowTween()
    {
        if (showTween != null)
        {
            showTween.Kill(false);
            showTween = null;
        }
    }

    public void Show(bool immediate = false)
    {
        if(!initialized || shown)
        {
            return;
        }

        shown = true;
        DeleteShowTween();

        if (immediate)
        {
            showFactor = 1f;
            ShowTweenUpdate();
        }
        else
        {
            // Waits 0.2 s, then eases in over 0.3 s; SetUpdate(true) keeps it running while time
            // scale is zero.
            showTween = DOTween.To(() => showFactor, (x) => showFactor = x, 1f, 0.3f).SetDelay(0.2f).SetEase(Ease.OutCubic).SetUpdate(true).OnUpdate(ShowTweenUpdate).OnComplete(ShowTweenComplete);
        }
    }

    /// <summary>
    /// Offsets scale by (1 - showFactor): at 0 the rect extends 260 units past each side, at 0.5 by
    /// 130, and at 1 it fits its parent exactly.
    /// </summary>
    private void ShowTweenUpdate()
    {
        ((RectTransform)transform).offsetMin = new Vector2(-260f, -260f) * (1f - showFactor);
        ((RectTransform)transform).offsetMax = new Vector2(260f, 260f) * (1f - showFactor);
    }

    private void ShowTweenComplete()
    {
        DeleteShowTween();
    }

    public void Hide(bool immediate = false)
    {
        if (!initialized || !shown)
        {
            return;
        }

        shown = false;
        DeleteShowTween();

        if (immediate)
        {
            showFactor = 0f;
            ShowTweenUpdate();
        }
        else
        {
            showTween = DOTween.To(() => showFactor, (x) => showFactor = x, 0f, 0.3f).SetEase(Ease.InCubic).SetUpdate(true).OnUpdate(ShowTweenUpdate).OnComplete(HideTweenComplete);
        }        
    }

    private void HideTweenComplete()
    {
        DeleteShowTween();
    }
}
