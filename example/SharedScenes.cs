using System;
using System.Reflection;
using FMODUnity;
using SoldeNix;
using UnityEngine;

/// <summary>
/// The host's shared pieces: FMOD's strings bank, and small scenes loaded through the game's own
/// SceneManager.
/// </summary>
public static class SharedScenes
{
	/// <summary>Loads FMOD's strings bank, as the host does at start: each event path of the game's
	/// FMOD project with its GUID, as FMODConstants (generated from that project) lists them.</summary>
	public static void LoadBank()
	{
		LoadBank(typeof(GameState).Assembly.GetType("FMODConstants"));
	}

	private static void LoadBank(Type group)
	{
		foreach (FieldInfo field in group.GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			string name = field.Name;
			PropertyInfo guid = field.IsLiteral && name.EndsWith("Path") ? group.GetProperty(name.Substring(0, name.Length - 4) + "Guid") : null;
			if (guid != null && ((string)field.GetValue(null)).StartsWith("event:"))
			{
				RuntimeManager.Bank[(string)field.GetValue(null)] = (Guid)guid.GetValue(null);
			}
		}
		foreach (Type nested in group.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
		{
			LoadBank(nested);
		}
	}

	/// <summary>Registers a scene's builder and loads the scene additively through
	/// ManagerLocator.SceneManager, then runs one more frame so its objects have started.</summary>
	public static bool LoadAdditive(string name, Action build)
	{
		bool loaded = false;
		Host.RegisterScene(name, build);
		ManagerLocator.SceneManager.LoadSceneAdditiveAsync(name, null, data => loaded = true);
		if (!Host.RunUntil(() => loaded))
		{
			return false;
		}
		Host.Step();
		return true;
	}
}
