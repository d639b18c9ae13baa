// Stand-in for the Google Play Game Services plug-in: authenticate signs in the player named by
// the setting GAME_PLAYER_NAME (else the user name); achievements, leaderboards, scores and cloud
// data are kept in memory and logged when shown. No online service is reached.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPGToastPlacement
{
	Top = 0,
	Bottom = 1,
	Center = 2,
}

public enum GPGLeaderboardTimeScope
{
	Unknown = -1,
	AllTime = 1,
	Week = 2,
	Today = 3,
}

public class GPGPlayerInfo
{
	public string playerId;
	public string name;
}

public class GPGAchievementMetadata
{
	public string achievementId;
	public bool isRevealed;
	public bool isUnlocked;
	public int completedSteps;

	public override string ToString()
	{
		return achievementId + " revealed=" + isRevealed + " unlocked=" + isUnlocked + " steps=" + completedSteps;
	}
}

public class GPGLeaderboardMetadata
{
	public string leaderboardId;
	public long score;

	public override string ToString() { return leaderboardId + " best=" + score; }
}

public static class PlayGameServices
{
	private static bool s_isSignedIn;
	private static bool s_isDebugLog;
	private static readonly Dictionary<string, GPGAchievementMetadata> s_achievements = new Dictionary<string, GPGAchievementMetadata>();
	private static readonly Dictionary<string, GPGLeaderboardMetadata> s_leaderboards = new Dictionary<string, GPGLeaderboardMetadata>();
	private static readonly Dictionary<int, string> s_cloud = new Dictionary<int, string>();
	private static string s_strStateData = string.Empty;

	private static void Log(string strText)
	{
		if (s_isDebugLog)
		{
			Debug.Log("GPG " + strText);
		}
	}

	public static void enableDebugLog(bool shouldEnable) { s_isDebugLog = shouldEnable; }

	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
	{
		Log("init " + clientId);
	}

	public static void setAchievementToastSettings(GPGToastPlacement placement, int offset) { Log("toasts at " + placement); }

	/// <summary>
	/// Sign-in succeeds at once, with no sign-in screen, unlike the plug-in, which signs the player
	/// in through Google Play.
	/// </summary>
	public static void authenticate()
	{
		s_isSignedIn = true;
		Log("signed in as " + getLocalPlayerInfo().name);
	}

	public static void signOut()
	{
		s_isSignedIn = false;
		Log("signed out");
	}

	public static bool isSignedIn() { return s_isSignedIn; }

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		string strName = Environment.GetEnvironmentVariable("GAME_PLAYER_NAME");
		if (string.IsNullOrEmpty(strName))
		{
			strName = Environment.UserName;
		}
		return new GPGPlayerInfo { playerId = "player_" + strName, name = strName };
	}

	private static GPGAchievementMetadata Achievement(string achievementId)
	{
		GPGAchievementMetadata data;
		if (!s_achievements.TryGetValue(achievementId, out data))
		{
			data = new GPGAchievementMetadata { achievementId = achievementId };
			s_achievements[achievementId] = data;
		}
		return data;
	}

	public static void revealAchievement(string achievementId)
	{
		Achievement(achievementId).isRevealed = true;
		Log("reveal " + achievementId);
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		GPGAchievementMetadata data = Achievement(achievementId);
		data.isRevealed = true;
		data.isUnlocked = true;
		Log("unlock " + achievementId);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		// Steps add up with no total kept, so incrementing never unlocks the achievement, unlike
		// Google Play, which unlocks it when its steps reach the total.
		Achievement(achievementId).completedSteps += numSteps;
		Log("increment " + achievementId + " by " + numSteps);
	}

	/// <summary>
	/// Nothing is shown: the list is only logged, and only after enableDebugLog(true), unlike the
	/// plug-in, which opens Google Play's achievements screen.
	/// </summary>
	public static void showAchievements()
	{
		Log("achievements: " + s_achievements.Count);
		foreach (GPGAchievementMetadata data in s_achievements.Values)
		{
			Log("  " + data);
		}
	}

	public static List<GPGAchievementMetadata> getAllAchievementMetadata() { return new List<GPGAchievementMetadata>(s_achievements.Values); }

	public static void submitScore(string leaderboardId, long score)
	{
		GPGLeaderboardMetadata data;
		if (!s_leaderboards.TryGetValue(leaderboardId, out data))
		{
			data = new GPGLeaderboardMetadata { leaderboardId = leaderboardId };
			s_leaderboards[leaderboardId] = data;
		}
		// Only the best score of each leaderboard is kept, with no time scope, so showLeaderboard
		// reports the same best for AllTime, Week and Today, unlike Google Play, which keeps each
		// scope apart.
		data.score = Math.Max(data.score, score);
		Log("submit " + score + " to " + leaderboardId);
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		GPGLeaderboardMetadata data;
		Log("leaderboard " + leaderboardId + " " + timeScope + ": " + (s_leaderboards.TryGetValue(leaderboardId, out data) ? data.ToString() : "empty"));
	}

	public static void showLeaderboards()
	{
		Log("leaderboards: " + s_leaderboards.Count);
		foreach (GPGLeaderboardMetadata data in s_leaderboards.Values)
		{
			Log("  " + data);
		}
	}

	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
	{
		showLeaderboard(leaderboardId, timeScope);
	}

	public static List<GPGLeaderboardMetadata> getAllLeaderboardMetadata() { return new List<GPGLeaderboardMetadata>(s_leaderboards.Values); }

	public static void reloadAchievementAndLeaderboardData() { Log("reload"); }

	public static void setStateData(string data, int key) { s_strStateData = data; }

	public static void updateCloudDataForKey(int key, bool useRemoteDataForConflictResolution)
	{
		s_cloud[key] = s_strStateData;
		Log("cloud " + key + " updated");
	}

	public static void loadCloudDataForKey(int key, bool useRemoteDataForConflictResolution)
	{
		string strData;
		s_strStateData = s_cloud.TryGetValue(key, out strData) ? strData : string.Empty;
		Log("cloud " + key + " loaded");
	}

	public static string stateDataForKey(int key)
	{
		string strData;
		return s_cloud.TryGetValue(key, out strData) ? strData : string.Empty;
	}

	public static void deleteCloudDataForKey(int key, bool useRemoteDataForConflictResolution) { s_cloud.Remove(key); }

	public static void clearCloudDataForKey(int key, bool useRemoteDataForConflictResolution) { s_cloud[key] = string.Empty; }

	public static void showShareDialog(string prefillText, string urlToShare) { Log("share: " + prefillText + " " + urlToShare); }
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			System.Collections.IEnumerable list = obj as System.Collections.IEnumerable;
			if (list == null)
			{
				Debug.Log(obj);
				return;
			}
			foreach (object item in list)
			{
				Debug.Log(item);
			}
		}
	}
}
