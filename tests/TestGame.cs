using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FMOD.Studio;
using FMODUnity;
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

	/// <summary>Boots from InitializationScene to the main menu; before runs first on the fresh engine
	/// (files, platform, screen, listeners).</summary>
	public static void Boot(bool keepData = false, Action before = null)
	{
		Reset(keepData);
		before?.Invoke();
		Host.Start(Scenes.GetSceneNameFromEnum(Scenes.Scene.Initialization));
		Assert(Host.RunUntil(Program.MainMenuIsUp), "the main menu did not come up");
	}

	/// <summary>Boots with an old (revision 0) game save in slot 0 at the day, part and suicide choice; before runs after.</summary>
	public static void BootWithSave(int day, int part, Action before = null, bool suicide = false)
	{
		Boot(before: () =>
		{
			File.WriteAllText(DataFile("savedata0"), "{\"Version\":1,\"Revision\":0,\"Day\":" + day + ",\"Part\":" + part + ",\"SuicideOk\":" + (suicide ? "true}" : "false}"));
			before?.Invoke();
		});
	}

	/// <summary>The path of a file in the game's data folder (options, savedata0, savedata1).</summary>
	public static string DataFile(string name)
	{
		return Path.Combine(DataPath, name);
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

	public static void Near(Vector3 expected, Vector3 actual)
	{
		Assert(expected == actual, "expected " + expected + ", got " + actual);
	}

	public static string[] LoadedScenes()
	{
		return Enumerable.Range(0, UnityEngine.SceneManagement.SceneManager.sceneCount)
			.Select(i => UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name).ToArray();
	}

	/// <summary>The mouse position over a world point, through an orthographic camera.</summary>
	public static Vector3 ScreenPoint(Camera camera, Vector3 world)
	{
		Vector3 local = Quaternion.Inverse(camera.transform.rotation) * (world - camera.transform.position);
		float halfHeight = camera.orthographicSize, halfWidth = halfHeight * Screen.width / Screen.height;
		return new Vector3((local.x / halfWidth + 1f) * 0.5f * Screen.width, (local.y / halfHeight + 1f) * 0.5f * Screen.height, 0f);
	}

	/// <summary>The FMOD event instances made for the event path.</summary>
	public static EventInstance[] Played(string path)
	{
		return RuntimeManager.Instances.Where(i => i.Path == path).ToArray();
	}

	public static EventInstance[] Played(Guid guid)
	{
		return RuntimeManager.Instances.Where(i => i.Guid == guid).ToArray();
	}
}

/// <summary>Stands in for the scene a load hands over to: keeps the data it was loaded with, its own
/// scene's name and the scenes loaded then.</summary>
public class LoadProbe : MonoBehaviour, ISceneViewController
{
	public static object Data;
	public static string Scene;
	public static string[] Loaded;

	public bool Initialized { get; private set; }

	public void Initialize(object loadData)
	{
		Data = loadData;
		Scene = gameObject.scene.name;
		Loaded = TestGame.LoadedScenes();
		Initialized = true;
	}

	/// <summary>Makes the named scene hold only a probe (until the next boot registers the real one).</summary>
	public static void Stand(string scene)
	{
		Data = Scene = null;
		Loaded = null;
		Host.RegisterScene(scene, () => new GameObject("Probe").AddComponent<LoadProbe>());
	}
}
