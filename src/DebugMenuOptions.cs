/*
 * Debug button handler that additively loads the loading scene and hands it data naming the
 * desktop scene with suffix "_1" and the EmailsTest list, using white colours and no load
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMenuOptions : MonoBehaviour
{
    public EmailList EmailsTest;

    public void GoToDesktopTest()
    {
        SoldeNix.ManagerLocator.SceneManager.LoadSceneAdditiveAsync(Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading),
            LoadingViewController.CreateLoadingData(Scenes.GetSceneNameFromEnum(Scenes.Scene.Desktop) + "_1", string.Empty, Color.white, Color.white, EmailsTest), null);
    }
}
