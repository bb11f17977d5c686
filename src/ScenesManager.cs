/*
 * Switches scenes behind a fade screen. ShowScene records the scenes and starts the fade. Once the
 * fade fully covers the screen, all windows are hidden, an interstitial ad is sometimes shown, and
 * then _LoadScene loads the scene's content and hides the fade again. Static events report when
 * the fade has covered the screen, when loading has finished, and when the fade has cleared. The
 * object survives level loads, and its Awake must run before ShowScene is called.
 */
using UnityEngine;
using System.Collections;

public class ScenesManager : MonoBehaviour
{
	public delegate void EventHandler();
	public static event EventHandler OnLoadComplete;
	public static event EventHandler OnFadeInComplete;
	public static event EventHandler OnFadeOutComplete;

	public static ScenesManager instance = null;
	
	public static SceneType previousScene { get; private set; }
	public static SceneType currentScene { get; private set; }

	public ScenesFade fade;

	private ResourceRequest sceneRequest;

	/// <summary>
	/// Counts level starts once the tutorial is complete. It cycles 0, 1, 2, and an ad is shown
	/// only when it is 0: the first start shows an ad and moves the counter to 1; 2 leads to 3,
	/// which resets to 0.
	/// </summary>
	private int levelStartCounter = 0;
	private static bool mFadeShown = false;

	private void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);

		fade.OnShowStart += OnFadeShowStart;
		fade.OnShowComplete += OnFadeShowComplete;
		fade.OnHideStart += OnFadeHideStart;
		fade.OnHideComplete += OnFadeHideComplete;
	}

	public static void ShowScene(SceneType scene)
	{
		previousScene = currentScene;
		currentScene = scene;
		instance.fade.Show();
	}

	private IEnumerator _LoadScene()
	{
		// Loading the "Empty" level first drops the previous scene's objects, so the unload and
		// the forced collection can free them before the next content loads.
		Application.LoadLevel("Empty");
		Resources.UnloadUnusedAssets();
		System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Forced);

		if(currentScene == SceneType.Level)
		{
			Application.LoadLevel(Profile.currentLevel.info.scene);
		}

		// For SceneType.Level the prefab path is "UI/Level/Level".
		string path = "UI/" + currentScene.ToString() + "/";
		string sceneName = currentScene.ToString();

		sceneRequest = Resources.LoadAsync<GameObject>(path + sceneName);
		while(!sceneRequest.isDone)
		{
			yield return null;
		}
		yield return sceneRequest;

		GameObject sceneObject = Instantiate((GameObject)sceneRequest.asset);
		sceneObject.name = sceneName;

		sceneRequest = null;

		if(OnLoadComplete != null)
		{
			OnLoadComplete();
		}

		fade.Hide();
	}

	public static bool fadeShown
	{
		get
		{
			return mFadeShown;
		}
	}
	
	private void OnFadeShowStart()
	{
		mFadeShown = true;
	}
	
	private void OnFadeShowComplete()
	{
		WindowsManager.HideAllWindows(true);
		
		if(OnFadeOutComplete != null)
		{
			OnFadeOutComplete();
		}
		
		if(Profile.isTutorialComplete && currentScene == SceneType.Level && levelStartCounter == 0)
		{
			// The scene loads only after the ad hides. The handler unsubscribes itself, so it runs
			// only once.
			AdsManager.OnInterstitialHide += OnInterstitialHide;
			AdsManager.ShowInterstitial();
		}
		else
		{
			StartCoroutine("_LoadScene");
		}
		
		if(Profile.isTutorialComplete && currentScene == SceneType.Level)
		{
			levelStartCounter++;
			if(levelStartCounter == 3) levelStartCounter = 0;
		}
	}
	
	private void OnInterstitialHide()
	{
		AdsManager.OnInterstitialHide -= OnInterstitialHide;
		StartCoroutine("_LoadScene");
	}

	private void OnFadeHideStart()
	{
	}

	private void OnFadeHideComplete()
	{
		// The flag is true from the start of Show until Hide completes, covering the whole
		// transition.
		mFadeShown = false;
		if(OnFadeInComplete != null)
		{
			OnFadeInComplete();
		}
	}
}
