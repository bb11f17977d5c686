/*
 * Connects to Google Play Games: Init activates the platform and starts sign-in. On the first
 * successful sign-in the callback sets isAuthenticated, uploads the record for Easy, Normal and
 * Hard and the progress of every profile achievement, then raises OnAuthenticate. ReportScore and
 * ReportAchievement do nothing until that flag is set, and their result callbacks ignore success.
 */
using UnityEngine;
using System;
using GooglePlayGames;

public class SocialManager
{
	public delegate void EventHandler();

	public static event EventHandler OnAuthenticate;

	public static bool isAuthenticated = false;

	public static void Init()
	{
		PlayGamesPlatform.DebugLogEnabled = false;
		PlayGamesPlatform.Activate();

		Social.localUser.Authenticate(OnLocalUserAuthenticate);
	}

	private static void OnLocalUserAuthenticate(bool authenticated)
	{
		// Once the flag is set, later callbacks repeat no uploads.
		if(!isAuthenticated)
		{
			// Requires both the callback result and the local user's own state to agree.
			if(authenticated && Social.localUser.authenticated)
			{
				isAuthenticated = true;
				ReportScore(DifficultyType.Easy);
				ReportScore(DifficultyType.Normal);
				ReportScore(DifficultyType.Hard);
				for(int i = 0; i < Profile.achievements.Count; i++)
				{
					ReportAchievement(Profile.achievements[i].info.id);
				}

				if(OnAuthenticate != null)
				{
					OnAuthenticate();
				}
			}
		}
	}

	public static void ReportScore(DifficultyType type)
	{
		if(isAuthenticated)
		{
			int record = Profile.GetRecord(type);
			DifficultyInfo difficulty = Info.GetDifficultyByType(type);
			
			Social.ReportScore(record, difficulty.googlePlayGamesId, delegate(bool success) {
			});
		}
	}

	public static void ReportAchievement(int id)
	{
		if(isAuthenticated)
		{
			AchievementProfile ach = Profile.GetAchievementById(id);
			// Progress is sent as a step count: the current step index, plus one once that step is
			// Completed or Taken; index 2 with a Completed step sends 3.
			int step = ach.currentStepIndex;
			if(ach.currentStep.state == AchievementState.Completed || ach.currentStep.state == AchievementState.Taken)
			{
				step++;
			}
			Social.ReportProgress(ach.info.googlePlayGamesId, step, delegate(bool success) {
			});
		}
	}
}
