/*
 * Loads scenes by name through Unity's async loading and tracks each request until the new scene's
 * view controllers are initialised. Names are resolved through a dictionary built from SceneList;
 * unknown names get a new SceneData so loading still proceeds. Each request is held in
 * m_loadingScenes to reject duplicates. DoSceneLoad then reports progress, waits for activation,
 * records the scene in a size-limited list with the oldest unloaded first, initialises every
 * ISceneViewController one by one, and finally calls the request's callback and SceneLoadedEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;

namespace SoldeNix
{
	public class SceneManager : MonoBehaviour, IManager
	{
		public delegate void OnSceneLoaded(SceneData scenedata);
		public event OnSceneLoaded SceneLoadedEvent;

		/// <summary>
		/// One pending load: the scene, an object passed to each view controller's Initialize, and
		/// the caller's completion callback.
		/// </summary>
		struct SceneLoadData
		{
			public SceneData SceneData { get; set; }
			public object InitializationData { get; set; }
			public Action<SceneData> OnComplete{ get; set; }
		}

		/// <summary>
		/// Unity's async progress stops at 0.9 while activation is held back, so this value marks
		/// loaded but not yet activated.
		/// </summary>
		private const float LOAD_COMPLETE_PERCENTAGE = 0.9f;

		public const int DEFAULT_CACHED_SCENES = 6;
		public int SceneCacheCount { get; set; }

		/// <summary>
		/// Loaded scenes in age order with the oldest at index 0, capped at SceneCacheCount by
		/// evicting from the front.
		/// </summary>
		private List<SceneData> m_cachedScenes;
		private Dictionary<string, SceneData> m_sceneDictionary = new Dictionary<string, SceneData>();
		private List<SceneLoadData> m_loadingScenes = new List<SceneLoadData>();

		public List<SceneData> SceneList = new List<SceneData>();

		public bool IsInitialized { get; private set; }

		public virtual void Initialize(Action onComplete)
		{
			for(int i = 0; i < SceneList.Count; i++)
			{
				m_sceneDictionary.Add(SceneList[i].SceneName, SceneList[i]);
			}

			SceneCacheCount = DEFAULT_CACHED_SCENES;
			m_cachedScenes = new List<SceneData>(SceneCacheCount);
			IsInitialized = true;

			// The first scene loads when ManagersInitializedEvent fires:
			// ManagerLocator.SceneToLoad if it is set, otherwise the first SceneList entry, which
			// must exist.
			ManagerLocator.ManagersInitializedEvent += () =>
			{
				if(string.IsNullOrEmpty(ManagerLocator.SceneToLoad))
				{
					LoadSceneAsync(SceneList[0].SceneName, null, null);
				}
				else
				{
					LoadSceneAsync(ManagerLocator.SceneToLoad, null, null);
				}
			};

			onComplete();
		}

		public SceneData GetSceneData(string name)
		{
			// The indexer throws for a name missing from SceneList, whereas the load methods fall
			// back instead.
			return m_sceneDictionary[name];
		}

		public bool IsSceneCached(SceneData scene)
		{
			return false;
		}

		private bool PushCachedSceneToTopOfQueue(SceneData scene)
		{
			for (int i = 0; i < m_cachedScenes.Count; i++)
			{
				if (m_cachedScenes[i].SceneAsset.path == scene.SceneAsset.path)
				{
					SceneData data = m_cachedScenes[i];

					m_cachedScenes.Remove(data);
					m_cachedScenes.Add(data);
				}
			}

			return false;
		}

		public bool LoadSceneAsync(string sceneName, object sceneData, Action<SceneData> onComplete)
		{
			SceneData scene;
			// The new SceneData is not stored in the dictionary, so each request for an unlisted
			// name builds its own instance.
			if(!m_sceneDictionary.TryGetValue(sceneName, out scene))
			{
				Debug.LogWarning("Scene " + sceneName + " has not had it's SceneData added to the SceneManager prefab");
				scene = ScriptableObject.CreateInstance<SceneData>();
				scene.SceneName = sceneName;
			}

			// Requests are compared by instance, so a repeat request for a listed scene already
			// loading returns false and starts nothing.
			if(IsSceneLoading(scene))
			{
				return false;
			}

			SceneLoadData loadData = new SceneLoadData
			{
				SceneData = scene,
				OnComplete = onComplete,
				InitializationData = sceneData,
			};

			m_loadingScenes.Add(loadData);
			StartCoroutine(DoSceneLoad(LoadSceneMode.Single, loadData));
			return true;
		}

		public bool LoadSceneAdditiveAsync(string sceneName, object sceneData)
		{
			return LoadSceneAdditiveAsync(sceneName, sceneData, null);
		}

		public bool LoadSceneAdditiveAsync(string sceneName, object sceneData, Action<SceneData> onComplete)
		{
Debug.Log(sceneName);

			SceneData scene;
			if (!m_sceneDictionary.TryGetValue(sceneName, out scene))
			{
				Debug.LogWarning("Scene " + sceneName + " has not had it's SceneData added to the SceneManager prefab");
				scene = ScriptableObject.CreateInstance<SceneData>();
				scene.SceneName = sceneName;
			}

			if (IsSceneCached(scene))
			{
Debug.Log("    Scene is chached");
				PushCachedSceneToTopOfQueue(scene);

				if (onComplete != null)
				{
					onComplete.Invoke(scene);
				}

				return true;
			}
			
			if (IsSceneLoading(scene))
			{
				return false;
			}

			SceneLoadData loadData = new SceneLoadData
			{
				SceneData = scene,
				OnComplete = onComplete,
				InitializationData = sceneData,
			};

			m_loadingScenes.Add(loadData);
			StartCoroutine(DoSceneLoad(LoadSceneMode.Additive, loadData));
			return true;
		}

		private IEnumerator DoSceneLoad(LoadSceneMode loadMode, SceneLoadData loadData)
		{
			AsyncOperation asyncOp = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(loadData.SceneData.SceneName, loadMode);
			// With AllowActivation false, the operation stops at 0.9 until the flag is set on the
			// asset.
			asyncOp.allowSceneActivation = loadData.SceneData.AllowActivation;

			while(asyncOp.progress < LOAD_COMPLETE_PERCENTAGE)
			{
				loadData.SceneData.UpdateLoadProgress(asyncOp.progress);
				yield return null;
			}

			// Polls the asset's flag every frame, so other code can release activation by setting
			// AllowActivation.
			while (!loadData.SceneData.AllowActivation)
			{
				yield return null;
			}

			asyncOp.allowSceneActivation = true;	// Probably not needed, but just in case
			while (asyncOp.progress < 1.0f)
			{
				loadData.SceneData.UpdateLoadProgress(asyncOp.progress);
				yield return null;
			}

			// After a single load the earlier scenes are gone, so the list restarts with this one,
			// appended below.
			if (loadMode == LoadSceneMode.Single)
			{
				m_cachedScenes.Clear();
			}

			loadData.SceneData.Initialize();
			loadData.SceneData.UpdateLoadProgress(1.0f);

			// When the list is full, index 0 is unloaded, its progress is reset to 0, and it is
			// removed before the new scene is appended; e.g. with the default of 6, the seventh
			// entry pushes out the oldest.
			if(m_cachedScenes.Count == SceneCacheCount)
			{
				SceneData oldest = m_cachedScenes[0];
				UnloadScene(oldest.SceneName);
				oldest.UpdateLoadProgress(0.0f);
				m_cachedScenes.Remove(oldest);
			}

			m_cachedScenes.Add(loadData.SceneData);

			m_loadingScenes.Remove(loadData);

			// Controllers are initialised in hierarchy order, and each must report Initialized
			// before the next starts, so one that never does holds back the callbacks below.
			GameObject[] rootObjects = loadData.SceneData.SceneAsset.GetRootGameObjects();
			for(int i = 0; i < rootObjects.Length; i++)
			{
				ISceneViewController[] controllers = rootObjects[i].GetComponentsInChildren<ISceneViewController>();
				for(int j = 0; j < controllers.Length; j++)
				{
					controllers[j].Initialize(loadData.InitializationData);
					while(!controllers[j].Initialized)
					{
						yield return null;
					}
				}
			}

			if(loadData.OnComplete != null)
			{
				loadData.OnComplete(loadData.SceneData);
			}

			if (SceneLoadedEvent != null)
			{
				SceneLoadedEvent(loadData.SceneData);
			}
		}

		public bool IsSceneLoading(SceneData sceneData)
		{
			for(int i = 0; i < m_loadingScenes.Count; i++)
			{
				if(m_loadingScenes[i].SceneData == sceneData)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Name match also covers the separate instances built for unlisted names.
		/// </summary>
		public bool IsSceneLoading(string sceneName)
		{
			for (int i = 0; i < m_loadingScenes.Count; i++)
			{
				if (m_loadingScenes[i].SceneData.SceneName == sceneName)
				{
					return true;
				}
			}

			return false;
		}

		public void UnloadScene(string sceneName)
		{
			SceneData scene;
			if (!m_sceneDictionary.TryGetValue(sceneName, out scene))
			{
				Debug.LogWarning("Scene " + sceneName + " has not had it's SceneData added to the SceneManager prefab");
				scene = ScriptableObject.CreateInstance<SceneData>();
				scene.SceneName = sceneName;
			}

			int sceneCount = UnityEngine.SceneManagement.SceneManager.sceneCount;
			for (int i = 0; i < sceneCount; i++)
			{
				Scene loadedScene = UnityEngine.SceneManagement.SceneManager.GetSceneAt(i);
				// Only a scene that is currently loaded under this name is unloaded; otherwise
				// nothing changes.
				if (sceneName == loadedScene.name)
				{
					Debug.Log("Unloading scene " + sceneName);
					UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(scene.SceneName);
					m_cachedScenes.RemoveAll(cached => cached.SceneName == sceneName);
					return;
				}
			}
		}

		/// <summary>
		/// Returns true only for listed names; an unlisted name still activates the loaded scene of
		/// that name but returns false.
		/// </summary>
		public bool SetSceneActive(string sceneName)
		{
			SceneData data;
			m_sceneDictionary.TryGetValue(sceneName, out data);

			if(null != data)
			{
				UnityEngine.SceneManagement.SceneManager.SetActiveScene(data.SceneAsset);
				return true;
			}

			UnityEngine.SceneManagement.SceneManager.SetActiveScene(UnityEngine.SceneManagement.SceneManager.GetSceneByName(sceneName));
			return false;
		}
	}
}
