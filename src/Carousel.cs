/*
 * Lays the episodes out on an arc around the carousel origin and rotates the list so the selected
 * episode faces the camera. It also fades the background images and circles toward the colour the
 * selected episode reports. Start places the episodes and subscribes to their item, colour and
 * item-select events. It then selects the episode of Profile's current level and, one frame later,
 * that level's item. An item click either picks the level and opens the difficulty window, or
 * switches to the clicked item's episode. Episode and item changes are re-raised as this class's
 * own events, which other menu controls reach through the static instance.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Carousel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other components can use it from their Start;
    /// handlers running at teardown should check it for null.
    /// </summary>
    public static Carousel instance;

    public Transform carouselCamera;
    public Transform episodesList;
    public CarouselEpisode[] episodes;
    public SpriteRenderer[] circles;
    public UnityEngine.UI.Image[] backImages;

    public CarouselScrollButton leftButton;
    public CarouselScrollButton rightButton;
    
    /// <summary>
    /// Zero-based index into episodes, while episode ids are one-based, which is why every id is
    /// turned into an index with "- 1".
    /// </summary>
    [HideInInspector]
    public int currentEpisodeIndex;
    private float radius;
    private float dAngle;
    private float currentAngle;
    private float destAngle;
    
    private Color currentColor;
    private Color newColor;
    private float colorFactor;
    private Tweener colorTween;
    
    public event CarouselEpisode.EventHandler OnEpisodeChange;
    public event CarouselEpisode.ItemEventHandler OnItemChange;

    public CarouselEpisode currentEpisode { get { return episodes[currentEpisodeIndex]; } }

    #region Monobehaviour
    
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        radius = 160f;
        dAngle = 20f;

        // Moves the camera back along local z beyond the ring. With radius 160 it sits at z =
        // -206, which is 46 units in front of the nearest episode.
        carouselCamera.localPosition = new Vector3(carouselCamera.localPosition.x, carouselCamera.localPosition.y, -(radius + 46f));

        for (int i = 0; i < episodes.Length; i++)
        {
            // Episode i sits dAngle degrees further round the circle, starting from -90°. So
            // episode 0 lands at (0, 0, -160), the point nearest the camera, and episode 1 at -70°
            // lands at about (54.7, 0, -150.4). The Y rotation of -i*dAngle turns each episode to
            // match its place on the ring.
            float angle = i * dAngle * Mathf.Deg2Rad - Mathf.PI / 2f;
            episodes[i].transform.localPosition = new Vector3(radius * Mathf.Cos(angle), 0f, radius * Mathf.Sin(angle));
            episodes[i].transform.localEulerAngles = new Vector3(0f, -i * dAngle, 0f);

            episodes[i].OnItemChange += OnEpisodeItemChange;
            episodes[i].OnChangeColor += OnEpisodeChangeColor;

            for (int j = 0; j < episodes[i].items.Length; j++)
            {
                episodes[i].items[j].OnSelect += OnEpisodeItemSelect;
            }
        }

        SelectEpisode(Profile.currentLevel.info.episodeId - 1);
        StartCoroutine(SelectItem());
    }

    private void OnDestroy()
    {
        instance = null;
    }

    #endregion
    
    private System.Collections.IEnumerator SelectItem()
    {
        // Waiting until the end of the frame lets each CarouselItem's Start fill in the profile
        // that the episode's SelectItem reads when matching level ids.
        yield return new WaitForEndOfFrame();

        episodes[Profile.currentLevel.info.episodeId - 1].SelectItem(Profile.currentLevelId);
    }

    private void OnEpisodeItemSelect(CarouselItem item)
    {
        // A click on an item of an unselected episode only brings that episode forward. On the
        // selected episode, a click chooses the level unless the episode is coming soon.
        if (item.episode.isSelected)
        {
            if (!item.episode.isComingSoon)
            {
                Profile.currentLevelId = item.profile.info.id;
                item.episode.RotateToItem(item.id);
                
                WindowsManager.ShowWindow(WindowType.DifficultyWindow, false);
            }
        }
        else
        {
            SelectEpisode(item.episode.id - 1);
        }
    }

    public void SelectEpisode(int idx)
    {
        currentEpisodeIndex = idx;

        for (int i = 0; i < episodes.Length; i++)
        {
            episodes[i].SetSelected(i == currentEpisodeIndex);
        }
        
        // Rotating the list by +index*dAngle cancels that episode's -index*dAngle placement and
        // brings it to the front; for example index 2 rotates to 40°. SetUpdate(true) runs the 0.7
        // s tween on unscaled time, so it still moves while the time scale is zero.
        destAngle = currentEpisodeIndex * dAngle;
        episodesList.DORotate(new Vector3(0f, destAngle, 0f), 0.7f, RotateMode.Fast).SetEase(Ease.InOutQuad).SetUpdate(true);

        // The buttons turn inactive at either end of the list. SelectPrevEpisode and
        // SelectNextEpisode clamp too, so a call at an end re-selects the same episode and raises
        // OnEpisodeChange again.
        leftButton.isActive = currentEpisodeIndex > 0;
        rightButton.isActive = currentEpisodeIndex < episodes.Length - 1;
        
        if (OnEpisodeChange != null)
        {
            OnEpisodeChange(currentEpisode);
        }
    }

    public void SelectPrevEpisode()
    {
        int idx = Mathf.Clamp(currentEpisodeIndex - 1, 0, episodes.Length - 1);
        SelectEpisode(idx);
    }

    public void SelectNextEpisode()
    {
        int idx = Mathf.Clamp(currentEpisodeIndex + 1, 0, episodes.Length - 1);
        SelectEpisode(idx);
    }
    
    public void OnPrevButtonClick()
    {
        SoundManager.PlaySoundFX("button_tap");
        SelectPrevEpisode();
    }

    public void OnNextButtonClick()
    {
        SoundManager.PlaySoundFX("button_tap");
        SelectNextEpisode();
    }

    private void OnEpisodeItemChange(CarouselEpisode episode, CarouselItem item)
    {
        if (OnItemChange != null)
        {
            OnItemChange(episode, item);
        }
    }

    private void OnEpisodeChangeColor(CarouselEpisode episode, Color color)
    {
        ChangeColor(color);
    }

    /// <summary>
    /// Starts a 0.5 s unscaled tween of colorFactor from 0 to 1 toward the new colour. If a fade is
    /// still running, it is killed and currentColor is frozen at the blend shown so far, so the
    /// next fade starts from what is on screen instead of jumping.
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
        
        foreach (UnityEngine.UI.Image image in backImages)
        {
            image.color = color;
        }

        // The circles take the same blended hue as the background images but with alpha fixed at
        // 0.375.
        color.a = .375f;
        foreach (SpriteRenderer circle in circles)
        {
            circle.color = color;
        }
    }

    private void ColorTweenComplete()
    {
        // A null tween means no fade is in progress, so the next ChangeColor starts from newColor
        // without blending.
        colorTween = null;
        currentColor = newColor;
    }
}
