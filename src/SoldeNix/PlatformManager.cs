/*
 * Holds an inspector-set table that maps achievement names to per-platform ID strings, and
 * provides the manager-style Initialize entry. Initialize marks the manager ready and calls
 * onComplete synchronously.
 */
using UnityEngine;

namespace SoldeNix
{
	public class PlatformManager : MonoBehaviour, IManager
	{
		[System.Serializable]
		public struct AchievementMap
		{
			[System.Serializable]
			public struct AchievementIDs
			{
				public string SteamID;
				public string PlayStationID;
				public string XboxID;
				public string AppleID;
				public string GooglePlayID;
				public string OculusID;
			}

			public string Name;
			public AchievementIDs IDs;
		}
		public AchievementMap[] Achievements;

		public bool IsInitialized { get; private set; }

		public void Initialize(System.Action onComplete)
		{
			InitializeInternal(onComplete);
		}

		public void UnlockAchievement(string key)
		{
			UnlockAchievementInternal(key);
		}

		public void ClearAchievement(string key)
		{
		}

		/// <summary>
		/// Linear search by Name using ordinal string equality. An unknown key logs an error and
		/// returns a default map whose strings are all null.
		/// </summary>
		private AchievementMap GetAchievementFromKey(string key)
		{
			for (int i = 0; i < Achievements.Length; i++)
			{
				if(key == Achievements[i].Name)
				{
					return Achievements[i];
				}
			}

			Debug.LogError(string.Format("Can't find achievement with key {0}", key));
			return new AchievementMap();
		}

		private void InitializeInternal(System.Action onComplete)
		{
			IsInitialized = true;
			onComplete();
		}

		private void UnlockAchievementInternal(string key)
		{
			AchievementMap achievement = GetAchievementFromKey(key);
			Steamworks.SteamUserStats.SetAchievement(achievement.IDs.SteamID);
			Steamworks.SteamUserStats.StoreStats();
		}
	}
}
