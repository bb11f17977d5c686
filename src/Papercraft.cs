/*
 * Downloads a JSON catalog from a configured URL when the component starts, parses it into a
 * static list of model descriptions, and raises a static completion or error event. A revision
 * number in the JSON is compared with the one saved in PlayerPrefs to set isNew, and SetShown
 * saves the current revision so later loads no longer report it as new. The static Load calls the
 * instance assigned in Start, so it must not be called before Start has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class Papercraft : MonoBehaviour
{
	public class ImageDescription
	{
		public LocalizedString url;
		public int width;
		public int height;
	}

	public class ModelDescription
	{
		public string id;
		public ImageDescription image;
		public LocalizedString title;
		public LocalizedString link;
	}

	public delegate void EventHandler();
	public static event EventHandler OnLoadComplete;
	public static event EventHandler OnLoadError;

	private const string PAPERCRAFT_PLAYERPREFS_KEY = "Papercraft";

	private static Papercraft instance;
	
	public static bool isLoaded { get; private set; }
	public static bool isNew { get; private set; }
	public static List<ModelDescription> descriptions;

	/// <summary>
	/// Blocks a second request while one is running; it is cleared when the response arrives, so
	/// Load can be called again after an error.
	/// </summary>
	private bool loadStarted = false;
	private int storedRevision;
	private static int revision;

	public static void SetShown()
	{
		// Writes only while isNew is set, so calling this again does not rewrite the saved
		// revision.
		if(isNew) PlayerPrefs.SetInt(PAPERCRAFT_PLAYERPREFS_KEY, revision);
		isNew = false;
	}

	private void Start()
	{
		instance = this;

		// With no saved key the stored revision is 0, so on first run a server revision such as 5
		// makes isNew true.
		storedRevision = 0;
		if(PlayerPrefs.HasKey(PAPERCRAFT_PLAYERPREFS_KEY))
		{
			storedRevision = PlayerPrefs.GetInt(PAPERCRAFT_PLAYERPREFS_KEY);
		}

		Load();
	}

	public static void Load()
	{
		instance._Load();
	}

	private void _Load()
	{
		if(loadStarted) return;
		loadStarted = true;
		StartCoroutine(LoadWeb());
	}

	private IEnumerator LoadWeb()
	{
		WWW www = new WWW(Settings.papercraftUrl);
		yield return www;
		
		loadStarted = false;
		if(string.IsNullOrEmpty(www.error))
		{
			// ParseJSON runs before OnLoadComplete, so handlers already see descriptions and isNew
			// filled in.
			isLoaded = true;
			ParseJSON(www.text);

			if(OnLoadComplete != null)
			{
				OnLoadComplete();
			}
		}
		else
		{
			if(OnLoadError != null)
			{
				OnLoadError();
			}
		}
		www.Dispose();
	}

	private void ParseJSON(string text)
	{
		JSONNode node = JSON.Parse(text);

		revision = node["revision"].AsInt;
		isNew = revision != storedRevision;

		// Each successful load replaces the list rather than appending to it.
		descriptions = new List<ModelDescription>();
		for(int i = 0; i < node["models"].Count; i++)
		{
			ModelDescription descr = new ModelDescription();
			JSONNode modelNode = node["models"][i];

			descr.id = modelNode["id"];

			descr.image = new ImageDescription();
			descr.image.url = new LocalizedString(modelNode["image"]["url"]);
			descr.image.width = modelNode["image"]["width"].AsInt;
			descr.image.height = modelNode["image"]["height"].AsInt;

			descr.title = new LocalizedString(modelNode["title"]);
			descr.link = new LocalizedString(modelNode["link"]);

			descriptions.Add(descr);
		}
	}
}
