/*
 * Downloads a list of game descriptions from Settings.brilaTorUrl and keeps every entry except the
 * one whose id matches gameId. It also tracks whether the list's revision differs from the one
 * last marked as seen in PlayerPrefs. Start must run first, since it sets the static instance that
 * Load forwards to and reads the stored revision. A load runs as a coroutine. On success it sets
 * isLoaded, rebuilds descriptions and raises OnLoadComplete; on error it raises OnLoadError and
 * leaves earlier results in place.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class BrilaTor : MonoBehaviour
{
    private const string BRILATOR_PLAYERPREFS_KEY = "BrilaTor";
    private static BrilaTor instance;

    public delegate void EventHandler();
    public static event EventHandler OnLoadComplete;
    public static event EventHandler OnLoadError;

    public class ImageDescription
    {
        public LocalizedString url;
        public int width;
        public int height;
    }

    public class GameDescription
    {
        public string id;
        public ImageDescription image;
        public ImageDescription icon;
        public LocalizedString title;
        public LocalizedString description;
        public LocalizedString link;
    }

    public static List<GameDescription> descriptions;
    public string gameId;

    public static bool isLoaded { get; private set; }
    public static bool isNew { get; private set; }
    /// <summary>
    /// Saves the current revision as seen only when it is new, then clears isNew, so a second call
    /// before another load writes nothing.
    /// </summary>
    public static void SetShown()
    {
        if (isNew)
        {
            PlayerPrefs.SetInt(BRILATOR_PLAYERPREFS_KEY, revision);
        }
        isNew = false;
    }

    private bool loadStarted;
    private int storedRevision;
    private static int revision;

    private void Start()
    {
        instance = this;

        storedRevision = 0;

        if (PlayerPrefs.HasKey(BRILATOR_PLAYERPREFS_KEY))
        {
            storedRevision = PlayerPrefs.GetInt(BRILATOR_PLAYERPREFS_KEY);
        }

        Load();
    }

    /// <summary>
    /// Throws a NullReferenceException if called before any BrilaTor's Start has set instance.
    /// </summary>
    public static void Load()
    {
        instance._Load();
    }

    private void _Load()
    {
        // Ignores calls while a request is in flight, so only one LoadWeb coroutine runs at a
        // time.
        if (loadStarted)
        {
            return;
        }

        loadStarted = true;
        StartCoroutine(LoadWeb());
    }

    private IEnumerator LoadWeb()
    {
        WWW www = new WWW(Settings.brilaTorUrl);

        yield return www;

        // Cleared on both success and error, so a failed load can be retried by calling Load
        // again.
        loadStarted = false;

        if (string.IsNullOrEmpty(www.error))
        {
            // Set before parsing and before the event, so OnLoadComplete handlers see isLoaded
            // true and descriptions already rebuilt.
            isLoaded = true;

            ParseJSON(www.text);

            if (OnLoadComplete != null)
            {
                OnLoadComplete();
            }
        }
        else
        {
            if (OnLoadError != null)
            {
                OnLoadError();
            }
        }

        www.Dispose();
    }

    private void ParseJSON(string text)
    {
        JSONNode jsonData = JSON.Parse(text);

        revision = jsonData["revision"].AsInt;

        // Any difference counts as new, including a lower revision. SetShown saves the revision
        // as seen, so a list never shown is still new on the next launch.
        isNew = !(revision == storedRevision);

        descriptions = new List<GameDescription>();

        for (int i = 0; i < jsonData["games"].Count; i++)
        {
            string id = jsonData["games"][i]["id"];

            // Entries whose id equals gameId are left out of descriptions.
            if (gameId != id)
            {
                GameDescription description = new GameDescription();
                JSONNode node = jsonData["games"][i];
                description.id = node["id"];
                description.image = new ImageDescription();
                description.image.url = new LocalizedString(node["image"]["url"]);
                description.image.width = node["image"]["width"].AsInt;
                description.image.height = node["image"]["height"].AsInt;
                description.icon = new ImageDescription();
                description.icon.url = new LocalizedString(node["icon"]["url"]);
                description.icon.width = node["icon"]["width"].AsInt;
                description.icon.height = node["icon"]["height"].AsInt;
                description.title = new LocalizedString(node["title"]);
                description.description = new LocalizedString(node["description"]);
                description.link = new LocalizedString(node["link"]);
                descriptions.Add(description);
            }
        }
    }
}
