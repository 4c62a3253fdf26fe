/*
 * Resumes from the save: Start disables the child button and tints its label with DisabledColour
 * when no save exists. StartGame copies the saved day, part and suicide flag into GameState, then
 * additively loads the loading scene for that day's room, with its date string and a 4-second fake
 * wait.
 */
using SoldeNix;
using UnityEngine;
using UnityEngine.UI;

public class ContinueGameButton : MonoBehaviour
{
    public Color DisabledColour;

    private void Start()
    {
        if(ManagerLocator.Save.HasSave == false)
        {
            GetComponentInChildren<Button>().interactable = false;
            GetComponentInChildren<Text>().color = DisabledColour;
        }
    }

    public void StartGame()
    {
        GameState.SetDayAndPart(ManagerLocator.Save.GameData.Day, ManagerLocator.Save.GameData.Part, true);
        GameState.SetSuicide(ManagerLocator.Save.GameData.SuicideOk);
        ManagerLocator.SceneManager.LoadSceneAdditiveAsync(Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading), LoadingViewController.CreateLoadingData(GameState.GetRoomSceneForCurrentDay(), ManagerLocator.Date.GetDateStringForCurrentDay(), Color.black, Color.white, new RoomController.RoomControllerData { LoadingFakeWaitTime = 4f }));
    }
}
