/*
 * Play holds the input helpers and the room set-up that other test classes use as well. MenuTests
 * presses the main menu's buttons and checks the resulting state, scenes, analytics events and
 * opened links. For the options panel it changes dropdowns, sliders and toggles and checks both
 * the engine settings they set and SaveDataManager's Options. The Save and Leave test also reads
 * the file on disk and the manager's private last-loaded copy.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using SoldeNix;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Input and set-ups that the menu, flow and room tests share.</summary>
public static class Play
{
	/// <summary>Presses and releases a button or key over two frames.</summary>
	public static void Tap(string button)
	{
		// Press and release happen in separate frames, so code that reads button down and button
		// up sees each one once.
		Host.SetButton(button, true);
		Host.Step();
		Host.SetButton(button, false);
		Host.Step();
	}

	public static void Click(Toggle toggle)
	{
		// Sends a pointer click straight to the toggle, with no position and no raycast.
		toggle.OnPointerClick(new PointerEventData(EventSystem.current));
	}

	/// <summary>A new game into a probe prep room, run until the loading screen is gone.</summary>
	public static void EnterRoom()
	{
		TestGame.Boot();
		LoadProbe.Stand("PrepRoom");
		Program.Press(Menus.NewGame);
		// The wait ends only when PrepRoom is the sole loaded scene, which means Loading has been
		// unloaded.
		Assert.True(Host.RunUntil(() => TestGame.LoadedScenes().SequenceEqual(new[] { "PrepRoom" })));
	}

	public static Button PauseButton(string name)
	{
		// Inactive buttons are searched too. Single throws unless exactly one button has the name.
		return ManagerLocator.Overlay.PauseMenu.GetComponentsInChildren<Button>(true).Single(button => button.name == name);
	}
}

/// <summary>J3-J10: the main menu's buttons and links, and the options panel.</summary>
public class MenuTests
{
	/// <summary>Boots with saved options that differ from the defaults everywhere, and opens the panel.</summary>
	private static void BootWithOptionsOpen()
	{
		// Every value differs from the defaults: version 1, 1280 by 800 windowed, AA 4, shadows 1,
		// font size 2 and highlight 1.
		TestGame.Boot(before: () => File.WriteAllText(TestGame.DataFile("options"), "{\"Version\":1,\"ScreenWidth\":1280,\"ScreenHeight\":800,\"Fullscreen\":0,"
			+ "\"MusicLevel\":0.25,\"SFXLevel\":0.5,\"AALevel\":4,\"Shadows\":1,\"FontSize\":2,\"HighlightColourIndex\":1}"));
		// The resolution list is set after the boot. The dropdown built from it shows only 1920 x
		// 1080 and 1280 x 800.
		Screen.resolutions = new[] { new Resolution(1920, 1080, 60), new Resolution(1280, 1024, 60), new Resolution(1280, 800, 60), new Resolution(1920, 1080, 50) };
		Program.Press(Menus.Options);
		Assert.True(Menus.OptionsPanel.activeInHierarchy);
	}

	private static Dropdown Dropdown<T>() where T : Component
	{
		// The script of type T marks the control, and the Dropdown sits on the same object.
		return Menus.OptionsPanel.GetComponentInChildren<T>().GetComponent<Dropdown>();
	}

	private static Slider Slider<T>() where T : Component
	{
		return Menus.OptionsPanel.GetComponentInChildren<T>().GetComponent<Slider>();
	}

	private static Toggle[] Toggles<T>() where T : Component
	{
		return Menus.OptionsPanel.GetComponentsInChildren<T>().Select(script => script.GetComponent<Toggle>()).ToArray();
	}

	private static bool[] States(Toggle[] toggles)
	{
		return toggles.Select(toggle => toggle.isOn).ToArray();
	}

	private static OptionsSaveData ReadOptions()
	{
		try
		{
			// Any failure, such as a missing or partly written file, returns null, so a polling
			// caller simply tries again.
			return JsonUtility.FromJson<OptionsSaveData>(File.ReadAllText(TestGame.DataFile("options")));
		}
		catch (System.Exception)
		{
			return null;
		}
	}

	/// <summary>The options the manager last saved or loaded (what Leave goes back to).</summary>
	private static OptionsSaveData LastSaved()
	{
		return (OptionsSaveData)typeof(SaveDataManager).GetField("m_lastLoadedOptions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ManagerLocator.Save);
	}

	[Fact]
	public void NewGameStartsDayOneInThePrepRoomThroughLoading()
	{
		TestGame.BootWithSave(4, 2);
		LoadProbe.Stand("PrepRoom");
		// Both the save and the state are at 4-2 with suicide chosen, so New Game must reset
		// everything to 1-1 without suicide and overwrite the save's day and part.
		GameState.SetDayAndPart(4, 2, true);
		GameState.SetSuicide(true);
		Program.Press(Menus.NewGame);

		Assert.Equal("1-1", GameState.GetStateIdentifier());
		Assert.False(GameState.SuicideSelected);
		Assert.Equal(1, ManagerLocator.Save.GameData.Day);
		Assert.Equal(1, ManagerLocator.Save.GameData.Part);
		// New Game sends a Settings event describing the current default options.
		Dictionary<string, object> settings = Analytics.Events.Last(e => e.Key == "Settings").Value;
		Assert.Equal("Fullscreen", settings["Fullscreen"]);
		Assert.Equal(new Vector2(1920, 1080).ToString("f0"), settings["Resolution"]);
		Assert.Equal("MediumSoft", settings["ShadowQuality"]);
		Assert.Equal("AALevel_2", settings["AAQuality"]);
		Assert.Equal("Small", settings["FontSize"]);
		Assert.Equal(ManagerLocator.Save.HighlightColours[0].ToString(), settings["HighlightColour"]);

		Assert.True(Host.RunUntil(() => LoadProbe.Data != null));
		Assert.Equal(new[] { "Loading", "PrepRoom" }, TestGame.LoadedScenes());
		// The data handed to the room carries a 4 second fake wait, and the loading text shows day
		// 1's date.
		Assert.Equal(4f, Assert.IsType<RoomController.RoomControllerData>(LoadProbe.Data).LoadingFakeWaitTime);
		Assert.Equal("Monday, March 2", ManagerLocator.Overlay.FadeContainer.GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void ContinueIsGreyWithoutASaveAndResumesTheSavedDayInItsRoom()
	{
		TestGame.Boot();
		// Without a save, Continue is not interactable, its text uses DisabledColour, and pressing
		// it leaves Splash loaded.
		Assert.False(Menus.Continue.interactable);
		Assert.Equal(Menus.Continue.GetComponent<ContinueGameButton>().DisabledColour, Menus.Continue.GetComponentInChildren<Text>().color);
		Program.Press(Menus.Continue);
		Host.Step();
		Assert.Equal(new[] { "Splash" }, TestGame.LoadedScenes());

		// A day 3 save continues in PrepRoom and a day 9 save in NewOffice, each with its own date
		// in the loading text.
		foreach ((int day, string room, string date) in new[] { (3, "PrepRoom", "Wednesday, March 4"), (9, "NewOffice", "Monday, September 14") })
		{
			TestGame.BootWithSave(day, 2);
			LoadProbe.Stand(room);
			Assert.True(Menus.Continue.interactable);
			Program.Press(Menus.Continue);
			Assert.Equal(day + "-2", GameState.GetStateIdentifier());
			Assert.True(Host.RunUntil(() => LoadProbe.Data != null));
			Assert.Equal(new[] { "Loading", room }, TestGame.LoadedScenes());
			Assert.Equal(date, ManagerLocator.Overlay.FadeContainer.GetComponentInChildren<Text>().text);
		}

		TestGame.BootWithSave(5, 6, suicide: true);
		Program.Press(Menus.Continue);
		Assert.True(GameState.SuicideSelected);
	}

	[Fact]
	public void BothQuitButtonsEndTheApplication()
	{
		TestGame.Boot();
		Program.Press(Menus.Quit);
		// Quit on the main menu sets QuitCalled. Booting into a room clears it, and ExitToDesktop
		// in the pause menu sets it again.
		Assert.True(Application.QuitCalled);

		Play.EnterRoom();
		Assert.False(Application.QuitCalled);
		Play.Tap("Cancel");
		Program.Press(Play.PauseButton("ExitToDesktop"));
		Assert.True(Application.QuitCalled);
	}

	[Fact]
	public void LinksOpenTheirPages()
	{
		// On the iPhone platform the links open four social pages, an album page and the review
		// link, in child order, six in all.
		TestGame.Boot(before: () => Application.platform = RuntimePlatform.IPhonePlayer);
		foreach (Button button in Menus.Links.GetComponentsInChildren<Button>())
		{
			Program.Press(button);
		}

		string[] social = new[] { "FACEBOOK_URL", "TWITTER_URL", "INSTAGRAM_URL", "TWITCH_URL" }
			.Select(name => (string)typeof(SocialLinks).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetRawConstantValue()).ToArray();
		Assert.Equal(social, Application.OpenedURLs.Take(4));
		Assert.Equal(4, social.Distinct().Count());
		Assert.StartsWith("https://itunes.apple.com/album/", Application.OpenedURLs[4]);
		Assert.Equal(MobileStore.IOS_REVIEW_LINK, Application.OpenedURLs[5]);
		Assert.Equal(6, Application.OpenedURLs.Count);
	}

	[Fact]
	public void GraphicsDropdownsShowTheSavedValuesAndSetThem()
	{
		BootWithOptionsOpen();
		Dropdown resolution = Dropdown<ResolutionDropdown>(), fullscreen = Dropdown<FullscreenDropdown>();
		Dropdown antiAliasing = Dropdown<AntiAliasingDropdown>(), shadows = Dropdown<ShadowQualityDropdown>();
		Assert.Equal(new[] { "1920 x 1080", "1280 x 800" }, resolution.options.Select(option => option.text));
		Assert.Equal("1280 x 800", resolution.captionText.text);
		Assert.Equal("Windowed", fullscreen.captionText.text);
		Assert.Equal("MSAA 4x", antiAliasing.captionText.text);
		Assert.Equal("Low, Hard", shadows.captionText.text);

		// Setting a dropdown's value applies it at once. Index 0 is 1920 x 1080, fullscreen 1 is
		// Fullscreen, AA 3 is 8x, and shadows 4 is High, which means all shadows at high
		// resolution.
		resolution.value = 0;
		fullscreen.value = 1;
		antiAliasing.value = 3;
		shadows.value = 4;
		OptionsSaveData options = ManagerLocator.Save.Options;
		Assert.Equal((1920, 1080), (Screen.width, Screen.height));
		Assert.Equal((1920, 1080), (options.ScreenWidth, options.ScreenHeight));
		Assert.True(Screen.fullScreen);
		Assert.Equal(GameOptions.FullscreenSettings.Fullscreen, options.Fullscreen);
		Assert.Equal(8, QualitySettings.antiAliasing);
		Assert.Equal(8, options.AALevel);
		Assert.Equal(ShadowQuality.All, QualitySettings.shadows);
		Assert.Equal(ShadowResolution.High, QualitySettings.shadowResolution);
		Assert.Equal(GameOptions.ShadowLevel.High, options.Shadows);
	}

	[Fact]
	public void AudioSlidersShowTheSavedLevelsAndSetTheBuses()
	{
		BootWithOptionsOpen();
		Slider music = Slider<MusicSlider>(), sound = Slider<SoundSlider>();
		Assert.Equal(0.25f, music.value);
		Assert.Equal(0.5f, sound.value);

		// Slider changes reach the buses and Options at once, without saving.
		music.value = 0.75f;
		sound.value = 0.1f;
		Assert.Equal(0.75f, FMODUnity.RuntimeManager.Buses["bus:/UserMusic"].Volume);
		Assert.Equal(0.75f, ManagerLocator.Save.Options.MusicLevel);
		Assert.Equal(0.1f, FMODUnity.RuntimeManager.Buses["bus:/UserSFX"].Volume);
		Assert.Equal(0.1f, ManagerLocator.Save.Options.SFXLevel);
	}

	[Fact]
	public void AccessibilityTogglesShowTheSavedChoiceAndSetIt()
	{
		BootWithOptionsOpen();
		Toggle[] sizes = Toggles<EmailFontSizeToggle>(), colours = Toggles<HighlightColourToggle>();
		Assert.Equal(new[] { false, false, true }, States(sizes));
		Assert.Equal(new[] { false, true, false }, States(colours));
		// Font size index 2 gives 1.5x, while indices 0 and 1 give 1x and 1.2x. Highlight index 2
		// gives the colour (1, 0.3, 0.8).
		Assert.Equal(1.5f, GameOptions.GetFontSizeMultiplier());

		Play.Click(sizes[0]);
		Assert.Equal(new[] { true, false, false }, States(sizes));
		Assert.Equal(GameOptions.FontSize.Small, ManagerLocator.Save.Options.FontSize);
		Assert.Equal(1f, GameOptions.GetFontSizeMultiplier());
		Play.Click(sizes[1]);
		Assert.Equal(1.2f, GameOptions.GetFontSizeMultiplier());

		Play.Click(colours[2]);
		Assert.Equal(new[] { false, false, true }, States(colours));
		Assert.Equal(2, ManagerLocator.Save.Options.HighlightColourIndex);
		Assert.Equal(new Color(1f, 0.3f, 0.8f, 1f), GameOptions.GetHighlightColour());
	}

	[Fact]
	public void SaveWritesTheOptionsAndLeaveRestoresTheSavedOnes()
	{
		TestGame.Boot();
		Program.Press(Menus.Options);
		Dropdown<AntiAliasingDropdown>().value = 3;
		Play.Click(Toggles<EmailFontSizeToggle>()[2]);
		// Save closes the panel, but the file is not checked in the same frame. The loop polls
		// until both the file and the manager's last-loaded copy show AA 8.
		Program.Press(Menus.OptionsPanel.GetComponentInChildren<SaveOptionsButton>().GetComponent<Button>());
		Assert.False(Menus.OptionsPanel.activeSelf);
		OptionsSaveData written = null;
		Assert.True(Host.RunUntil(() =>
		{
			Thread.Sleep(1);
			written = ReadOptions();
			return written != null && written.AALevel == 8 && LastSaved().AALevel == 8;
		}));
		Assert.Equal(GameOptions.FontSize.Large, written.FontSize);

		Program.Press(Menus.Options);
		Slider<MusicSlider>().value = 0.2f;
		Play.Click(Toggles<HighlightColourToggle>()[2]);
		// Leave closes the panel and goes back to the last saved options. Music returns to 1 and
		// highlight to 0, while AA stays 8 because it was saved.
		Program.Press(Menus.OptionsPanel.GetComponentInChildren<LeaveOptionsButton>().GetComponent<Button>());
		Assert.False(Menus.OptionsPanel.activeSelf);
		Assert.Equal(1f, ManagerLocator.Save.Options.MusicLevel);
		Assert.Equal(1f, FMODUnity.RuntimeManager.Buses["bus:/UserMusic"].Volume);
		Assert.Equal(0, ManagerLocator.Save.Options.HighlightColourIndex);
		Assert.Equal(8, QualitySettings.antiAliasing);

		Program.Press(Menus.Options);
		Assert.Equal(new[] { true, false, false }, States(Toggles<HighlightColourToggle>()));
		Slider<SoundSlider>().value = 0.3f;
		// Cancel on the open panel acts like Leave, so the sound level goes back to 1.
		Play.Tap("Cancel");
		Assert.False(Menus.OptionsPanel.activeSelf);
		Assert.Equal(1f, ManagerLocator.Save.Options.SFXLevel);
		Assert.Equal(1f, FMODUnity.RuntimeManager.Buses["bus:/UserSFX"].Volume);
	}
}
