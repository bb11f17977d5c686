/*
 * Runs the play field. It spawns wagon drops and bonus and coin drops on random free grid nodes,
 * places night traps, and leaves a marker on each new node the train's front reaches. Init must
 * run after Awake, once Train and DayNightController instances exist (and Tutorial too, while the
 * tutorial is unfinished); it subscribes to their events and starts delayed Invoke timers, and
 * OnDestroy unsubscribes. Drop timers reschedule themselves through Invoke and retry 0.1 s later
 * when no free node is found. The trainDrops, bonusDrops and traps lists are shared occupancy
 * state that GetFreeMapNode reads; drops leave them only when their hide animation completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Field : MonoBehaviour 
{
	/// <summary>
	/// Fixed kind and map node for one scripted wagon drop, used in order while the tutorial is
	/// unfinished.
	/// </summary>
	private class TutorialDropPosition
	{
		public TrainKind kind;
		public Vector2 mapPos;
	}

	public static Field instance;
	/// <summary>
	/// Static so the count of puzzles already dropped carries into the next level; StoreParams
	/// writes it and Init reads it when Game.nextLevel is set.
	/// </summary>
	public static int storedPuzzleDropsCount;

	public GameObject dropsContainer;
	public GameObject trainPosition;
	/// <summary>
	/// Indexed by TrainKind value minus 2, so element 0 is the prefab for kind value 2.
	/// </summary>
	public GameObject[] trainDropPrefabs;
	/// <summary>
	/// Indexed directly by BonusKind value.
	/// </summary>
	public GameObject[] bonusDropPrefabs;

	[HideInInspector] public FieldModel model;
	[HideInInspector] public List<TrainDrop> trainDrops = new List<TrainDrop>();
	[HideInInspector] public List<BonusDrop> bonusDrops = new List<BonusDrop>();
	[HideInInspector] public List<Trap> traps = new List<Trap>();

	private bool						isTutorialComplete;
	private int 						tutorialDropIndex;
	/// <summary>
	/// Small upward lift so train position markers sit just above the field surface.
	/// </summary>
	private Vector3 					trainPosDelta;
	/// <summary>
	/// Last node marked by AddTrainPosition; it starts at (0,0), so a first front node of (0,0)
	/// gets no marker.
	/// </summary>
	private Vector2 					lastTrainPos;
	/// <summary>
	/// Seconds after level start before Key bonuses may drop.
	/// </summary>
	private float 						keysDelay;
	/// <summary>
	/// Puzzle bonuses dropped so far, compared with the score-based owed count in DropBonus.
	/// </summary>
	private int 						puzzleDropsCount;
	private BonusKind 					hintBonusKind;
	private Vector3 					hintBonusPos;

	private bool 						soundFXPaused;
	private string 						alarmSoundFX;
	private string 						nightSoundFX;
	/// <summary>
	/// Limits the wagon drop sound to once per frame; LateUpdate clears it.
	/// </summary>
	private bool 						dropSoundPlayed;

	/// <summary>
	/// Consumed in order by DropTrain; after the sixth, drops go to random free nodes even while
	/// the tutorial is still running.
	/// </summary>
	private TutorialDropPosition[] tutorialDropPositions =
	{ 
		new TutorialDropPosition { kind = TrainKind.Wagon4, mapPos = new Vector2(3f, 4f) },
		new TutorialDropPosition { kind = TrainKind.Wagon4, mapPos = new Vector2(5f, 2f) },
		new TutorialDropPosition { kind = TrainKind.Wagon2, mapPos = new Vector2(-2f, -2f) },
		new TutorialDropPosition { kind = TrainKind.Wagon1, mapPos = new Vector2(-1f, 3f) },
		new TutorialDropPosition { kind = TrainKind.Wagon4, mapPos = new Vector2(3f, 0f) },
		new TutorialDropPosition { kind = TrainKind.Wagon3, mapPos = new Vector2(1f, 4f) }
	};

	public event TrainDrop.EventHandler OnTrainDropAdd;
	public event TrainDrop.EventHandler OnTrainDropHide;
	public event TrainDrop.EventHandler OnTrainDropRemove;

	public event BonusDrop.EventHandler OnBonusDropAdd;
	public event BonusDrop.EventHandler OnBonusDropHide;
	public event BonusDrop.EventHandler OnBonusDropRemove;

	private void Awake()
	{
		instance = this;

		trainPosDelta = new Vector3(0f, 0.005f, 0f);

		model = FindObjectOfType<FieldModel>();

		// Base delay from Settings; a KeysDelay skill on the selected locomotive replaces it, and
		// if several match, the last one wins.
		keysDelay = Settings.dropKeyTime;

		LocomotiveProfile loco = Profile.selectedLocomotive;

		for (int i = 0; i < loco.info.skills.Count; i++)
		{
			var skill = loco.info.skills[i];

			if (skill.kind == LocomotiveSkillKind.KeysDelay)
			{
				keysDelay = skill.value;
			}
		}
	}

	private void OnDestroy()
	{
		// The singletons may already be gone during teardown, so each is checked before
		// unsubscribing.
		if (Train.instance != null)
		{
			Train.instance.firstItem.OnAccident -= OnTrainAccident;
			Train.instance.OnBonusTaken -= OnBonusTaken;
		}

		if (DayNightController.instance != null)
		{
			DayNightController.instance.OnNightAlarm -= OnNightAlarm;
			DayNightController.instance.OnNightCome -= OnNightCome;
			DayNightController.instance.OnDayCome -= OnDayCome;
		}

		StopSoundFX();

		instance = null;
	}

	public void Init()
	{
		isTutorialComplete = Profile.isTutorialComplete;

		if (!isTutorialComplete)
		{
			Tutorial.instance.OnComplete += OnTutorialComplete;
		}

		// On a level transition the puzzle count saved by StoreParams is restored; otherwise the
		// count starts at zero.
		if (!Game.nextLevel)
		{
			puzzleDropsCount = 0;
		}
		else
		{
			puzzleDropsCount = storedPuzzleDropsCount;
		}

		Train.instance.firstItem.OnAccident += OnTrainAccident;
		Train.instance.OnBonusTaken += OnBonusTaken;

		DayNightController.instance.OnNightAlarm += OnNightAlarm;
		DayNightController.instance.OnNightCome += OnNightCome;
		DayNightController.instance.OnDayCome += OnDayCome;

		alarmSoundFX = "city_tube_alarm";
		nightSoundFX = "city_tube_noise";

		Invoke("AddInitDrops", 0.5f);
		Invoke("CreateTraps", 0.5f);

		// Before the tutorial ends, the coin and bonus timers are started by OnTutorialComplete
		// instead.
		if (isTutorialComplete)
		{
			Invoke("DropCoin", Random.Range(Settings.minDropCoinTime, Settings.maxDropCoinTime));
		}
	}

	public void StoreParams()
	{
		storedPuzzleDropsCount = puzzleDropsCount;
	}

	private void AddInitDrops()
	{
		// Test mode drops 4 wagons. Otherwise the difficulty sets how many wagon drops stay on the
		// field, since each one that finishes hiding is replaced.
		int count = Settings.isTestDrop ? 4 : Profile.difficulty.wagonDropsCount;

		for (int i = 0; i < count; i++)
		{
			DropTrain();
		}

		if (isTutorialComplete)
		{
			Invoke("DropBonus", Settings.dropFirstBonusTime);
		}
	}

	private void OnTutorialComplete()
	{
		Tutorial.instance.OnComplete -= OnTutorialComplete;

		isTutorialComplete = true;

		Invoke("DropBonus", Settings.dropFirstBonusTime);
		Invoke("DropCoin", Random.Range(Settings.minDropCoinTime, Settings.maxDropCoinTime));
	}

	public Vector3 Map2FieldPosition(Vector2 pos)
	{
		// Adds the grid offset and puts the item at height 0. Example: width 8 gives offset.x
		// -0.5, so map x 3 becomes field x 2.5.
		return new Vector3(pos.x + model.offset.x, 0f, pos.y + model.offset.z);
	}

	public Vector2 Field2MapPosition(Vector3 pos)
	{
		return new Vector2(pos.x - model.offset.x, pos.z - model.offset.z);
	}

	/// <summary>
	/// Tries up to 10 random nodes and returns the last one tried. found is false if every try hit
	/// the train path or an occupied node, so callers must check it.
	/// </summary>
	private Vector2 GetFreeMapNode(out bool found)
	{
		var node = Vector2.zero;

		int iter = 0;

		do
		{
			int nx = Random.Range(0, model.width);
			int ny = Random.Range(0, model.height);
			// Integer division centres the grid: width 7 gives -3 + 0..6, so -3..3; width 8 gives
			// -3 + 0..7, so -3..4.
			node = new Vector2(-(model.width - 1) / 2 + nx, -(model.height - 1) / 2 + ny);
			// A node that has a point description on the train's path counts as taken.
			found = Train.instance.path.GetPointDescription(node) == null;
		
			if (found)
			{
				List<FieldItem> items = new List<FieldItem>();

				for (int i = 0; i < model.items.Length; i++)
				{
					items.Add(model.items[i]);
				}

				for (int i = 0; i < trainDrops.Count; i++)
				{
					items.Add(trainDrops[i]);
				}

				for (int i = 0; i < bonusDrops.Count; i++)
				{
					items.Add(bonusDrops[i]);
				}

				for (int i = 0; i < traps.Count; i++)
				{
					items.Add(traps[i]);
				}

				// Compares rounded mapNode values, so any static item, drop or trap on the node
				// rejects it.
				foreach (var item in items)
				{
					var pos = item.mapNode;

					if (pos == node)
					{
						found = false;
						break;
					}
				}
			}

			iter++;

		} while (!found && iter < 10);
	
		return node;
	}

	/// <summary>
	/// Rejects nodes outside the range GetFreeMapNode draws from, and nodes holding a static field
	/// item or a trap; drops do not block movement. Example: width 7 accepts x from -3 to 3 and
	/// rejects 4.
	/// </summary>
	public bool CanMoveToNode(Vector2 mapNode)
	{
		bool canMove = true;

		if ((int)mapNode.x < -(model.width - 1) / 2 || (int)mapNode.x >= -(model.width - 1) / 2 + model.width || 
			(int)mapNode.y < -(model.height - 1) / 2 || (int)mapNode.y >= -(model.height - 1) / 2 + model.height)
		{
			canMove = false;
		}

		if (canMove)
		{
			List<FieldItem> items = new List<FieldItem>();

			for (int i = 0; i < model.items.Length; i++)
			{
				items.Add(model.items[i]);
			}

			for (int i = 0; i < traps.Count; i++)
			{
				items.Add(traps[i]);
			}

			foreach (var item in items)
			{
				var pos = item.mapNode;
				
				if (pos == mapNode)
				{
					canMove = false;
					break;
				}
			}
		}

		return canMove;
	}

	private void DropTrain()
	{
		if (!isTutorialComplete)
		{
			// Scripted positions come first and are not checked for occupancy.
			if (tutorialDropIndex < tutorialDropPositions.Length)
			{
				var kind = tutorialDropPositions[tutorialDropIndex].kind;
				var mapPos = tutorialDropPositions[tutorialDropIndex].mapPos;
				AddTrainDrop(kind, mapPos);
				tutorialDropIndex++;
				return;
			}
		}

		bool found = false;
		var node = GetFreeMapNode(out found);

		if (found)
		{
			var kind = TrainKind.Wagon1;

			if (Settings.isTestDrop)
			{
				// Indexed by TrainKind value and sized to cover kinds 2 to wagonsCount+1.
				bool[] used = new bool[Profile.difficulty.wagonsCount + 2];

				foreach (var drop in trainDrops)
				{
					used[(int)drop.model.kind] = true;
				}

				// Each unused kind overwrites the previous one, so the highest unused kind wins;
				// if every kind is already on the field, the drop stays Wagon1.
				for (int i = 2; i < used.Length; i++)
				{
					if (!used[i])
					{
						kind = (TrainKind)i;
					}
				}
			}
			else
			{
				// The upper bound is exclusive, so wagonsCount 3 yields kind value 2, 3 or 4.
				kind = (TrainKind)Random.Range(2, Profile.difficulty.wagonsCount + 2);
			}

			AddTrainDrop(kind, node);
		}
		else
		{
			Invoke("DropTrain", 0.1f);
		}
	}

	private void LateUpdate()
	{
		dropSoundPlayed = false;
	}

	private TrainDrop AddTrainDrop(TrainKind kind, Vector2 mapPos)
	{
		var name = kind.ToString() + "Drop";
		
		var prefab = trainDropPrefabs[(int)kind - 2];
		var instance = Instantiate(prefab);
		instance.name = name;
		instance.transform.SetParent(dropsContainer.transform, false);
		instance.transform.localPosition = Map2FieldPosition(mapPos);

		var drop = instance.GetComponent<TrainDrop>();
		// Both handlers remove themselves when called, so each drop reports its hide and its
		// removal once.
		drop.OnHideStart += TrainDropHideStart;
		drop.OnHideComplete += TrainDropHideComplete;
		trainDrops.Add(drop);

		if (!dropSoundPlayed)
		{
			dropSoundPlayed = true;
			SoundManager.PlaySoundFX("train_wagon_drop");
		}

		if (OnTrainDropAdd != null)
		{
			OnTrainDropAdd(drop);
		}

		return drop;
	}

	private void TrainDropHideStart(TrainDrop drop)
	{
		if (OnTrainDropHide != null)
		{
			OnTrainDropHide.Invoke(drop);
		}

		drop.OnHideStart -= TrainDropHideStart;
	}

	private void TrainDropHideComplete(TrainDrop drop)
	{
		if (OnTrainDropRemove != null)
		{
			OnTrainDropRemove(drop);
		}

		drop.OnHideComplete -= TrainDropHideComplete;
		trainDrops.Remove(drop);
		Destroy(drop.gameObject);
		// Each finished drop is replaced, which keeps the wagon drop count steady.
		DropTrain();
	}

	private void OnTrainAccident(TrainItem item)
	{
		// A crash of the front item sends every wagon drop into its accident state and stops the
		// pending bonus drop; coin drops keep running.
		foreach (var drop in trainDrops)
		{
			drop.model.DoAccident(Direction.None);
		}

		CancelInvoke("DropBonus");
	}

	private void DropCoin()
	{
		bool found = false;

		var node = GetFreeMapNode(out found);
		
		if (found)
		{
			// Kids difficulty gets Candy instead of Coin.
			if (Profile.difficultyType != DifficultyType.Kids)
			{
				AddBonusDrop(BonusKind.Coin, node);
			}
			else
			{
				AddBonusDrop(BonusKind.Candy, node);
			}

			// The next coin comes after 1.5 to 3 times the bonus period; a period of 10 gives 15
			// to 30 s.
			Invoke("DropCoin", Random.Range(Profile.difficulty.dropBonusPeriod * 1.5f, Profile.difficulty.dropBonusPeriod * 3f));
		}
		else
		{
			Invoke("DropCoin", 0.1f);
		}
	}

	private void DropBonus()
	{
		bool found = false;

		var node = GetFreeMapNode(out found);
		
		if (found)
		{
			bool forcePuzzle = false;

			// One puzzle is owed per dropPuzzleScore points. With score 2500 and 1000 per puzzle,
			// owedPuzzlesCount is 2.
			int owedPuzzlesCount = (int)Mathf.Floor(Game.instance.score / Settings.dropPuzzleScore);

			// Kids difficulty never gets puzzles, and a puzzle is forced only while the episode's
			// puzzle still has hidden items.
			if (puzzleDropsCount < owedPuzzlesCount && Profile.difficultyType != DifficultyType.Kids)
			{
				PuzzleProfile puzzle = Profile.GetPuzzle(Profile.currentLevel.info.episodeId, Profile.difficultyType);

				if (puzzle.hiddenItemsCount > 0)
				{
					forcePuzzle = true;
				}
			}

			List<BonusKind> avail = new List<BonusKind>();

			// Choices are checked in priority order: critical battery, owed puzzle, speed too
			// high. Each of these leaves a single option; otherwise a pool is built and one entry
			// is picked at random.
			if (Train.instance.battery <= Settings.dropBatteryMinValue)
			{
				avail.Add(BonusKind.Battery);
			}
			else if (forcePuzzle)
			{
				// Counted when chosen, so one drop settles one owed puzzle. A critical battery
				// takes precedence, and the puzzle waits for a later drop.
				puzzleDropsCount++;

				switch (Profile.difficultyType)
				{
				case DifficultyType.Easy: avail.Add(BonusKind.PuzzleEasy); break;
				case DifficultyType.Normal: avail.Add(BonusKind.PuzzleNormal); break;
				case DifficultyType.Hard: avail.Add(BonusKind.PuzzleHard); break;
				}
			}
			else if (Train.instance.speed >= Settings.dropSpeedDownMaxValue)
			{
				avail.Add(BonusKind.SpeedDown);
			}
			else
			{
				if (Train.instance.battery <= Settings.dropBatteryStartValue)
				{
					avail.Add(BonusKind.Battery);
				}

				if (Train.instance.speed >= Train.instance.minSpeed + Settings.dropSpeedDownStartValue)
				{
					avail.Add(BonusKind.SpeedDown);
				}

				// Key needs keysDelay seconds since level start (or test mode), no open gate, and
				// a difficulty other than Kids.
				if (Time.time - Game.instance.startLevelTime >= keysDelay || Settings.isTestKey)
				{
					if (!model.isGatesOpened && Profile.difficultyType != DifficultyType.Kids)
					{
						avail.Add(BonusKind.Key);
					}
				}

				// Refresh is always added, so the pool is never empty.
				avail.Add(BonusKind.Refresh);

				// Adds one match bonus per wagon kind present in the train, however many wagons of
				// that kind it has.
				foreach (var item in Train.instance.items)
				{
					if (item.model.kind == TrainKind.Wagon1)
					{
						if (!avail.Contains(BonusKind.Wagon1Match)) avail.Add(BonusKind.Wagon1Match);
					}
					
					if (item.model.kind == TrainKind.Wagon2)
					{
						if (!avail.Contains(BonusKind.Wagon2Match)) avail.Add(BonusKind.Wagon2Match);
					}
					
					if (item.model.kind == TrainKind.Wagon3)
					{
						if (!avail.Contains(BonusKind.Wagon3Match)) avail.Add(BonusKind.Wagon3Match);
					}
					
					if (item.model.kind == TrainKind.Wagon4)
					{
						if (!avail.Contains(BonusKind.Wagon4Match)) avail.Add(BonusKind.Wagon4Match);
					}
				}
			}

			var kind = avail[Random.Range(0, avail.Count)];
			
			AddBonusDrop(kind, node);

			// Regular period; OnBonusTaken may restart this countdown.
			Invoke("DropBonus", Profile.difficulty.dropBonusPeriod);

			// Stored for ShowBonusHint, which runs 1.2 s later and reads these fields.
			hintBonusKind = kind;
			hintBonusPos = Map2FieldPosition(node);
			Invoke("ShowBonusHint", 1.2f);
		}
		else
		{
			Invoke("DropBonus", 0.1f);
		}
	}

	private void OnBonusTaken(BonusKind kind)
	{
		// Coin and Candy pickups leave the bonus timer alone.
		if (kind == BonusKind.Coin || kind == BonusKind.Candy)
		{
			return;
		}

		// Any other pickup restarts the countdown, so the next bonus comes dropBonusDelay seconds
		// after the pickup.
		CancelInvoke("DropBonus");
		Invoke("DropBonus", Settings.dropBonusDelay);
	}

	private void ShowBonusHint()
	{
		BottomHintDialog.duration = 2f;
		var dialog = WindowsManager.ShowBonusHintDialog(hintBonusKind, true, false);

		// The zoom camera opens only when a dialog was shown, and closes when that dialog starts
		// hiding.
		if (dialog != null)
		{
			dialog.OnHideStart += OnBonusHintHideStart;
			CamerasManager.instance.zoomCamera.Show(hintBonusPos, ZoomCameraMode.Bonus);
		}
	}

	private void OnBonusHintHideStart(Window window)
	{
		window.OnHideStart -= OnBonusHintHideStart;
		CamerasManager.instance.zoomCamera.Hide();
	}

	private BonusDrop AddBonusDrop(BonusKind kind, Vector2 mapPos)
	{
		var name = kind.ToString() + "Drop";
		
		// Unlike train drops, there is no index shift here.
		var prefab = bonusDropPrefabs[(int)kind];
		var instance = Instantiate(prefab);
		instance.name = name;
		instance.transform.SetParent(dropsContainer.transform, false);
		instance.transform.localPosition = Map2FieldPosition(mapPos);

		var drop = instance.GetComponent<BonusDrop>();
		drop.OnHideStart += BonusDropHideStart;
		drop.OnHideComplete += BonusDropHideComplete;
		bonusDrops.Add(drop);

		switch (kind)
		{
		case BonusKind.Battery: SoundManager.PlaySoundFX("bonus_battery_drop"); break;
		case BonusKind.SpeedDown: SoundManager.PlaySoundFX("bonus_speed_down_drop"); break;
		case BonusKind.Refresh: SoundManager.PlaySoundFX("bonus_refresh_drop"); break;
		case BonusKind.Wagon1Match: case BonusKind.Wagon2Match: case BonusKind.Wagon3Match: case BonusKind.Wagon4Match:
			SoundManager.PlaySoundFX("bonus_wagon_match_drop"); break;
		case BonusKind.Key: SoundManager.PlaySoundFX("bonus_key_drop"); break;
		case BonusKind.PuzzleEasy: case BonusKind.PuzzleNormal: case BonusKind.PuzzleHard:
			SoundManager.PlaySoundFX("bonus_puzzle_drop"); break;
		case BonusKind.Coin: case BonusKind.Candy:
			SoundManager.PlaySoundFX("bonus_coin_drop"); break;
		}

		if (OnBonusDropAdd != null)
		{
			OnBonusDropAdd(drop);
		}

		return drop;
	}

	private void BonusDropHideStart(BonusDrop drop)
	{
		if (OnBonusDropHide != null)
		{
			OnBonusDropHide(drop);
		}

		drop.OnHideStart -= BonusDropHideStart;
	}

	private void BonusDropHideComplete(BonusDrop drop)
	{
		if (OnBonusDropRemove != null)
		{
			OnBonusDropRemove(drop);
		}

		drop.OnHideComplete -= BonusDropHideComplete;
		// Bonus drops are not replaced; new ones come only from the timers.
		bonusDrops.Remove(drop);
		Destroy(drop.gameObject);
	}

	private void CreateTraps()
	{
		if (!Profile.difficulty.hasNightTraps)
		{
			return;
		}

		// Traps are created once and reused each night. They stay in the traps list, so their
		// current nodes count as occupied even while hidden.
		for (int i = 0; i < model.nightTrapsCount; i++)
		{
			var prefab = model.trapPrefabs[Random.Range(0, model.trapPrefabs.Length)];
			var instance = Instantiate(prefab);
			instance.name = prefab.name + (i + 1);
			instance.transform.SetParent(dropsContainer.transform, false);

			var trap = instance.GetComponent<Trap>();
			traps.Add(trap);
		}
	}

	private void OnNightAlarm()
	{
		if (!Profile.difficulty.hasNightTraps)
		{
			return;
		}

		SoundManager.PlaySoundFX(alarmSoundFX);
	}

	private void OnNightCome()
	{
		if (!Profile.difficulty.hasNightTraps)
		{
			return;
		}

		SoundManager.PlaySoundFX(nightSoundFX);

		for (int i = 0; i < traps.Count; i++)
		{
			bool found = false;

			var node = Vector2.zero;

			int iter = 0;
			
			// Up to 10 calls of GetFreeMapNode, each with up to 10 tries; a trap that finds no
			// free node is not shown this night.
			do
			{
				node = GetFreeMapNode(out found);
				iter++;
			}
			while (!found && iter < 10);

			if (found)
			{
				// Traps placed earlier in this loop already block later ones, since they are in
				// the list being checked.
				traps[i].transform.localPosition = Map2FieldPosition(node);
				traps[i].Show();
			}
		}
	}

	private void OnDayCome()
	{
		if (!Profile.difficulty.hasNightTraps)
		{
			return;
		}

		for (int i = 0; i < traps.Count; i++)
		{
			traps[i].Hide();
		}
	}

	private void Update()
	{
		AddTrainPosition(Train.instance.firstItem.forwardMapNode, Train.instance.firstItem.transform.position.y);

		// deltaTime is zero when the time scale is 0, so the alarm and night sounds pause with the
		// game.
		if (Time.deltaTime == 0f)
		{
			PauseSoundFX();
		}
		else
		{
			ResumeSoundFX();
		}
	}

	public void AddTrainPosition(Vector2 mapPos, float y)
	{
		if (mapPos == lastTrainPos)
		{
			return;
		}

		lastTrainPos = mapPos;

		// Clones the trainPosition template under the template's own parent and activates the
		// clone; height is the train's y plus the small lift.
		var instance = Instantiate(trainPosition);
		instance.name = "TrainPosition";
		instance.transform.SetParent(trainPosition.transform.parent, false);
		var localPos = Map2FieldPosition(mapPos) + trainPosDelta + new Vector3(0f, y, 0f);
		instance.transform.localPosition = localPos;
		instance.SetActive(true);
	}

	private void StopSoundFX()
	{
		SoundManager.StopSoundFX(alarmSoundFX);
		SoundManager.StopSoundFX(nightSoundFX);
	}

	private void PauseSoundFX()
	{
		// The flag keeps Update from pausing or resuming the sounds on every frame.
		if (soundFXPaused)
		{
			return;
		}

		soundFXPaused = true;

		SoundManager.PauseSoundFX(alarmSoundFX);
		SoundManager.PauseSoundFX(nightSoundFX);
	}

	private void ResumeSoundFX()
	{
		if (!soundFXPaused)
		{
			return;
		}

		soundFXPaused = false;

		SoundManager.UnpauseSoundFX(alarmSoundFX);
		SoundManager.UnpauseSoundFX(nightSoundFX);
	}
}
