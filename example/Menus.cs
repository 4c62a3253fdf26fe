using SoldeNix;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes the Splash (main menu) and Loading scenes' contents.
/// </summary>
public static class Menus
{
	public static Button NewGame, Continue, Quit;

	public static void Register()
	{
		Host.RegisterScene(Scenes.GetSceneNameFromEnum(Scenes.Scene.Splash), MakeSplash);
		Host.RegisterScene(Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading), () => new GameObject("LoadingViewController").AddComponent<LoadingViewController>());
	}

	/// <summary>A button on its own object with the script whose method its click calls.</summary>
	public static Button MakeButton<T>(string name, Transform parent, string method) where T : Component
	{
		Button button = Boot.UI<Button>(name, parent);
		Boot.UI<Text>("Text", button.transform).text = name;
		Host.Wire(button.onClick, button.gameObject.AddComponent<T>(), method);
		return button;
	}

	private static void MakeSplash()
	{
		Boot.MakeManagerLocator();
		new GameObject("SplashViewController").AddComponent<SplashViewController>();
		Transform menu = Host.UIObject("MainMenu").transform;
		menu.gameObject.AddComponent<Canvas>();
		NewGame = MakeButton<NewGameButton>("NewGame", menu, "StartNewGame");
		Continue = MakeButton<ContinueGameButton>("Continue", menu, "StartGame");
		Continue.GetComponent<ContinueGameButton>().DisabledColour = new Color(0.5f, 0.5f, 0.5f, 1f);
		Quit = MakeButton<QuitGameButton>("Quit", menu, "ExitGame");
	}
}
