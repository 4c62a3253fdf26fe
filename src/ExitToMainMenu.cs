/*
 * Unpauses the overlay, then additively loads the Loading scene, passing it loading data built
 * around the Splash scene name.
 */
using UnityEngine;
using SoldeNix;

public class ExitToMainMenu : MonoBehaviour
{
	public void Exit()
	{
		ManagerLocator.Overlay.Unpause();
        ManagerLocator.SceneManager.LoadSceneAdditiveAsync(Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading), LoadingViewController.CreateLoadingData(Scenes.GetSceneNameFromEnum(Scenes.Scene.Splash), string.Empty, Color.white, Color.white, null));
    }
}
