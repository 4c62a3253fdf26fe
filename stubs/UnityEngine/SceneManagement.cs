// Stand-in for Unity's UnityEngine.SceneManagement and AsyncOperation: scenes are made by the
// host's builders when a load activates; Single unloads the others; unloads land at frame end.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Scene loads and unloads queue as operations that ProcessOperations carries out once a frame,
	/// a load activating by running the host's builder for that name into a new scene record.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal string m_sceneName;
		internal LoadSceneModeInternal m_mode;
		internal SceneRecord m_unload;
		private bool m_allowSceneActivation = true;

		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation
		{
			get { return m_allowSceneActivation; }
			set { m_allowSceneActivation = value; }
		}
	}

	internal enum LoadSceneModeInternal { Single, Additive }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal readonly SceneRecord m_record;
		internal Scene(SceneRecord record) { m_record = record; }

		public string name { get { return m_record == null ? null : m_record.Name; } }
		/// <summary>
		/// The path is built from the name under Assets/Scenes in this stub, while Unity gives the
		/// scene asset's real path.
		/// </summary>
		public string path { get { return m_record == null ? string.Empty : "Assets/Scenes/" + m_record.Name + ".unity"; } }
		public int buildIndex { get { return m_record == null ? -1 : SceneManager.BuildIndexOf(m_record.Name); } }
		public bool isLoaded { get { return m_record != null && m_record.IsLoaded; } }

		public GameObject[] GetRootGameObjects()
		{
			return m_record == null ? new GameObject[0] : m_record.Roots.ToArray();
		}

		public static bool operator ==(Scene a, Scene b) { return a.m_record == b.m_record; }
		public static bool operator !=(Scene a, Scene b) { return a.m_record != b.m_record; }
		public override bool Equals(object other) { return other is Scene scene && scene == this; }
		public override int GetHashCode() { return m_record == null ? 0 : m_record.HandleId; }
	}

	public static class SceneManager
	{
		/// <summary>The host's scene builders by name, in build order.</summary>
		internal static readonly List<KeyValuePair<string, Action>> Builders = new List<KeyValuePair<string, Action>>();
		private static readonly List<AsyncOperation> sm_operations = new List<AsyncOperation>();

		static SceneManager()
		{
			Engine.Reset += () => sm_operations.Clear();
		}


		internal static int BuildIndexOf(string name) { return Builders.FindIndex(b => b.Key == name); }

		public static int sceneCount { get { return Engine.Scenes.Count(s => !s.IsBuilding); } }

		public static Scene GetActiveScene() { return Engine.ActiveScene == null ? default : Engine.ActiveScene.Handle; }

		public static bool SetActiveScene(Scene scene)
		{
			if (scene.m_record == null || !Engine.Scenes.Contains(scene.m_record)) return false;
			Engine.ActiveScene = scene.m_record;
			return true;
		}

		public static Scene GetSceneAt(int index) { return Engine.Scenes.Where(s => !s.IsBuilding).ElementAt(index).Handle; }

		public static Scene GetSceneByName(string name)
		{
			SceneRecord found = Engine.Scenes.FirstOrDefault(s => s.Name == name && !s.IsBuilding);
			return found == null ? default : found.Handle;
		}

		/// <summary>Not async: the scene comes in at the end of this frame.</summary>
		public static void LoadScene(string sceneName)
		{
			AsyncOperation operation = LoadSceneAsync(sceneName, LoadSceneMode.Single);
			if (operation != null) operation.progress = 0.9f;
		}

		/// <summary>
		/// An index outside the build list throws here, where Unity logs an error instead.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) { LoadScene(Builders[sceneBuildIndex].Key); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (BuildIndexOf(sceneName) < 0)
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			AsyncOperation operation = new AsyncOperation { m_sceneName = sceneName, m_mode = (LoadSceneModeInternal)mode };
			sm_operations.Add(operation);
			return operation;
		}

		/// <summary>
		/// This stub unloads even the only loaded scene, which Unity refuses, returning null.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			Scene scene = GetSceneByName(sceneName);
			if (scene.m_record == null) return null;
			AsyncOperation operation = new AsyncOperation { m_unload = scene.m_record };
			sm_operations.Add(operation);
			return operation;
		}

		/// <summary>Called once a frame: unloads land, loads rise by a step and activate when allowed.</summary>
		internal static void ProcessOperations()
		{
			foreach (AsyncOperation operation in sm_operations.ToArray())
			{
				if (operation.m_unload != null)
				{
					Engine.UnloadScene(operation.m_unload);
					Complete(operation);
					continue;
				}
				if (operation.progress < 0.9f)
				{
					operation.progress = Math.Min(0.9f, operation.progress + 0.45f);
				}
				else if (operation.allowSceneActivation)
				{
					Activate(operation);
					Complete(operation);
				}
			}
		}

		private static void Complete(AsyncOperation operation)
		{
			operation.progress = 1f;
			operation.isDone = true;
			sm_operations.Remove(operation);
		}

		private static void Activate(AsyncOperation operation)
		{
			if (operation.m_mode == LoadSceneModeInternal.Single)
			{
				foreach (SceneRecord loaded in Engine.Scenes.ToArray())
				{
					Engine.UnloadScene(loaded);
				}
			}
			SceneRecord scene = new SceneRecord { Name = operation.m_sceneName, IsLoaded = true, IsBuilding = true };
			Engine.Scenes.Add(scene);
			SceneRecord previous = Engine.BuildingScene;
			Engine.BuildingScene = scene;
			try
			{
				Builders[BuildIndexOf(operation.m_sceneName)].Value();
			}
			finally
			{
				Engine.BuildingScene = previous;
			}
			if (operation.m_mode == LoadSceneModeInternal.Single || Engine.ActiveScene == null) Engine.ActiveScene = scene;
			if (operation.m_mode == LoadSceneModeInternal.Single) Time.LevelLoaded();
			Engine.FinishBuilding(scene);
		}
	}
}
