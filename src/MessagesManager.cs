/*
 * Spawns the floating messages and fireworks for score milestones and bonuses. Update compares the
 * train's current match score with the last frame's value. Reaching a higher milestone adds one
 * message and a burst of fireworks. A score reset to zero re-arms all milestones. Bonus pickups
 * from the train's event add a message per kind. Each message removes and destroys itself when its
 * hide animation ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessagesManager : MonoBehaviour
{
	public GameObject bonusMessageObject;
	public GameObject scoreMessageObject;
	public GameObject[] fireworkObjects;

	private List<Message> messages = new List<Message>();
	private int messageNum;
	private int fireworkNum;
	/// <summary>
	/// The indices of the two most recent firework prefabs, so that a new pick differs from both.
	/// </summary>
	private List<int> lastNums = new List<int>();
	private int[] currentMatchScores = new int[]
	{
		Settings.currentMatchScore1, Settings.currentMatchScore2, Settings.currentMatchScore3,
		Settings.currentMatchScore4, Settings.currentMatchScore5, Settings.currentMatchScore6
	};
	/// <summary>
	/// The index of the highest milestone already announced in this match, or -1 when none has
	/// been.
	/// </summary>
	private int shownScoreMessageIndex = -1;
	private int oldScore;

	void Start()
	{
		Train.instance.OnBonusTaken += BonusTaken;
	}

	void Update()
	{
		if(Train.instance.currentMatchScore != this.oldScore)
		{
			if(Train.instance.currentMatchScore == 0)
			{
				this.shownScoreMessageIndex = -1;
			}
		}
		if(Train.instance.currentMatchScore > this.oldScore)
		{
			// Scans from the last threshold down and announces only the first one that is met and
			// not yet shown. A jump past several milestones therefore gives a single message.
			for(int i = this.currentMatchScores.Length - 1; i >= 0; i--)
			{
				if((this.shownScoreMessageIndex < i) && (Train.instance.currentMatchScore >= this.currentMatchScores[i]))
				{
					this.AddScoreMessage(Strings.Get("CurrentMatchScore" + (i + 1) + "_Message"));
					this.shownScoreMessageIndex = i;
					for(int j = 0; j <= i; j++)
					{
						// Milestone i fires i+1 fireworks, spaced 0.5 - 0.05i seconds apart after
						// 0.3 seconds. For example, i = 2 fires at 0.3, 0.75 and 1.2 seconds.
						this.Invoke("ShowFirework", 0.3f + j * (0.5f - i * 0.05f));
					}
					break;
				}
			}
		}
		this.oldScore = Train.instance.currentMatchScore;
	}

	private void AddScoreMessage(string text)
	{
		GameObject go = GameObject.Instantiate(this.scoreMessageObject);
		// The counter only keeps the object names distinct.
		go.name = "Message" + messageNum;
		this.messageNum++;
		go.transform.SetParent(this.transform, false);
		go.SetActive(true);

		Message msg = go.GetComponent<Message>();
		msg.label.text = text;
		msg.OnHideComplete += MessageHideComplete;

		this.messages.Add(msg);
	}

	private void AddFirework(int count)
	{
	}

	private void ShowFirework()
	{
		int rnd;
		// Avoids the last two picks; with two or fewer prefabs this loop hangs once each has been picked.
		do
		{
			rnd = Random.Range(0, this.fireworkObjects.Length);
		}
		while(this.lastNums.Contains(rnd));
		this.lastNums.Add(rnd);
		if(this.lastNums.Count == 3) { this.lastNums.RemoveAt(0); }

		GameObject go = GameObject.Instantiate(this.fireworkObjects[rnd]);
		go.name = "Firework" + this.fireworkNum;
		this.fireworkNum++;
		go.transform.SetParent(this.transform, false);
		// Placed at random within ±500 by ±300 local units around the manager.
		go.transform.localPosition = new Vector3(Random.Range(-500f, 500f), Random.Range(-300f, 300f), 0);
		go.SetActive(true);

		SoundManager.PlaySoundFX("score_fireworks");
	}

	private void BonusTaken(BonusKind kind)
	{
		this.AddBonusMessage(kind);
	}

	private void MessageHideComplete(Message message)
	{
		this.RemoveMessage(message);
	}

	private void AddBonusMessage(BonusKind kind)
	{
		// Coin and Candy pickups produce no message.
		if((kind == BonusKind.Coin) || (kind == BonusKind.Candy)) { return; }

		GameObject go = GameObject.Instantiate(this.bonusMessageObject);
		go.name = "Message" + messageNum;
		this.messageNum++;
		go.transform.SetParent(this.transform, false);
		go.SetActive(true);

		Message msg = go.GetComponent<Message>();
		switch(kind)
		{
			case BonusKind.Battery:
			// The battery increment is shown as a whole percent. For example, 0.25 gives 25.
			int percent = (int)Mathf.Round(Profile.difficulty.bonusBatteryInc * 100f);
			msg.label.text = string.Format(Strings.Get(kind.ToString() + "Bonus_Message"), percent);
			break;

			case BonusKind.SpeedDown:
			case BonusKind.Refresh:
			case BonusKind.Wagon1Match:
			case BonusKind.Wagon2Match:
			case BonusKind.Wagon3Match:
			case BonusKind.Wagon4Match:
			case BonusKind.Key:
				// The kind's name selects the string key, so renaming an enum member changes the
				// key that is looked up. Kinds not listed keep the prefab's label text.
				msg.label.text = Strings.Get(kind.ToString() + "Bonus_Message");
				break;

			case BonusKind.PuzzleEasy:
			case BonusKind.PuzzleNormal:
			case BonusKind.PuzzleHard:
			msg.label.text = Strings.Get("PuzzleBonus_Message");
			break;
		}
		msg.OnHideComplete += MessageHideComplete;

		this.messages.Add(msg);
	}

	private void RemoveMessage(Message message)
	{
		// Unsubscribes before destroying, so the destroyed message keeps no reference to the
		// manager.
		message.OnHideComplete -= MessageHideComplete;
		this.messages.Remove(message);
		GameObject.Destroy(message.gameObject);
	}
}
