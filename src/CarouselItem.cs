/*
 * Represents one level on an episode ring. Start loads the item's LevelProfile by id, gives each
 * renderer its own material, and listens to the model's press events, the profile's state changes
 * and language changes. A locked level is drawn tinted with _EffectAmount 1, and an unlocked one
 * white with 0. An unlocked level whose unlock has not been shown plays a delayed one-second fade
 * between the two. A tap on the selected episode either raises OnSelect for an unlocked level or,
 * for a locked one, turns to it and opens the unlock hint. A tap on an unselected episode raises
 * OnSelect. Holding a press scales the item up.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CarouselItem : MonoBehaviour
{
    public delegate void EventHandler(CarouselItem item);

    public int id;
    public CarouselEpisode episode;
    public CarouselItemModel model;
    public MeshRenderer[] renderers;
    public Text title;
    public Text description;
    public Animator itemAnimator;

    [HideInInspector]
    public LevelProfile profile;
    private float unlockFactor;
    private Tweener unlockTween;
    private Tweener focusTween;
    
    public event EventHandler OnSelect;

    #region Monobehaviour

    void Start()
    {
        // profile is set only here, and every later handler reads it, as does the episode's
        // SelectItem.
        profile = Profile.GetLevelById(id);

        for (int i = 0; i < renderers.Length; i++)
        {
            MeshRenderer renderer = renderers[i];
            // A fresh material built from the shared shader and texture gives this item its own
            // color and _EffectAmount, so tinting one level leaves other users of the asset alone.
            // OnDestroy destroys these copies.
            Material material = new Material(renderer.sharedMaterial.shader);
            material.mainTexture = renderer.sharedMaterial.mainTexture;
            renderer.material = material;
        }
        
        model.OnDown += OnModelDown;
        model.OnUp += OnModelUp;
        model.OnClick += OnModelClick;
        
        OnLevelStateChange(profile);
        profile.OnStateChange += OnLevelStateChange;

        OnLanguageChange();
        Localizing.OnLanguageChange += OnLanguageChange;
    }

    void OnDestroy()
    {
        // Stops a pending unlock fade so its callbacks no longer run for this item.
        if (unlockTween != null)
        {
            unlockTween.Kill();
        }

        profile.OnStateChange -= OnLevelStateChange;
        profile = null;
        
        Localizing.OnLanguageChange -= OnLanguageChange;

        // A renderer already gone with the scene is skipped; the scene change unloads its unused material.
        foreach (MeshRenderer renderer in renderers)
        {
            if (renderer != null)
            {
                Destroy(renderer.material);
            }
        }
    }

    #endregion

    private void OnLanguageChange()
    {
        if (title != null)
        {
            title.text = Strings.Get("Level" + profile.info.id + "_Title");
        }
    }

    private void OnLevelStateChange(LevelProfile level)
    {
        if (title != null)
        {
            title.color = profile.state == LevelState.Locked ? Utils.HexToColor("52a1c1") : Color.white;
        }
        if (description != null)
        {
            description.color = profile.state == LevelState.Locked ? Utils.HexToColor("52a1c1") : Color.white;
        }
        
        if (profile.state == LevelState.Unlocked)
        {
            // unlockShown is set before the first unlock animation starts. Later loads then show
            // the item fully unlocked at once instead of replaying the fade.
            if (profile.unlockShown)
            {
                if (itemAnimator != null)
                {
                    itemAnimator.SetBool("Unlocked", true);
                }
                
                unlockFactor = 1f;
                UnlockUpdate();
            }
            else
            {
                profile.unlockShown = true;
                if (itemAnimator != null)
                {
                    itemAnimator.SetBool("Unlock", true);
                }
                
                ShowUnlock();
            }
        }
        else
        {
            unlockFactor = 0f;
            UnlockUpdate();   
        }
    }

    private void ShowUnlock()
    {
        UnlockUpdate();
        // After a 1.7 s delay, unlockFactor rises to 1 over 1 s on unscaled time. When the fade
        // starts, the episode re-sends its colour, so if this is the front item of the selected
        // episode the background moves from the locked colour to the level's colour.
        unlockTween = DOTween.To(() => unlockFactor, (x) => unlockFactor = x, 1f, 1f).SetDelay(1.7f).SetEase(Ease.OutCubic).SetUpdate(true)
                             .OnStart(UnlockStart).OnUpdate(UnlockUpdate).OnComplete(UnlockComplete);
    }

    private void UnlockStart()
    {
        episode.DispatchChangeColor();
    }

    private void UnlockUpdate()
    {
        // unlockFactor 0 gives the tint colour with _EffectAmount 1, and 1 gives white with 0. At
        // 0.5, both are halfway.
        Color color = Color.Lerp(Utils.HexToColor("2e8fae"), Color.white, unlockFactor);

        foreach (MeshRenderer renderer in renderers)
        {
            renderer.material.color = color;
            renderer.material.SetFloat("_EffectAmount", 1f - unlockFactor);
        }
    }
    
    private void UnlockComplete()
    {
        unlockTween = null;
    }

    private void OnModelDown(CarouselItemModel model)
    {
        if (episode.isSelected && !episode.isComingSoon)
        {
            FocusIn();
        }
    }

    private void OnModelUp(CarouselItemModel model)
    {
        FocusOut();
    }

    private void OnModelClick(CarouselItemModel model)
    {
        if (episode.isSelected)
        {
            if (profile.state == LevelState.Unlocked)
            {
                SoundManager.PlaySoundFX("button_tap");
                if (OnSelect != null)
                {
                    OnSelect(this);
                }
            }
            else
            {
                // A locked level in an available episode is turned to the front, and the unlock
                // hint is shown for this level's profile.
                if (!episode.isComingSoon)
                {
                    SoundManager.PlaySoundFX("button_tap");
                    episode.RotateToItem(id);
        
                    HintDialog dialog = WindowsManager.ShowHintDialog(HintType.UnlockLevelHint, false, false);
                    UnlockLevelHint hint = (UnlockLevelHint)dialog.content;
                    hint.level = profile;
                }
            }
        }
        else
        {
            // On an unselected episode, every tap is passed on regardless of lock state, so
            // Carousel brings that episode forward.
            SoundManager.PlaySoundFX("button_tap");
            if (OnSelect != null)
            {
                OnSelect(this);
            }
        }
    }

    private void FocusIn()
    {
        // Killing without completing leaves the scale where it is, so the new tween continues from
        // the current size.
        if (focusTween != null)
        {
            focusTween.Kill(false);
        }
        
        focusTween = transform.DOScale(1.1f, 0.2f).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(FocusInComplete);
    }

    private void FocusInComplete()
    {
        focusTween = null;
    }

    private void FocusOut()
    {
        if (focusTween != null)
        {
            focusTween.Kill(false);
        }
        focusTween = transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(FocusOutComplete);
    }

    private void FocusOutComplete()
    {
        focusTween = null;
    }
}
