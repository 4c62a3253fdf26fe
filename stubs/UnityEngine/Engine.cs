// Stand-in for Unity's player loop: lifecycle messages, the frame order, scenes and their objects,
// Destroy at the end of the frame. Driven by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>A scene as the engine keeps it; Scene is a handle onto one of these.</summary>
	internal class SceneRecord
	{
		private static int sm_nextHandle = 1;
		public readonly int HandleId = sm_nextHandle++;
		public string Name;
		public readonly List<GameObject> Roots = new List<GameObject>();
		public bool IsLoaded;
		public bool IsBuilding;
		public Scene Handle { get { return new Scene(this); } }
	}

	internal static class Engine
	{
		internal static event Action PhysicsStep;
		internal static event Action EngineUpdate;
		internal static event Action Reset;

		internal static readonly List<SceneRecord> Scenes = new List<SceneRecord>();
		internal static SceneRecord DontDestroyScene;
		internal static SceneRecord ActiveScene;
		internal static SceneRecord BuildingScene;
		internal static int AssetDepth;
		private static readonly List<Object> sm_pendingDestroys = new List<Object>();
		private static readonly Dictionary<string, MethodInfo> sm_methods = new Dictionary<string, MethodInfo>();

		internal static void RaiseReset()
		{
			foreach (SceneRecord scene in LiveScenes().ToArray())
			{
				foreach (GameObject root in scene.Roots.ToArray()) DestroyGameObject(root);
			}
			Scenes.Clear();
			DontDestroyScene = null;
			ActiveScene = null;
			BuildingScene = null;
			AssetDepth = 0;
			sm_pendingDestroys.Clear();
			Reset?.Invoke();
		}

		internal static SceneRecord SceneForNewObject()
		{
			if (AssetDepth > 0) return null;
			if (BuildingScene != null) return BuildingScene;
			if (ActiveScene == null)
			{
				ActiveScene = new SceneRecord { Name = "Untitled", IsLoaded = true };
				Scenes.Add(ActiveScene);
			}
			return ActiveScene;
		}

		/// <summary>An object gets messages once it lives in a loaded scene that is not being built.</summary>
		internal static bool IsLive(GameObject go)
		{
			return go.m_scene != null && !go.m_scene.IsBuilding && !go.m_destroyed;
		}

		internal static IEnumerable<SceneRecord> LiveScenes()
		{
			foreach (SceneRecord scene in Scenes.ToArray())
			{
				if (!scene.IsBuilding) yield return scene;
			}
			if (DontDestroyScene != null) yield return DontDestroyScene;
		}

		internal static IEnumerable<GameObject> LiveGameObjects()
		{
			foreach (SceneRecord scene in LiveScenes())
			{
				foreach (GameObject root in scene.Roots.ToArray())
				{
					foreach (GameObject go in Hierarchy(root)) yield return go;
				}
			}
		}

		internal static IEnumerable<GameObject> Hierarchy(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.m_children.ToArray())
			{
				foreach (GameObject go in Hierarchy(child.gameObject)) yield return go;
			}
		}

		internal static IEnumerable<T> ActiveComponents<T>() where T : class
		{
			foreach (GameObject go in LiveGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component component in go.m_components.ToArray())
				{
					if (component is T found && !component.m_destroyed) yield return found;
				}
			}
		}

		// ---- messages -------------------------------------------------------------------------

		private static MethodInfo FindMethod(Type type, string method)
		{
			string key = type.FullName + ":" + method;
			if (sm_methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1 && !m.IsGenericMethod);
				if (found != null) break;
			}
			sm_methods[key] = found;
			return found;
		}

		/// <summary>Calls a message on one component; an exception is logged, as Unity does.</summary>
		internal static void Send(Component component, string method, object arg = null)
		{
			MethodInfo info = FindMethod(component.GetType(), method);
			if (info == null || component.m_destroyed) return;
			try
			{
				object result = info.Invoke(component, info.GetParameters().Length == 1 ? new[] { arg } : null);
				// Any message that returns an IEnumerator starts a coroutine here, Update
				// included. Unity accepts this for Start and some other messages, but reports an
				// error when Update is written as a coroutine.
				if (result is IEnumerator routine && component is MonoBehaviour behaviour && behaviour.gameObject.activeInHierarchy)
				{
					Coroutines.Start(behaviour, routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void SendToAsset(Object asset, string method)
		{
			MethodInfo info = FindMethod(asset.GetType(), method);
			try
			{
				info?.Invoke(asset, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void SendMessage(GameObject go, string method, object arg)
		{
			foreach (Component component in go.m_components.ToArray())
			{
				Send(component, method, arg);
			}
		}

		// ---- lifecycle --------------------------------------------------------------------------

		private static void Wake(Component component)
		{
			if (component.m_destroyed) return;
			if (!component.m_awoken)
			{
				component.m_awoken = true;
				Send(component, "Awake");
			}
			if ((!(component is Behaviour behaviour) || behaviour.enabled) && !component.m_enabledCalled && !component.m_destroyed
				&& component.gameObject.activeInHierarchy)
			{
				component.m_enabledCalled = true;
				Send(component, "OnEnable");
			}
		}

		private static void Sleep(Component component)
		{
			if (component.m_enabledCalled)
			{
				component.m_enabledCalled = false;
				Send(component, "OnDisable");
			}
		}

		internal static void ComponentAdded(Component component)
		{
			if (IsLive(component.gameObject) && component.gameObject.activeInHierarchy) Wake(component);
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			if (!IsLive(behaviour.gameObject) || !behaviour.gameObject.activeInHierarchy) return;
			if (behaviour.enabled) Wake(behaviour);
			else Sleep(behaviour);
		}

		internal static void HierarchyActivationChanged(GameObject go, bool nowActive)
		{
			if (!IsLive(go)) return;
			ActivateHierarchy(go, nowActive, true);
		}

		/// <summary>An inactive child keeps its state; the object whose SetActive changed is always passed.</summary>
		private static void ActivateHierarchy(GameObject go, bool nowActive, bool changed = false)
		{
			if (!go.activeSelf && !changed) return;
			if (!nowActive)
			{
				foreach (Component component in go.m_components.ToArray())
				{
					if (component is MonoBehaviour behaviour) Coroutines.StopAll(behaviour);
				}
			}
			foreach (Component component in go.m_components.ToArray())
			{
				if (nowActive) Wake(component);
				else Sleep(component);
			}
			foreach (Transform child in go.transform.m_children.ToArray())
			{
				ActivateHierarchy(child.gameObject, nowActive);
			}
		}

		/// <summary>Runs Awake and OnEnable for a scene whose contents have just been made.</summary>
		internal static void FinishBuilding(SceneRecord scene)
		{
			scene.IsBuilding = false;
			foreach (GameObject root in scene.Roots.ToArray())
			{
				if (root.activeInHierarchy && root.m_scene == scene) ActivateHierarchy(root, true);
			}
		}

		internal static void MoveToScene(GameObject go, SceneRecord scene)
		{
			foreach (GameObject member in Hierarchy(go))
			{
				member.m_scene = scene;
			}
		}

		internal static void MoveToDontDestroyOnLoad(GameObject root)
		{
			if (root.m_scene == null) return;
			if (DontDestroyScene == null) DontDestroyScene = new SceneRecord { Name = "DontDestroyOnLoad", IsLoaded = true };
			if (root.m_scene == DontDestroyScene) return;
			root.m_scene.Roots.Remove(root);
			DontDestroyScene.Roots.Add(root);
			MoveToScene(root, DontDestroyScene);
		}

		// ---- destruction ------------------------------------------------------------------------

		internal static void ScheduleDestroy(Object obj)
		{
			sm_pendingDestroys.Add(obj);
		}

		internal static void DestroyGameObject(GameObject go)
		{
			if (go.m_destroyed) return;
			bool live = IsLive(go);
			if (live && go.activeInHierarchy) ActivateHierarchy(go, false);
			foreach (GameObject member in Hierarchy(go).Reverse().ToArray())
			{
				foreach (Component component in member.m_components.ToArray())
				{
					if (component is MonoBehaviour behaviour) Coroutines.StopAll(behaviour);
					if (live && component.m_awoken) Send(component, "OnDestroy");
					component.m_destroyed = true;
				}
				member.m_destroyed = true;
			}
			Transform parent = go.transform.m_parent;
			if (parent != null) parent.m_children.Remove(go.transform);
			else if (go.m_scene != null) go.m_scene.Roots.Remove(go);
		}

		internal static void DestroyComponent(Component component)
		{
			if (component.m_destroyed) return;
			// Destroying a Transform here destroys its whole GameObject, unlike Unity, which
			// refuses to destroy a Transform, logs an error and leaves the object as it is.
			if (component is Transform)
			{
				DestroyGameObject(component.gameObject);
				return;
			}
			if (component is MonoBehaviour behaviour) Coroutines.StopAll(behaviour);
			if (IsLive(component.gameObject))
			{
				Sleep(component);
				if (component.m_awoken) Send(component, "OnDestroy");
			}
			component.m_destroyed = true;
			component.gameObject.m_components.Remove(component);
		}

		/// <summary>Destroys what was passed to Destroy before this point of the frame; what OnDestroy destroys waits a frame.</summary>
		private static void ProcessDestroys()
		{
			Object[] pending = sm_pendingDestroys.ToArray();
			sm_pendingDestroys.Clear();
			foreach (Object obj in pending)
			{
				if (obj) obj.DestroyNow();
			}
		}

		internal static void UnloadScene(SceneRecord scene)
		{
			if (!Scenes.Contains(scene)) return;
			foreach (GameObject root in scene.Roots.ToArray())
			{
				DestroyGameObject(root);
			}
			scene.IsLoaded = false;
			Scenes.Remove(scene);
			if (ActiveScene == scene) ActiveScene = Scenes.FirstOrDefault();
		}

		// ---- the frame --------------------------------------------------------------------------

		private static void ForEachLive(string message, Func<Component, bool> filter)
		{
			foreach (GameObject go in LiveGameObjects().ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component component in go.m_components.ToArray())
				{
					if (component.m_destroyed || !component.m_awoken) continue;
					if (component is Behaviour behaviour && !behaviour.enabled) continue;
					if (!go.activeInHierarchy) break;
					if (filter(component)) Send(component, message);
				}
			}
		}

		private static void RunStarts()
		{
			ForEachLive("Start", component =>
			{
				if (component.m_started) return false;
				component.m_started = true;
				return true;
			});
		}

		internal static void Step(float deltaTime)
		{
			Time.BeginFrame(deltaTime);
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate, the physics step and the FixedUpdate coroutine phase run exactly once
			// per Step, whatever deltaTime is. Unity runs them zero or more times a frame, once
			// for each fixed timestep that has passed.
			ForEachLive("FixedUpdate", component => component.m_started);
			PhysicsStep?.Invoke();
			Coroutines.Resume(Coroutines.Phase.FixedUpdate);
			RunStarts();
			ForEachLive("Update", component => component.m_started);
			Coroutines.Resume(Coroutines.Phase.Update);
			EngineUpdate?.Invoke();
			ForEachLive("LateUpdate", component => component.m_started);
			SceneManager.ProcessOperations();
			Coroutines.Resume(Coroutines.Phase.EndOfFrame);
			ProcessDestroys();
			Input.EndFrame();
		}
	}
}
