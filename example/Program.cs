using SoldeNix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does what the Unity player does for the game. It registers the scenes' builders,
/// loads InitializationScene, runs frames and feeds input.
/// </summary>
public static class Program
{
	public static void RegisterScenes()
	{
		SharedScenes.LoadBank();
		Boot.Register();
		Menus.Register();
		FlowScenes.Register();
		Rooms.Register();
		DesktopScenes.Register();
		Stations.Register();
	}

	/// <summary>Clicks a button as the event system does on a release over it.</summary>
	public static void Press(Button button)
	{
		button.OnPointerClick(new PointerEventData(EventSystem.current));
	}

	public static bool MainMenuIsUp()
	{
		return SplashViewController.HasInstance && SplashViewController.Instance.Initialized;
	}

	public static int Main(string[] args)
	{
		if (args.Length > 0)
		{
			Application.persistentDataPath = System.IO.Path.GetFullPath(args[0]);
		}
		RegisterScenes();
		Host.Start(Scenes.GetSceneNameFromEnum(Scenes.Scene.Initialization));
		if (!Host.RunUntil(MainMenuIsUp))
		{
			Debug.LogError("The main menu did not come up.");
			return 1;
		}
		Debug.Log("Main menu is up; save data " + (ManagerLocator.Save.HasSave ? "found" : "not found") + " in " + Application.persistentDataPath);

		Press(Menus.NewGame);
		if (!Host.RunUntil(() => RoomController.HasInstance && RoomController.Instance.Initialized && GameState.Day == 1
			&& ManagerLocator.Overlay.SaveAnimator.IsTriggerSet(ManagerLocator.Overlay.SaveAnimatorEndTrigger)
			&& RoomController.Instance.Cursor.CanControlCharacter && !ManagerLocator.Overlay.IsOnLoadingScene()))
		{
			Debug.LogError("Day 1's prep room did not come up.");
			return 1;
		}
		Debug.Log("Day 1's prep room is in, saved and under the player's control.");

		Host.SetButton("Cancel", true);
		Host.Step();
		Host.SetButton("Cancel", false);
		Host.Step();
		Press(ManagerLocator.Overlay.PauseMenu.GetComponentInChildren<ExitToDesktop>().GetComponent<Button>());
		Debug.Log(Application.QuitCalled ? "Application.Quit called." : "Quit did not reach the application.");
		return Application.QuitCalled ? 0 : 1;
	}
}
