/*
 * Plays background music and short sound effects from Resources/Sound through one component that
 * persists across scenes. Its static wrappers forward to the last instance that ran Awake. Awake
 * restores the music and sound switches from PlayerPrefs, stored as "On" or "Off", and adds one
 * looping source for music. Music loads asynchronously once per track and fades in or out over 0.3
 * seconds of unscaled time; a fade out either pauses the track or, when asked, drops its clip.
 * Effects are cached by name after their first load and played on a growing pool of sources, with
 * a paused list that pause, unpause, stop and fade all consult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public delegate void SoundManagerEventHandler();

public class SoundManager : MonoBehaviour {

	public static event SoundManagerEventHandler OnMusicEnabledChange;
	public static event SoundManagerEventHandler OnSoundEnabledChange;

	private const string MUSIC_VAR_NAME = "Music";
	private const string SOUND_VAR_NAME = "Sound";

	/// <summary>
	/// Setting musicEnabled starts or fades the current track at once and saves the choice. Setting
	/// soundEnabled only saves it and blocks new effects, leaving effects already playing alone.
	/// Both raise their event only on a real change.
	/// </summary>
	private static bool mMusicEnabled = true;
	public static bool musicEnabled { // True or False
		get {
			return mMusicEnabled;
		}
		set {
			if (mMusicEnabled != value) {
				mMusicEnabled = value;

				if (mMusicEnabled) {
					instance._PlayMusic (instance.musicName);
				} else {
					instance._StopMusic ();
				}

				PlayerPrefs.SetString(MUSIC_VAR_NAME, (mMusicEnabled ? "On" : "Off"));
				if (OnMusicEnabledChange != null) {
					OnMusicEnabledChange ();
				}
			}
		}
	}

	private static bool mSoundEnabled = true;
	public static bool soundEnabled { // True or False
		get {
			return mSoundEnabled;
		}
		set {
			if (mSoundEnabled != value) {
				mSoundEnabled = value;

				PlayerPrefs.SetString(SOUND_VAR_NAME, (mSoundEnabled ? "On" : "Off"));
				if (OnSoundEnabledChange != null) {
					OnSoundEnabledChange ();
				}
			}
		}
	}

	private static SoundManager instance;

	private AudioSource musicAudioSource;
	private string musicName = string.Empty;
	private Tweener volumeTween = null;
	private float volume;
	private bool clearAfterFade;

	private int musicId;
	private AudioClip musicClip = null;

	private List<AudioSource> soundAudioSources = new List<AudioSource>();
	private List<AudioSource> pausedAudioSources = new List<AudioSource>();
	private Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

	/* ************************************** Setup ************************************** */

	void Awake() {

		instance = this;

		DontDestroyOnLoad(gameObject);

		// A missing key keeps the field's default of true; any stored value other than "On" counts
		// as off.
		if (PlayerPrefs.HasKey(MUSIC_VAR_NAME)) {
			if (PlayerPrefs.GetString (MUSIC_VAR_NAME) == "On") {
				mMusicEnabled = true;
			} else {
				mMusicEnabled = false;
			}
		}

		if (PlayerPrefs.HasKey(SOUND_VAR_NAME)) {
			if (PlayerPrefs.GetString (SOUND_VAR_NAME) == "On") {
				mSoundEnabled = true;
			} else {
				mSoundEnabled = false;
			}
		}

		musicAudioSource = gameObject.AddComponent<AudioSource>();
		musicAudioSource.playOnAwake = false;
		musicAudioSource.loop = true;
	}

	public static void Init() {
	}

	/* ************************************** Music ************************************** */

	private class SoundFXParms {
		public string name;
		public float delay;
		public bool play;
	}

// Public

	public static void PlayMusic(string id) {
		instance._PlayMusic (id);
	}

	public static void StopMusic(bool clear=false) {
		instance._StopMusic(clear);
	}

// Private

	void _PlayMusic(string id) {
		// Switching to another name drops the loaded clip so the next step loads the new track;
		// the same name keeps the clip and only resumes it.
		string oldMusicName = musicName;
		musicName = id;

		if (oldMusicName != id && musicClip != null) {
			musicAudioSource.Stop ();
			musicAudioSource.clip = null;
			musicClip = null;
		}

		// With music off, the name is still recorded, so turning music on later plays this track.
		if (musicEnabled == false) {
			return;
		}

		// Stopping by string works here because _LoadMusic is started with the same string, so a
		// load for an older name never finishes and plays it.
		StopCoroutine ("_LoadMusic");
		if (volumeTween != null) {
			volumeTween.Kill(false);
		}
		volumeTween = null;

		if (musicClip == null) {
			StartCoroutine ("_LoadMusic");
		} else {
			musicAudioSource.UnPause ();
			// Resumes a paused clip and fades its volume from the current value to 1 in 0.3
			// seconds; SetUpdate(true) keeps the fade running while the time scale is 0.
			volumeTween = DOTween.To (() => volume, x=> volume = x, 1, 0.3f).SetEase (Ease.Linear).SetUpdate(true).OnUpdate(VolumeTweenUpdate).OnComplete(VolumeTweenComplete);
		}
	}

	void VolumeTweenUpdate() {
		musicAudioSource.volume = volume;
	}

	void VolumeTweenComplete() {
		volumeTween = null;
	}

	IEnumerator _LoadMusic() {
		ResourceRequest musicRequest = Resources.LoadAsync<AudioClip>("Sound/" + musicName);
		while (!musicRequest.isDone) {
			yield return null;
		}

		// A freshly loaded track starts at full volume without a fade.
		yield return musicRequest;
		musicClip = musicRequest.asset as AudioClip;
		musicAudioSource.clip = musicClip;
		volume = 1;
		musicAudioSource.volume = volume;
		musicAudioSource.Play ();
	}

	void PlayTweenComplete() {
		volumeTween = null;
	}

	void _StopMusic(bool clear=false) {
		StopCoroutine ("_LoadMusic");

		// The flag is read when the fade ends, so a later stop call made before then decides
		// whether the clip is kept.
		clearAfterFade = clear;

		if (volumeTween != null) {
			volumeTween.Kill(false);
		}
		volumeTween = null;
		// Fades from the current volume to 0; StopTweenComplete then pauses the source or clears
		// its clip.
		volumeTween = DOTween.To (() => volume, x=> volume = x, 0, 0.3f).SetEase (Ease.Linear).SetUpdate(true).OnUpdate(VolumeTweenUpdate).OnComplete(StopTweenComplete);
	}

	void StopTweenComplete() {
		volumeTween = null;
		if (clearAfterFade) {
			musicAudioSource.Stop ();
			musicAudioSource.clip = null;
			musicClip = null;
		} else {
			musicAudioSource.Pause();
		}
	}

	/* ************************************** Sound FX ************************************** */

// Public
	public static void PlaySoundFX(string name) {
		instance._PlaySoundFX(name, false, 0);
	}

// Private

	void _PlaySoundFX(string name, bool loop, float delay) {

		if (mSoundEnabled == false) {
			return;
		}

		SoundFXParms parms = new SoundFXParms ();
		parms.name = name;
		parms.delay = delay;
		parms.play = true;

		// A cached name plays after its delay. Otherwise the clip is loaded and cached first, and
		// the play is chained after it.
		if (sounds.ContainsKey (name)) {
			StartCoroutine ("_PlayDeferredSoundFX", parms);
		} else {
			StartCoroutine ("_LoadSoundFX", parms);
		}
	}

	IEnumerator _LoadSoundFX(SoundFXParms parms) {

		ResourceRequest soundRequest = Resources.LoadAsync<AudioClip>("Sound/" + parms.name);
		while (!soundRequest.isDone) {
			yield return null;
		}
		yield return soundRequest;
		AudioClip soundClip = soundRequest.asset as AudioClip;
		// Two requests for the same new name can both be loading; the first to finish fills the
		// cache and the second leaves it alone.
		if (!sounds.ContainsKey(parms.name)) {
			sounds.Add (parms.name, soundClip);
		}

		// Sound may have been switched off during the load; the clip is then cached but not
		// played.
		if (parms.play == true && mSoundEnabled == true) {
				StartCoroutine ("_PlayDeferredSoundFX", parms);
		}
	}

	IEnumerator _PlayDeferredSoundFX(SoundFXParms parms) {

		yield return new WaitForSeconds(parms.delay);

		AudioSource source = GetFreeSoundAudioSource ();
		source.clip = sounds[parms.name];
		source.Play ();
	}

	AudioSource GetFreeSoundAudioSource() {

		AudioSource source = null;

		foreach (AudioSource item in soundAudioSources) {
			// A source is free when it is neither playing nor paused through this class, or when
			// it has no clip. If none qualifies a new one is added, so the pool grows to the
			// largest number of effects heard at once.
			if ((!pausedAudioSources.Contains (item) && !item.isPlaying) || item.clip == null) {
				source = item;
				break;
			}
		}

		if (source == null) {
			source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			soundAudioSources.Add(source);
		}

		// These are reset because a reused source may have been faded to 0 by _FadeOutSoundFX.
		source.loop = false;
		source.volume = 1;

		return source;
	}

	public static void StopSoundFX(string clipName) {
		instance._StopSoundFX (clipName);
	}

	public static void FadeOutSoundFX(string clipName, float duration) {
		instance._FadeOutSoundFX (clipName, duration);
	}

	void _StopSoundFX(string clipName) {

		// Only the first match is affected. A paused match is only taken off the paused list,
		// which lets GetFreeSoundAudioSource reuse it; a playing match is stopped.
		AudioSource source = GetPausedAudioSourceByClipName (clipName);
		if (source != null) {
			pausedAudioSources.Remove (source);
		}

		source = GetSoundAudioSourceByClipName(clipName);
		if (source != null) {
			source.Stop();
		}
	}

	void _FadeOutSoundFX(string clipName, float duration=1f) {

		AudioSource audioSource = GetPausedAudioSourceByClipName (clipName);
		if (audioSource != null) {
			pausedAudioSources.Remove (audioSource);
		}

		audioSource = GetSoundAudioSourceByClipName(clipName);
		if (audioSource != null) {
			// The fade lowers the source's volume; GetFreeSoundAudioSource puts it back to 1 when
			// the source is next handed out.
			audioSource.DOFade(0f, duration).OnComplete(()=>{
				audioSource.Stop();
			});
		}
	}

	AudioSource GetSoundAudioSourceByClipName(string clipName) {

		AudioSource audioSource = null;

		foreach (AudioSource item in soundAudioSources) {
			// Paused sources are excluded, so this finds only a source that is sounding now.
			if (item != null && !pausedAudioSources.Contains(item) && item.isPlaying && item.clip.name == clipName) {
				audioSource = item;
				break;
			}
		}

		return audioSource;
	}

	AudioSource GetPausedAudioSourceByClipName(string clipName) {

		AudioSource audioSource = null;

		foreach (AudioSource item in pausedAudioSources) {
			if (item != null && item.clip.name == clipName) {
				audioSource = item;
				break;
			}
		}

		return audioSource;
	}

	public static void PauseSoundFX(string clipName) {
		instance._PauseSoundFX (clipName);
	}

	public static void UnpauseSoundFX(string clipName) {
		instance._UnpauseSoundFX (clipName);
	}

	void _PauseSoundFX(string clipName) {

		AudioSource audioSource = GetSoundAudioSourceByClipName(clipName);
		// The check keeps the same source from being added twice to the paused list.
		if (audioSource != null && !pausedAudioSources.Contains(audioSource)) {
			pausedAudioSources.Add (audioSource);
			audioSource.Pause ();
		}
	}

	void _UnpauseSoundFX(string clipName) {

		AudioSource audioSource = GetPausedAudioSourceByClipName (clipName);
		if (audioSource != null) {
			audioSource.UnPause ();
			pausedAudioSources.Remove (audioSource);
		}
	}
}
