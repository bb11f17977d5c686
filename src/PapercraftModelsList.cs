/*
 * Builds the scrollable list of papercraft model cards. If the descriptions are already loaded, it
 * builds at once. Otherwise it shows a spinner, subscribes to both load outcomes and starts a
 * load, offering a retry button after an error. Each successful build also marks the content as
 * shown. Cards are cloned from an inactive template, which is destroyed afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PapercraftModelsList : MonoBehaviour
{
    public GameObject loadingIndicator;
    public GameObject loadingError;
    public Text loadingErrorMessage;
    public Text tryAgainButtonLabel;
    public ScrollRect scrollView;
    public GameObject itemSource;

    [HideInInspector] public List<PapercraftModelsItem> items;

    private void Start()
    {
        loadingError.SetActive(false);
        itemSource.SetActive(false);

        if (Papercraft.isLoaded)
        {
            Papercraft.SetShown();
            CreateItems();
        }
        else
        {
            loadingIndicator.SetActive(true);

            // The error handler stays subscribed until success, so each failed retry shows the
            // error panel again.
            Papercraft.OnLoadComplete += OnLoadResult;
            Papercraft.OnLoadError += OnLoadError;
            Papercraft.Load();
        }

        OnLanguageChange();
        Localizing.OnLanguageChange += OnLanguageChange;
    }

    private void OnDestroy()
    {
        Papercraft.OnLoadComplete -= OnLoadResult;
        Papercraft.OnLoadError -= OnLoadError;
        Localizing.OnLanguageChange -= OnLanguageChange;
    }

    private void OnLanguageChange()
    {
        loadingErrorMessage.text = Strings.Get("BrilaTor_LoadingErrorMessage");
        tryAgainButtonLabel.text = Strings.Get("BrilaTor_TryAgainButtonLabel");
    }

    public void OnTryAgainButtonClick()
    {
        loadingIndicator.SetActive(true);
        loadingError.SetActive(false);

        Papercraft.Load();
    }

    private void OnLoadError()
    {
        loadingIndicator.SetActive(false);
        loadingError.SetActive(true);
    }

    private void OnLoadResult()
    {
        // Unsubscribing before building keeps a later load from creating a second set of cards.
        Papercraft.OnLoadComplete -= OnLoadResult;
        Papercraft.OnLoadError -= OnLoadError;

        loadingIndicator.SetActive(false);

        Papercraft.SetShown();

        CreateItems();
    }

    private void CreateItems()
    {
        //set scroll view size
        float w = 540f * Papercraft.descriptions.Count
                + 60f * (Papercraft.descriptions.Count - 1);
        // Width is 540 per card plus 60 per gap, capped at 1928: three cards give 1740, and four
        // would give 2340, so they are capped.
        w = Mathf.Min(w, 1928f);
        RectTransformUtils.SetWidth((RectTransform)scrollView.transform, w);

        //enable/disable scrolling
        scrollView.enabled = Papercraft.descriptions.Count > 3;

        //create items
        items = new List<PapercraftModelsItem>();

        for (int i = 0; i < Papercraft.descriptions.Count; i++)
        {
            GameObject itemGo = Instantiate(itemSource);
            itemGo.name = "Item" + i;
            itemGo.transform.SetParent(itemSource.transform.parent, false);
            // The description is assigned below in this same call, before the card's Start reads
            // it.
            itemGo.SetActive(true);

            var item = itemGo.GetComponent<PapercraftModelsItem>();
            item.modelDescription = Papercraft.descriptions[i];
            items.Add(item);
        }

        // With the template gone, this method can run only once per list.
        Destroy(itemSource);
    }
}
