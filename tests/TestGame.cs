using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SoldeNix;
using UnityEngine;

/// <summary>
/// Starts the game for a test as the example does, in a fresh engine and a fresh data folder.
/// The game keeps static state, so its static events and scene-to-load are cleared first.
/// </summary>
public static class TestGame
{
	public static string DataPath { get; private set; }

	/// <summary>A fresh engine and game; the data folder is kept when asked, for a restart.</summary>
	public static void Reset(bool keepData = false)
	{
		Host.Reset();
		foreach (Type type in typeof(GameState).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (typeof(Delegate).IsAssignableFrom(field.FieldType) || field.Name == "sm_sceneToLoad") field.SetValue(null, null);
			}
		}
		GameState.ResetProgress();
		if (!keepData || DataPath == null)
		{
			DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataPath);
		}
		Application.persistentDataPath = DataPath;
		Program.RegisterScenes();
	}

	/// <summary>Boots from InitializationScene to the main menu.</summary>
	public static void Boot(bool keepData = false)
	{
		Reset(keepData);
		Host.Start(Scenes.GetSceneNameFromEnum(Scenes.Scene.Initialization));
		Assert(Host.RunUntil(Program.MainMenuIsUp), "the main menu did not come up");
	}

	/// <summary>Runs frames until the save indicator has ended as many saves as asked.</summary>
	public static void WaitForSaves(int count)
	{
		Assert(Host.RunUntil(() => ManagerLocator.Overlay.SaveAnimator.TriggerHistory.Count(t => t == "SaveEnd") >= count), "the save did not end");
	}

	public static void Assert(bool condition, string what)
	{
		if (!condition) throw new Xunit.Sdk.XunitException(what);
	}

	public static string[] LoadedScenes()
	{
		return Enumerable.Range(0, UnityEngine.SceneManagement.SceneManager.sceneCount)
			.Select(i => UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name).ToArray();
	}
}
