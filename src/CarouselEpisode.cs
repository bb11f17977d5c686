/*
 * Turns one episode's level items on a ring, placed 90° apart, and drives the ring from Update. A
 * horizontal drag moves a target angle and the shown angle eases toward it. After release, once
 * the two are within 5°, the target snaps to the nearest 90° and the front item becomes current,
 * which raises OnItemChange. While the episode is selected, the front item's colour is sent
 * through OnChangeColor: the level's back colour if it is unlocked, otherwise lockedColor.
 * SelectItem jumps straight to a level's item, and RotateToItem turns the short way to it. Titles
 * refill from localized strings on every language change.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CarouselEpisode : MonoBehaviour
{
    public delegate void EventHandler(CarouselEpisode episode);
    public delegate void ItemEventHandler(CarouselEpisode episode, CarouselItem item);
    public delegate void ColorEventHandler(CarouselEpisode episode, Color color);

    public int id;
    public bool isComingSoon;
    public CarouselItem[] items;
    public Transform circle;
    public Text title;
    public Text comingSoon;

    private int mCurrentItemIndex;
    private float currentAngle;
    private float destAngle;

    private bool drag;
    private Vector3 prevPos;
    private bool centered;

    public bool isSelected { get; private set; }

    /// <summary>
    /// OnItemChange fires only when the index actually changes, so assigning the current item again
    /// raises nothing.
    /// </summary>
    public int currentItemIndex
    {
        get { return mCurrentItemIndex; }
        set
        {
            if (mCurrentItemIndex != value)
            {
                mCurrentItemIndex = value;
                
                if (OnItemChange != null)
                {
                    OnItemChange(this, currentItem);
                }
            }
        }
    }

    public CarouselItem currentItem { get { return items[currentItemIndex]; } }

    public event ItemEventHandler OnItemChange;
    public event ColorEventHandler OnChangeColor;

    private float circleScale;
    private Color lockedColor = Utils.HexToColor("25768f");
    
    #region Monobehaviour
    
    private void Start()
    {
        // The circle's authored x scale is stored once as the base that ArrangeItems multiplies on
        // every frame.
        circleScale = circle.localScale.x;
        
        OnLanguageChange();
        Localizing.OnLanguageChange += OnLanguageChange;
    }

    private void OnDestroy()
    {
        Localizing.OnLanguageChange -= OnLanguageChange;
    }

    #endregion

    private void OnLanguageChange()
    {
        if (title != null)
        {
            title.text = Strings.Get("Episode" + id + "_MenuTitle");
        }
        
        if (comingSoon != null)
        {
            comingSoon.text = Strings.Get("Episode_ComingSoon");
        }
    }

    private void Update()
    {
        if (!isComingSoon && isSelected)
        {
            // A drag can start only on the selected, available episode and not over UI. Once
            // started, it continues until the button is released, even if the episode stops being
            // selected.
            if (Input.GetMouseButtonDown(0) && !TouchManager.IsPointerOverUIObject())
            {
                prevPos = Input.mousePosition;
                drag = true;
            }
        }

        if (drag && Input.GetMouseButton(0))
        {
            Vector3 pos = Input.mousePosition;
            // The drag is scaled by screen width, so a swipe across the whole screen turns the
            // ring 240° at any resolution. For example, 270 pixels on a 1080-wide screen adds 60°.
            float shift = (pos.x - prevPos.x) / Screen.width;
            prevPos = pos;
            destAngle += shift * 240f;
        }

        if (drag && Input.GetMouseButtonUp(0))
        {
            drag = false;
            centered = false;
        }

        // Each frame closes a fraction, 5 times unscaled delta time, of the remaining gap.
        // Unscaled time keeps the ring moving while the time scale is zero.
        currentAngle = Mathf.Lerp(currentAngle, destAngle, Time.unscaledDeltaTime * 5f);
        
        if (!drag && !centered)
        {
            if (Mathf.Abs(currentAngle - destAngle) < 5f)
            {
                // Snapping happens once per release, because centered blocks it until the next
                // drag ends or SelectItem clears it.
                destAngle = Mathf.Round(destAngle / 90f) * 90f;
                centered = true;
                
                float delta = destAngle;
                
                while (delta < 0f) delta += 360f;
                while (delta >= 360f) delta -= 360f;

                // The angle is normalised to [0, 360) and mirrored, because positive ring angles
                // bring higher-numbered items forward in reverse. For example, destAngle -90
                // becomes 270, then 90, giving index 1. destAngle 0 becomes 360, and 4 % 4 gives
                // index 0.
                delta = 360f - delta;

                currentItemIndex = (int)Mathf.Round(delta / 90f) % 4;
                DispatchChangeColor();
            }
        }

        ArrangeItems();
    }

    private void ArrangeItems()
    {
        float angle = currentAngle * Mathf.Deg2Rad;
        // This value runs from 0 to 1 and back four times per turn. It is 0 when the ring rests on
        // a multiple of 90° and 1 halfway between, at 45°. As a result, items spread from radius
        // 12.5 out to 16.5 while turning and pull back in when aligned.
        float sin = (Mathf.Sin(-Mathf.PI / 2f + angle * 4f) + 1f) / 2f;
        
        float r0 = 12.5f;
        float r = r0 + 4f * sin;

        for (int i = 0; i < items.Length; i++)
        {
            Transform item = items[i].transform;
            float a = angle + i * Mathf.PI / 2f - Mathf.PI / 2f;
            item.localPosition = new Vector3(r * Mathf.Cos(a), 0, r * Mathf.Sin(a));
        }
        
        // The circle grows with a third of the ring's relative spread. At r = 16.5, r/r0 - 1 =
        // 0.32, so k ≈ 1.107.
        float k = (r / r0 - 1f) / 3f + 1f;
        
        circle.localScale = Vector3.one * circleScale * k;
    }

    public void SetSelected(bool state)
    {
        isSelected = state;
        DispatchChangeColor();
    }

    public void DispatchChangeColor()
    {
        // Only the selected episode may drive the shared background colour; calls on other
        // episodes send nothing.
        if (!isSelected)
        {
            return;
        }

        CarouselItem item = items[currentItemIndex];

        Color color = lockedColor;
        // A missing profile or any state other than Unlocked keeps lockedColor.
        if (item.profile != null)
        {
            if (item.profile.state == LevelState.Unlocked)
            {
                color = item.profile.info.back;
            }
        }

        if (OnChangeColor != null)
        {
            OnChangeColor(this, color);
        }
    }

    /// <summary>
    /// If no item has the given level id, currentItemIndex keeps its previous value and the ring
    /// jumps to that item.
    /// </summary>
    public void SelectItem(int id)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].profile.info.id == id)
            {
                currentItemIndex = i;
                break;
            }
        }

        // This jumps straight to the angle with no animation, used when the menu opens; the next
        // Update snaps there and dispatches the level's colour.
        destAngle = 360f - 90f * currentItemIndex;
        currentAngle = destAngle;
        centered = false;
    }

    public void RotateToItem(int id)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].profile.info.id == id)
            {
                currentItemIndex = i;
                break;
            }
        }

        // The target angle for item i is 360 - 90i, so item 1 gives 270. The target is then
        // shifted by whole turns to within 180° of the current angle rounded to 90°, so the ring
        // takes the short way. For example, from 0, item 1's 270 becomes -90.
        destAngle = 360f - 90f * currentItemIndex;

        float roundedAngle = Mathf.Round(currentAngle / 90f) * 90f;
        if (destAngle < roundedAngle)
        {
            while (roundedAngle - destAngle > 180f)
            {
                destAngle += 360f;
            }
        }

        if (destAngle > roundedAngle)
        {
            while (destAngle - roundedAngle > 180f)
            {
                destAngle -= 360f;
            }
        }
    }
}
