// Stand-in for Steamworks.NET's SteamManager helper script: starts "Steam" in Awake, one per game, alive across scenes.
using UnityEngine;

/// <summary>
/// The first SteamManager to wake keeps itself (DontDestroyOnLoad) and marks Steam initialized;
/// any later one destroys its own object. Initialized is false again once it is destroyed.
/// </summary>
public class SteamManager : MonoBehaviour
{
	internal static SteamManager s_instance;

	private bool m_initialized;

	public static bool Initialized
	{
		get { return s_instance != null && s_instance.m_initialized; }
	}

	private void Awake()
	{
		if (s_instance != null)
		{
			Destroy(gameObject);
			return;
		}

		s_instance = this;
		DontDestroyOnLoad(gameObject);
		m_initialized = true;
	}

	private void OnDestroy()
	{
		if (s_instance != this)
		{
			return;
		}

		s_instance = null;
		m_initialized = false;
	}
}
