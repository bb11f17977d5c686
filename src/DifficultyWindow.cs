/*
 * Shows the difficulty chooser. It sets the window title and listens to every item's selection.
 * When an item is selected, it stores the chosen difficulty in the profile and loads the level
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifficultyWindow : TopWindow
{
    public Text title;
    public DifficultyItem[] items;

    protected override void Start()
    {
        base.Start();
        
        title.text = Strings.Get("DifficultyWindow_Title");

        for (int i = 0; i < items.Length; i++) {
            items[i].OnSelect += ItemSelect;
        }
    }
    
    void OnDestroy()
    {
        
    }
    
	void Update()
    {
        // Escape is ignored while a scene fade is showing or while the window is not shown.
        if (Input.GetKeyDown(KeyCode.Escape) && !ScenesManager.fadeShown && shown) {
            SoundManager.PlaySoundFX("button_tap");
            Close();
        }
    }
    
    private void ItemSelect(DifficultyItem item)
    {
        SoundManager.PlaySoundFX("button_tap");

        Profile.difficultyType = item.type;
        ScenesManager.ShowScene(SceneType.Level);
    }
}
