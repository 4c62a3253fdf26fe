// The stand-in host: what the Unity player does for the game. Registers scene builders, makes
// prefabs and assets, steps frames and feeds input. Not part of Unity's API.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Registers the builder that makes a scene's contents when it loads.</summary>
		public static void RegisterScene(string name, Action build)
		{
			int index = SceneManager.BuildIndexOf(name);
			KeyValuePair<string, Action> entry = new KeyValuePair<string, Action>(name, build);
			if (index < 0) SceneManager.Builders.Add(entry);
			else SceneManager.Builders[index] = entry;
		}

		/// <summary>Makes a prefab: it and whatever the build makes belong to no scene and get no messages.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build = null)
		{
			return MakePrefab(name, false, build);
		}

		/// <summary>Makes a prefab whose object carries a RectTransform, as UI objects do.</summary>
		public static GameObject UIPrefab(string name, Action<GameObject> build = null)
		{
			return MakePrefab(name, true, build);
		}

		private static GameObject MakePrefab(string name, bool rectTransform, Action<GameObject> build)
		{
			Engine.AssetDepth++;
			try
			{
				GameObject prefab = new GameObject(name, rectTransform);
				build?.Invoke(prefab);
				return prefab;
			}
			finally
			{
				Engine.AssetDepth--;
			}
		}

		/// <summary>A UI object (with a RectTransform) in the scene being made or the active one.</summary>
		public static GameObject UIObject(string name, Transform parent = null)
		{
			GameObject go = new GameObject(name, true);
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		/// <summary>Makes an asset as Unity loads one: its fields are set first, then Awake and OnEnable run.</summary>
		public static T Asset<T>(Action<T> fill = null) where T : ScriptableObject
		{
			T asset = (T)Activator.CreateInstance(typeof(T), true);
			asset.name = typeof(T).Name;
			fill?.Invoke(asset);
			asset.Loaded();
			return asset;
		}

		/// <summary>Wires an event to a method by name, as the inspector saves it; Instantiate keeps it.</summary>
		public static void Wire(UnityEngine.Events.UnityEventBase unityEvent, Object target, string method, object argument = null)
		{
			unityEvent.AddPersistentListener(target, method, argument);
		}

		/// <summary>Loads the first scene, as the player does at start.</summary>
		public static void Start(string sceneName)
		{
			SceneManager.LoadScene(sceneName);
			Step();
		}

		public static void Step(float deltaTime = 1f / 60f)
		{
			Engine.Step(deltaTime);
		}

		/// <summary>Steps frames until the condition holds; false if it never did within maxFrames.
		/// Each frame takes a millisecond of real time, so the game's threads get to run.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 2000, float deltaTime = 1f / 60f)
		{
			for (int frame = 0; frame < maxFrames; frame++)
			{
				if (condition()) return true;
				Step(deltaTime);
				System.Threading.Thread.Sleep(1);
			}
			return condition();
		}

		public static void Run(float seconds, float deltaTime = 1f / 60f)
		{
			for (float elapsed = 0; elapsed < seconds; elapsed += deltaTime) Step(deltaTime);
		}

		public static Vector3 MousePosition
		{
			get { return Input.MousePosition; }
			set { Input.MousePosition = value; }
		}

		public static void SetMouseButton(int button, bool down) { SetButton(Input.MouseName(button), down); }

		/// <summary>Holds or releases a virtual button or key by name (e.g. "Cancel", "space").</summary>
		public static void SetButton(string name, bool down)
		{
			if (down) Input.Held.Add(name);
			else Input.Held.Remove(name);
		}

		/// <summary>Clears every scene, object and engine state, for a fresh start.</summary>
		public static void Reset()
		{
			Engine.RaiseReset();
		}
	}
}
