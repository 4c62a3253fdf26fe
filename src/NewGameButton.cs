/*
 * Starts over by resetting GameState progress, clearing save data and notifying analytics, then
 * additively loads the loading scene aimed at the prep room.
 */
using SoldeNix;
using UnityEngine;

public class NewGameButton : MonoBehaviour
{
    public void StartNewGame()
    {
        GameState.ResetProgress();
        ManagerLocator.Save.ClearSaveData();
        ManagerLocator.Analytics.StartNewGame();
        ManagerLocator.SceneManager.LoadSceneAdditiveAsync(Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading), LoadingViewController.CreateLoadingData(Scenes.GetSceneNameFromEnum(Scenes.Scene.Preproom), ManagerLocator.Date.GetDateStringForCurrentDay(), Color.black, Color.white, new RoomController.RoomControllerData { LoadingFakeWaitTime = 4f }));
    }
}
