/*
 * One card in the papercraft list, filled from a model description that must be assigned before
 * Start. Start launches a coroutine that downloads the preview image and feeds its progress to the
 * loading indicator each frame. The coroutine then turns the bytes into a point-filtered texture
 * and a centred sprite. The text is set at start and again on every language change, and the
 * button opens the model's link.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PapercraftModelsItem : MonoBehaviour
{
    public LoadingIndicator imageLoadingIndicator;
    public Image image;
    public Text title;
    public Text buttonLabel;

    [HideInInspector] public Papercraft.ModelDescription modelDescription;

    private WWW www;
    private Texture2D texture;

    private void Start()
    {
        StartCoroutine(LoadImage());
        OnLanguageChange();
        Localizing.OnLanguageChange += OnLanguageChange;
    }

    private void OnDestroy()
    {
        Localizing.OnLanguageChange -= OnLanguageChange;

        // Releases a download cut short by leaving the list, and the image made for this card.
        if (www != null)
        {
            www.Dispose();
        }
        if (texture != null)
        {
            Destroy(texture);
        }
    }

    private void OnLanguageChange()
    {
        title.text = modelDescription.title;
        buttonLabel.text = Strings.Get("BrilaTor_MoreButtonLabel");
    }

    private IEnumerator LoadImage()
    {
        www = new WWW(modelDescription.image.url);

        // Polls once per frame so the indicator tracks download progress until the request
        // finishes.
        while (!www.isDone)
        {
            imageLoadingIndicator.progress = www.progress;
            yield return null;
        }

        if (www.error == null)
        {
            // The size here is only a starting value; LoadImage replaces it with the decoded
            // image's size.
            texture = new Texture2D(modelDescription.image.width, modelDescription.image.height);
            texture.filterMode = FilterMode.Point;
            if (texture.LoadImage(www.bytes))
            {
                imageLoadingIndicator.gameObject.SetActive(false);
                image.color = Color.white;
                image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one * 0.5f);
            }
            else
            {
                Destroy(texture);
            }
        }
        www.Dispose();
    }

    public void OnButtonClick()
    {
        SoundManager.PlaySoundFX("button_tap");
        Application.OpenURL(modelDescription.link);
    } 
}
