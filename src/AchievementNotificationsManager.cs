/*
 * Queues completed achievements and shows them one at a time on a single notification. Each
 * completion is appended to the queue, and a display is attempted at once. A display only starts
 * while the notification is not shown, and it schedules a hide five seconds later. When the
 * notification reports that its hide has finished, the next queued entry is shown. Two completions
 * in quick succession therefore appear one after the other, roughly five seconds apart plus the
 * hide time.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementNotificationsManager : MonoBehaviour
{
	/// <summary>
	/// Pairs an achievement with the step that was completed, so both can be passed to the
	/// notification together.
	/// </summary>
	private class AchievementDescription
	{
		public AchievementProfile achievement;
		public AchievementStepProfile step;
	}
	/// <summary>
	/// FIFO queue of pending notifications, created in Start before the profile event is
	/// subscribed.
	/// </summary>
	private List<AchievementDescription> descriptions;

	public AchievementNotification notification;

	void Start()
	{
		this.descriptions = new List<AchievementDescription>();
		this.notification.OnHideComplete += OnNotificationHideComplete;

		Profile.OnAchievementComplete += OnAchievementComplete;
	}

	void OnDestroy()
	{
		for(int i = 0; i < this.descriptions.Count; i++)
		{
			this.descriptions[i].achievement = null;
			this.descriptions[i].step = null;
		}
		this.descriptions.Clear();

		Profile.OnAchievementComplete -= OnAchievementComplete;
	}

	private void OnAchievementComplete(AchievementProfile achievement, AchievementStepProfile step)
	{
		AchievementDescription desc = new AchievementDescription();
		desc.achievement = achievement;
		desc.step = step;
		this.descriptions.Add(desc);

		this.ShowNextNotification();
	}

	private void ShowNextNotification()
	{
		if(!this.notification.shown && this.descriptions.Count > 0)
		{
			AchievementDescription desc = this.descriptions[0];
			this.descriptions.RemoveAt(0);

			// The entry is taken off the queue before it is shown, so a later call cannot show it
			// twice.
			SoundManager.PlaySoundFX("achievement_take");

			this.notification.Show(desc.achievement, desc.step);
			// The hide is scheduled by method name, so renaming HideNotification breaks the call
			// without a compile error.
			this.Invoke("HideNotification", 5f);
		}
	}

	private void HideNotification()
	{
		if(this.notification.shown)
		{
			this.notification.Hide();
		}
	}

	private void OnNotificationHideComplete()
	{
		this.ShowNextNotification();
	}
}
