/*
 * Fills the end-of-level results window from the current level's statistics, then loads a prize
 * for the current difficulty. The template result row is reused for the first statistic and cloned
 * for each later one. The stored record is read before the results are saved, and the score is
 * compared against it to choose the banner, the titles and a sound. A zero score also fades in a
 * no-prize sign on unscaled time. Clicks outside the window do nothing, while Escape and the two
 * buttons stop the chosen sound and load another scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WinWindow : SidesWindow
{
	public Text resultsTitle = null;
	public GameObject resultItem = null;
	public Sprite[] resultIcons = null;
	public Sprite[] kidsResultIcons = null;
	
	public GameObject newRecord = null;
	public Text newRecordTitle = null;
	
	public Text scoreTitle = null;
	public Text scoreValue = null;
	public Image scoreIcon = null;
	public GameObject record = null;
	public Text recordTitle = null;
	public Text recordValue = null;
	public Image recordIcon = null;

	public Transform prize = null;
	public SpriteRenderer noPrizeSign = null;

	private string soundName;
	private float colorFactor;

	override protected void Start ()
	{
		base.Start ();

		resultsTitle.text = Strings.Get ("WinWindow_ResultsTitle");
		scoreTitle.text = Strings.Get ("WinWindow_ScoreTitle");

		//construct strings
		var resultItemsNames = new System.Collections.Generic.List<string>();
		var resultItemsValues = new System.Collections.Generic.List<string>();

		resultItemsNames.Add( Strings.Get("Result_Time_Name") );
		// Splits seconds into minutes and seconds, e.g. 125.7 gives minutes 2 and seconds
		// floor(125.7 - 120) = 5.
		int timeMinutes = (int)Mathf.Floor( Profile.currentLevel.statistics.time / 60f );
		int timeSeconds = (int)Mathf.Floor( Profile.currentLevel.statistics.time - timeMinutes * 60 );
		resultItemsValues.Add( string.Format( Strings.Get("Result_Time_Value"), timeMinutes, timeSeconds) );

		resultItemsNames.Add( Strings.Get("Result_MaxSpeed_Name") );
		// Truncates to one decimal place rather than rounding, e.g. 12.37 becomes floor(123.7) /
		// 10 = 12.3.
		float speedValue = Mathf.Floor( Profile.currentLevel.statistics.maxSpeed * 10f ) / 10f;
		resultItemsValues.Add( string.Format( Strings.Get("Result_MaxSpeed_Value"), speedValue ) );

		resultItemsNames.Add( Strings.Get("Result_TrainLength_Name") );
		resultItemsValues.Add( string.Format( Strings.Get("Result_TrainLength_Value"), Profile.currentLevel.statistics.trainLength) );

		resultItemsNames.Add( Strings.Get("Result_WagonsCount_Name") );
		resultItemsValues.Add( string.Format( Strings.Get("Result_WagonsCount_Value"), Profile.currentLevel.statistics.wagonsCount) );

		resultItemsNames.Add( Strings.Get("Result_MaxScore_Name") );
		resultItemsValues.Add( string.Format( Strings.Get("Result_MaxScore_Value"), Profile.currentLevel.statistics.maxScore) );

		//create items
		for (int i = 0; i < resultItemsNames.Count; i++)
		{
			ResultItem item;
			// The first row reuses the template object itself. Later rows are clones placed under
			// the same parent so they share its layout, giving the template plus four clones for
			// the five statistics.
			if (i == 0)
			{
				item = resultItem.GetComponent <ResultItem>();
			}
			else
			{
				GameObject go = GameObject.Instantiate( resultItem );
				go.name = "Item" + i;
				go.transform.SetParent( resultItem.transform.parent, false );
				item = go.GetComponent <ResultItem>();
			}

			item.nameLabel.text = resultItemsNames[i];
			item.valueLabel.text = resultItemsValues[i];

			// Whether row i gets an icon depends only on resultIcons[i], even in Kids mode where
			// the sprite comes from kidsResultIcons. Both arrays need at least five entries or
			// this indexing throws.
			if (resultIcons[i] != null)
			{
				if (Profile.difficultyType == DifficultyType.Kids)
				{
					item.icon.sprite = kidsResultIcons[i];
				}
				else
				{
					item.icon.sprite = resultIcons[i];
				}
				item.iconContainer.SetActive (true);
			}
			else
			{
				item.iconContainer.SetActive (false);
			}
		}

		//result score
		scoreValue.text = "" + Game.instance.score;

		//current record
		int record = Profile.GetRecord( Profile.difficultyType );
		// The record is read before SaveResults, so every comparison below uses the previous best.
		// A record of 0 hides the record row.
		this.record.SetActive (record > 0);
		recordValue.text = record + "";

		Game.instance.SaveResults();

		//check record
		if (Game.instance.score > record)
		{
			newRecordTitle.text = Strings.Get ("WinWindow_NewRecordTitle");
			recordTitle.text = Strings.Get ("WinWindow_WasTitle");
			newRecord.SetActive (true);
			// Stored so the exit and restart handlers can stop this sound before changing scene.
			soundName = "win_applause_record";
		}
		else
		{
			newRecordTitle.text = string.Empty;
			recordTitle.text = Strings.Get ("WinWindow_RecordTitle");
			newRecord.SetActive (false);
			if (Game.instance.score > 0)
			{
				soundName = "win_applause";
			}
			else
			{
				soundName = "win_zero";
			}
		}

		//kids icons
		if (Profile.difficultyType == DifficultyType.Kids)
		{
			Sprite icon = Resources.Load<Sprite> ("UI/Windows/WinWindow/candy_icon_large");
			scoreIcon.sprite = icon;

			icon = Resources.Load<Sprite> ("UI/Level/candy_icon");
			recordIcon.sprite = icon;
		}

		SoundManager.PlaySoundFX( soundName );


		//build prize
		prize.SetParent (null, true);
		// With no parent, local position and scale are world values.
		prize.localPosition = new Vector3( 0, 0, -20 );
		prize.localScale = Vector3.one * 1.75f;
		// The prefab is chosen by the difficulty enum name, e.g. Kids loads
		// UI/Windows/WinWindow/PrizeKids.
		string prizeName = "Prize" + Profile.difficultyType.ToString();
		string prizePath = "UI/Windows/WinWindow/" + prizeName;
		GameObject prizeGO = Instantiate( (GameObject)Resources.Load(prizePath) );
		prizeGO.name = prizeName;
		prizeGO.transform.SetParent (prize, false);

		WinPrize prizeContent = prizeGO.GetComponent <WinPrize>();
		// These flags use the same tests as the sound choice above: zero score, and score above
		// the previous record.
		prizeContent.isZero = (Game.instance.score == 0);
		prizeContent.isRecord = (Game.instance.score > record);

		if (Game.instance.score == 0)
		{
			noPrizeSign.gameObject.SetActive (true);
			// The sign starts as fully transparent white, and ShowNoPrizeSign raises its alpha.
			Color color = Color.white;
			color.a = 0f;
			noPrizeSign.color = color;
			ShowNoPrizeSign ();
		}
		else
		{
			noPrizeSign.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Tweens colorFactor from 0 to 1 over 0.5 s after a 0.8 s delay. SetUpdate(true) runs the
	/// tween on unscaled time, which keeps it moving while WindowsManager holds timeScale at 0
	/// behind open windows.
	/// </summary>
	private void ShowNoPrizeSign()
	{
		//tweeen color factor from 0 to 1

		DOTween.To (() => {
			return colorFactor;
		}, x => {
			colorFactor = x;
		}, 1, 0.5f)
		.SetDelay( 0.8f )
		.SetUpdate( true )
		.SetEase( DG.Tweening.Ease.OutCubic )
		.OnUpdate( PrizeTweenUpdate );
	}

	/// <summary>
	/// Copies the tweened factor into the sign's alpha on every tween step.
	/// </summary>
	private void PrizeTweenUpdate()
	{
		Color color = Color.white;
		color.a = colorFactor;
		noPrizeSign.color = color;
	}

	/// <summary>
	/// This empty override replaces the base cancel-and-close. The Escape key that WindowsManager
	/// forwards here therefore does nothing, and this class's own Update handles it instead.
	/// </summary>
	public override void OnOutsideClick ()
	{
	
	}

	private void Update()
	{
		// Escape acts only while the window is shown and no scene fade is showing.
		if (Input.GetKeyDown (KeyCode.Escape) && !ScenesManager.fadeShown && shown)
		{
			OnExitButtonClick ();
		}
	}

	public void OnExitButtonClick()
	{
		SoundManager.StopSoundFX (soundName);

		SoundManager.PlaySoundFX ("button_tap");
		ScenesManager.ShowScene (SceneType.Menu);
	}

	public void OnRestartButtonClick()
	{
		SoundManager.StopSoundFX (soundName);

		SoundManager.PlaySoundFX ("button_tap");
		ScenesManager.ShowScene (SceneType.Level);
	}
}
