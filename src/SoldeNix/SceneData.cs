/*
 * Asset that describes one loadable scene by name. The scene manager writes its load progress
 * during loading and fills SceneAsset through Initialize afterwards.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

namespace SoldeNix
{
	[System.Serializable]
	public class SceneData : ScriptableObject
	{
		public string SceneName;
		public Scene SceneAsset;
		public bool AllowActivation = true;
		
		public float LoadProgress { get; private set; }
		
		public void Initialize()
		{
			// GetSceneByName only finds loaded scenes, so this must run after loading completes.
			SceneAsset = UnityEngine.SceneManagement.SceneManager.GetSceneByName(SceneName);
		}

		public void UpdateLoadProgress(float progress)
		{
			LoadProgress = progress;
		}
	}
}
