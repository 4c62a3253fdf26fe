// Stand-in for Unity's Time, Input, Space and ScriptableObject: values kept by the frame loop and
// set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public static class Time
	{
		internal static float time, realtimeSinceStartup;
		internal static int frameCount;
		private static float sm_levelLoadTime;

		static Time()
		{
			Engine.Reset += () => { time = 0; realtimeSinceStartup = 0; frameCount = 0; deltaTime = 0; sm_levelLoadTime = 0; };
		}

		public static float deltaTime { get; private set; }
		public static float timeSinceLevelLoad { get { return time - sm_levelLoadTime; } }

		internal static void LevelLoaded() { sm_levelLoadTime = time; }

		internal static void BeginFrame(float delta)
		{
			deltaTime = delta;
			time += delta;
			// This advances only by each frame's delta, so it stops when the frame loop stops; in
			// Unity realtimeSinceStartup follows the real clock.
			realtimeSinceStartup += delta;
			frameCount++;
		}
	}

	public static class Input
	{
		internal static Vector3 MousePosition;
		internal static readonly HashSet<string> Held = new HashSet<string>();
		private static readonly HashSet<string> sm_heldLastFrame = new HashSet<string>();
		private static readonly HashSet<string> sm_down = new HashSet<string>();
		private static readonly HashSet<string> sm_up = new HashSet<string>();

		static Input()
		{
			Engine.Reset += () => { MousePosition = Vector3.zero; Held.Clear(); sm_heldLastFrame.Clear(); sm_down.Clear(); sm_up.Clear(); };
		}

		internal static string MouseName(int button) { return "mouse " + button; }

		public static Vector3 mousePosition { get { return MousePosition; } }
		public static bool anyKeyDown { get { return sm_down.Count > 0; } }
		public static bool GetMouseButton(int button) { return Held.Contains(MouseName(button)); }
		public static bool GetMouseButtonDown(int button) { return sm_down.Contains(MouseName(button)); }
		public static bool GetMouseButtonUp(int button) { return sm_up.Contains(MouseName(button)); }
		public static bool GetButtonDown(string buttonName) { return sm_down.Contains(buttonName); }

		internal static void BeginFrame()
		{
			sm_down.Clear();
			sm_up.Clear();
			foreach (string name in Held) if (!sm_heldLastFrame.Contains(name)) sm_down.Add(name);
			foreach (string name in sm_heldLastFrame) if (!Held.Contains(name)) sm_up.Add(name);
		}

		internal static void EndFrame()
		{
			sm_heldLastFrame.Clear();
			sm_heldLastFrame.UnionWith(Held);
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T instance = (T)Activator.CreateInstance(typeof(T), true);
			instance.name = string.Empty;
			instance.Loaded();
			return instance;
		}

		/// <summary>As when Unity loads an asset: Awake and OnEnable after its fields are set.</summary>
		internal void Loaded()
		{
			Engine.SendToAsset(this, "Awake");
			Engine.SendToAsset(this, "OnEnable");
		}
	}
}
