using SoldeNix;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes the Splash (main menu, options panel, links) and Loading scenes' contents.
/// </summary>
public static class Menus
{
	public static Button NewGame, Continue, Quit, Options;
	public static GameObject OptionsPanel, Links;

	public static void Register()
	{
		Host.RegisterScene(Scenes.GetSceneNameFromEnum(Scenes.Scene.Splash), MakeSplash);
		Host.RegisterScene(Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading), () => new GameObject("LoadingViewController").AddComponent<LoadingViewController>());
	}

	/// <summary>A button on its own object with the script whose method its click calls.</summary>
	private static Button MakeButton<T>(string name, Transform parent, string method) where T : Component
	{
		Button button = Boot.UI<Button>(name, parent);
		Boot.Scale(Boot.UI<Text>("Text", button.transform), TextScalerSettings.TextType.MainMenu).text = name;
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
		OptionsPanel = MakeOptionsPanel(menu);
		Options = Boot.UI<Button>("Options", menu);
		Host.Wire(Options.onClick, OptionsPanel, "SetActive", true);
		Links = MakeLinks(menu);
	}

	/// <summary>
	/// The options panel, shut until the Options button opens it: graphics dropdowns, audio sliders,
	/// font size and highlight colour toggle groups, Save and Leave (both shut the panel).
	/// </summary>
	private static GameObject MakeOptionsPanel(Transform menu)
	{
		GameObject panel = Host.UIObject("OptionsPanel", menu);
		panel.SetActive(false);
		MakeDropdown<ResolutionDropdown>(panel.transform, "SetResolution");
		MakeDropdown<FullscreenDropdown>(panel.transform, "SetFullscreen");
		MakeDropdown<AntiAliasingDropdown>(panel.transform);
		MakeDropdown<ShadowQualityDropdown>(panel.transform);
		MakeSlider<MusicSlider>(panel.transform, "SetMusicLevel");
		MakeSlider<SoundSlider>(panel.transform, "SetSoundLevel");

		Transform sizes = Boot.UI<ToggleGroup>("EmailFontSize", panel.transform).transform;
		foreach (GameOptions.FontSize size in new[] { GameOptions.FontSize.Small, GameOptions.FontSize.Medium, GameOptions.FontSize.Large })
		{
			MakeToggle<EmailFontSizeToggle>(size.ToString(), sizes, "SetEmailFontSize").Size = size;
		}
		Transform colours = Boot.UI<ToggleGroup>("HighlightColour", panel.transform).transform;
		for (int index = 0; index < 3; index++)
		{
			MakeToggle<HighlightColourToggle>("Colour" + index, colours, "SetHighlightColour").ColourIndex = index;
		}

		Button save = Boot.UI<Button>("SaveOptions", panel.transform);
		save.gameObject.AddComponent<SaveOptionsButton>();
		Host.Wire(save.onClick, panel, "SetActive", false);
		Button leave = Boot.UI<Button>("LeaveOptions", panel.transform);
		leave.gameObject.AddComponent<LeaveOptionsButton>();
		Host.Wire(leave.onClick, panel, "SetActive", false);
		return panel;
	}

	/// <summary>An options script with its Dropdown (and caption) on one object; the scripts that
	/// listen by themselves get no wired method.</summary>
	private static void MakeDropdown<T>(Transform parent, string method = null) where T : Component
	{
		Dropdown dropdown = Boot.UI<Dropdown>(typeof(T).Name, parent);
		dropdown.captionText = Boot.UI<Text>("Label", dropdown.transform);
		T script = dropdown.gameObject.AddComponent<T>();
		if (method != null) Host.Wire(dropdown.onValueChanged, script, method);
	}

	private static void MakeSlider<T>(Transform parent, string method) where T : Component
	{
		Slider slider = Boot.UI<Slider>(typeof(T).Name, parent);
		Host.Wire(slider.onValueChanged, slider.gameObject.AddComponent<T>(), method);
	}

	/// <summary>A toggle of the group its parent holds, its change wired to the script's method.</summary>
	private static T MakeToggle<T>(string name, Transform group, string method) where T : Component
	{
		Toggle toggle = Boot.UI<Toggle>(name, group);
		toggle.group = group.GetComponent<ToggleGroup>();
		T script = toggle.gameObject.AddComponent<T>();
		Host.Wire(toggle.onValueChanged, script, method);
		return script;
	}

	/// <summary>The social link buttons, the soundtrack badge and the store review button (iOS and Android only).</summary>
	private static GameObject MakeLinks(Transform menu)
	{
		SocialLinks social = Boot.UI<SocialLinks>("SocialLinks", menu);
		foreach (string site in new[] { "Facebook", "Twitter", "Instagram", "Twitch" })
		{
			Host.Wire(Boot.UI<Button>(site, social.transform).onClick, social, "Open" + site);
		}
		MakeButton<AppleMusicBadge>("AppleMusicBadge", social.transform, "OpenURL");
		MakeButton<MobileStore>("MobileStore", social.transform, "RequestReview").gameObject.AddComponent<ActivateGameObjectForPlatform>().ShowOnPlatform =
			RuntimePlatformHelper.SupportedPlatforms.IOS | RuntimePlatformHelper.SupportedPlatforms.Android;
		return social.gameObject;
	}
}
