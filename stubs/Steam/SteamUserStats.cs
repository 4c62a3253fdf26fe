// Stand-in for Steamworks.NET's Steamworks.SteamUserStats: the achievement calls; calls fail (false) until a SteamManager has woken.
// Stand-in only: SteamUserStats.Achieved (set, not yet stored) and SteamUserStats.Stored (sent by StoreStats) are the
// record tests read; Host.Reset() clears them and forgets the SteamManager.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]
[assembly: InternalsVisibleTo("Example")]

namespace Steamworks
{
	public static class SteamUserStats
	{
		internal static readonly HashSet<string> Achieved = new HashSet<string>();
		internal static readonly HashSet<string> Stored = new HashSet<string>();

		static SteamUserStats()
		{
			UnityEngine.Engine.Reset += Reset;
		}

		public static bool SetAchievement(string pchName)
		{
			if (!SteamManager.Initialized || string.IsNullOrEmpty(pchName))
			{
				return false;
			}
			Achieved.Add(pchName);
			return true;
		}

		/// <summary>Sends what was set to "Steam": every achieved ID is then stored.</summary>
		public static bool StoreStats()
		{
			if (!SteamManager.Initialized)
			{
				return false;
			}
			Stored.UnionWith(Achieved);
			return true;
		}

		/// <summary>Host hook: a fresh Steam user with nothing unlocked and no SteamManager awake.</summary>
		internal static void Reset()
		{
			Achieved.Clear();
			Stored.Clear();
			SteamManager.s_instance = null;
		}
	}
}
