using System.Collections.Generic;
using SoldeNix;
using UnityEngine;

/// <summary>
/// Shows its object while one of the listed scenes is the last one loaded, and hides it otherwise.
/// </summary>
public class ShowForScenes : MonoBehaviour
{
    /// <summary>
    /// The scenes to show the object in. A loaded scene counts when its name contains the
    /// scene's name, so "Desktop" also covers "Desktop_1".
    /// </summary>
    public List<Scenes.Scene> ScenesToShowIn = new List<Scenes.Scene>();

    /// <summary>
    /// Listens to the scene manager's loads. Called once the scene manager is made.
    /// </summary>
    public void RegisterToSceneEvents()
    {
        ManagerLocator.SceneManager.SceneLoadedEvent += OnSceneLoaded;
    }

    private void OnSceneLoaded(SceneData sceneData)
    {
        bool show = false;
        for (int i = 0; i < ScenesToShowIn.Count; i++)
        {
            if (sceneData.SceneName.Contains(Scenes.GetSceneNameFromEnum(ScenesToShowIn[i])))
            {
                show = true;
            }
        }

        gameObject.SetActive(show);
    }
}
