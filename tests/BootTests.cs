/*
 * The tests boot the game through TestGame and Host and then check what the managers and the save
 * layer leave behind. They cover the manager objects under the locator in a fixed order, the first
 * scene loaded, the options file being written or read back, and the game save being read or
 * picked from two files. Most tests start from a fresh boot. The restart test boots a second time
 * with keepData, so the files written by its first boot are still on disk.
 */
using System.IO;
using System.Linq;
using SoldeNix;
using UnityEngine;
using Xunit;

/// <summary>J1 and J2: the managers come up, the first scene loads, and the saves are read.</summary>
public class BootTests
{
	/// <summary>
	/// Expected child names of the locator object, compared in order, so any change to the order in
	/// which managers are created fails the boot test.
	/// </summary>
	private static readonly string[] ManagerNames =
	{
		"SceneManager", "SaveDataManager", "MusicManager", "DemoManager", "OverlayManager", "DateManager",
		"AnalyticsManager", "PlatformManager", "DeviceOrientationManager"
	};

	[Fact]
	public void BootMakesTheManagersAndLoadsSplash()
	{
		bool initialized = false;
		// The handler is added in the before callback, so it is already subscribed when the event
		// fires during the boot.
		TestGame.Boot(before: () => ManagerLocator.ManagersInitializedEvent += () => initialized = true);
		Assert.True(initialized);
		Transform locator = ManagerLocator.Instance.transform;
		Assert.Equal(ManagerNames, Enumerable.Range(0, locator.childCount).Select(i => locator.GetChild(i).name).ToArray());
		Assert.True(ManagerLocator.Save.IsInitialized && ManagerLocator.Orientation.IsInitialized && ManagerLocator.Music.IsInitialized);
		Assert.Equal(new[] { "Splash" }, TestGame.LoadedScenes());
		Assert.Equal("Splash", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void StartedFromAnotherSceneTheGameGoesThroughInitialization()
	{
		TestGame.Reset();
		Host.Start("Splash");
		// Starting in Splash records Splash as the scene to load after initialization. One Step
		// swaps in InitializationScene, and once the main menu is up SceneToLoad has been cleared
		// to null.
		Assert.Equal("Splash", ManagerLocator.SceneToLoad);
		Host.Step();
		Assert.Equal(new[] { "InitializationScene" }, TestGame.LoadedScenes());
		Assert.True(Host.RunUntil(Program.MainMenuIsUp));
		Assert.Equal(new[] { "Splash" }, TestGame.LoadedScenes());
		Assert.NotNull(ManagerLocator.Save);
		Assert.Null(ManagerLocator.SceneToLoad);
	}

	[Fact]
	public void WithoutFilesDefaultsAreWritten()
	{
		TestGame.Boot();
		Assert.False(ManagerLocator.Save.HasSave);
		// With no options file the boot writes defaults: 1920 wide, MediumSoft shadows and
		// anti-aliasing level 2.
		OptionsSaveData written = JsonUtility.FromJson<OptionsSaveData>(File.ReadAllText(TestGame.DataFile("options")));
		Assert.Equal(1920, written.ScreenWidth);
		Assert.Equal(GameOptions.ShadowLevel.MediumSoft, written.Shadows);
		Assert.Equal(2, written.AALevel);
	}

	[Fact]
	public void SavedOptionsAreAppliedOnceTheManagersAreUp()
	{
		// The file is saved at version 0, and the later assert on Version 1 shows it was raised on
		// load. Each field then reaches the quality settings, the screen or one of the two audio
		// buses.
		TestGame.Boot(before: () => File.WriteAllText(TestGame.DataFile("options"),
			"{\"Version\":0,\"ScreenWidth\":1280,\"ScreenHeight\":800,\"Fullscreen\":0,\"MusicLevel\":0.25,\"SFXLevel\":0.5,\"AALevel\":8,\"Shadows\":0}"));
		Assert.Equal(1, ManagerLocator.Save.Options.Version);
		Assert.Equal(8, QualitySettings.antiAliasing);
		Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
		Assert.False(Screen.fullScreen);
		Assert.Equal(1280, Screen.width);
		Assert.Equal(0.25f, FMODUnity.RuntimeManager.Buses["bus:/UserMusic"].Volume);
		Assert.Equal(0.5f, FMODUnity.RuntimeManager.Buses["bus:/UserSFX"].Volume);
	}

	[Fact]
	public void ABrokenOptionsFileIsRegenerated()
	{
		TestGame.Boot(before: () => File.WriteAllText(TestGame.DataFile("options"), "{ not json"));
		Assert.Equal(1920, JsonUtility.FromJson<OptionsSaveData>(File.ReadAllText(TestGame.DataFile("options"))).ScreenWidth);
	}

	[Fact]
	public void ASaveIsReadAndAnOldOneMigrated()
	{
		// The save is written at day 3, part 2, and the loaded data comes back at revision 1 with
		// an empty NPC hash list.
		TestGame.BootWithSave(3, 2);
		Assert.True(ManagerLocator.Save.HasSave);
		Assert.Equal(3, ManagerLocator.Save.GameData.Day);
		Assert.Equal(2, ManagerLocator.Save.GameData.Part);
		Assert.Equal(1, ManagerLocator.Save.GameData.Revision);
		Assert.Empty(ManagerLocator.Save.GameData.NpcHashList);
	}

	[Fact]
	public void ARestartContinuesFromTheNewerOfTwoSaves()
	{
		TestGame.Boot();
		GameState.SetDayAndPart(2, 1, true);
		ManagerLocator.Save.SaveGame();
		// WaitForSaves blocks until that many saves have finished, so the second SaveGame starts
		// after the first is done. After two saves a savedata1 file exists.
		TestGame.WaitForSaves(1);
		GameState.SetDayAndPart(4, 3, true);
		ManagerLocator.Save.SaveGame();
		TestGame.WaitForSaves(2);
		Assert.True(File.Exists(TestGame.DataFile("savedata1")));

		// keepData leaves the files in place, and the reboot continues at day 4, part 3, which is
		// the later of the two saves.
		TestGame.Boot(keepData: true);
		Assert.Equal(4, ManagerLocator.Save.GameData.Day);
		Assert.Equal(3, ManagerLocator.Save.GameData.Part);
	}
}
