/*
 * Plays the prep room, the viewing room and the day changes of a booted game with simulated mouse
 * input and frame steps. Along the way it checks room setup, saves, hover highlights, walking,
 * interactives, 3D sounds, analytics and Steam achievements. Tests start from New Game or from a
 * save at a given day and part, and most wait for InControl: the room is initialised, the cursor
 * allows character control and no loading scene shows. Interactives are clicked at Hotspot, the
 * position of a collider under a named root object, turned into a mouse position by the active
 * room camera. LoadProbe.Stand is given the expected target before a scene change, and
 * LoadProbe.Scene, Data and Loaded then report what that change asked for.
 */
using System;
using System.IO;
using System.Linq;
using FMOD.Studio;
using FMODUnity;
using SoldeNix;
using Steamworks;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// <summary>J13, J15-J19 and J29: the rooms set up and save, the cursor hovers and clicks, the player walks
/// to and uses the interactives, the cremation light and footsteps sound, and the achievements reach Steam.</summary>
public class RoomTests
{
	private static RoomController Room { get { return RoomController.Instance; } }
	private static Animator Model { get { return Room.Player.GetComponentInChildren<Animator>(); } }
	/// <summary>
	/// Hash of the Walk state, compared with shortNameHash of the model's current state on layer 0.
	/// </summary>
	private static readonly int Walk = Animator.StringToHash("Walk");
	/// <summary>The game's FMOD events (FMODConstants is internal): footsteps, cremation loop, ending song.</summary>
	private static readonly Guid Footsteps = new Guid("ce1362bd-be2c-4694-8dd4-1c9bfe61c889"), CremationLoop = new Guid("8a787285-219a-4f27-ac81-b2353c46ab01"),
		EndingSong = new Guid("6dfb124f-9076-4d0a-974e-270bc965c84c");

	private static bool InControl()
	{
		// HasInstance is checked first so that Room is not read before a room exists.
		return RoomController.HasInstance && Room.Initialized && Room.Cursor.CanControlCharacter && !ManagerLocator.Overlay.IsOnLoadingScene();
	}

	/// <summary>Boots, presses New Game and runs until day 1's prep room is under control.</summary>
	private static void NewGame()
	{
		TestGame.Boot();
		Program.Press(Menus.NewGame);
		TestGame.Assert(Host.RunUntil(InControl), "day 1's prep room never came under control");
	}

	/// <summary>Boots with a save at the day and part and presses Continue.</summary>
	private static void Continue(int day, int part)
	{
		TestGame.BootWithSave(day, part);
		Program.Press(Menus.Continue);
		TestGame.Assert(Host.RunUntil(InControl), "the saved room never came under control");
	}

	/// <summary>A root object of the loaded scenes, active or not.</summary>
	private static GameObject Find(string name)
	{
		// Looks through the root objects of every loaded scene, inactive ones included. First
		// throws if no name matches, which fails the test.
		return Enumerable.Range(0, UnityEngine.SceneManagement.SceneManager.sceneCount).SelectMany(i => UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).GetRootGameObjects()).First(go => go.name == name);
	}

	private static Vector3 Hotspot(string name)
	{
		// Passing true also finds a collider on an inactive child; its position is the spot a
		// click aims at.
		return Find(name).GetComponentInChildren<Collider>(true).transform.position;
	}

	/// <summary>The mouse position over a world point, through the active room camera.</summary>
	private static Vector3 ScreenPoint(Vector3 world)
	{
		return TestGame.ScreenPoint(Room.ActiveRoomCamera, world);
	}

	/// <summary>A click: the button pressed for one frame and released the next.</summary>
	private static void Click(Vector3 world)
	{
		// Down and up fall on separate steps, so the game sees one frame with the button held and
		// one with it released.
		Host.MousePosition = ScreenPoint(world);
		Host.SetMouseButton(0, true);
		Host.Step();
		Host.SetMouseButton(0, false);
		Host.Step();
	}

	/// <summary>Clicks the named interactive and runs until what its use (on the player's arrival) brings.</summary>
	private static void Use(string name, Func<bool> until, string what)
	{
		Click(Hotspot(name));
		TestGame.Assert(Host.RunUntil(until), what);
	}

	private static void EnterViewingRoom()
	{
		// Entry counts as done once the viewing room camera is the active camera and the cursor
		// allows control again.
		Use("ViewingRoomDoorway", () => Room.ActiveRoomCamera == Room.ViewingRoomCamera.Camera && Room.Cursor.CanControlCharacter, "the viewing room never came under control");
	}

	private static Vector3 At(EventInstance instance)
	{
		// Copies the position from the FMOD 3D attributes into a Unity vector, so it can be
		// compared with transforms.
		return new Vector3(instance.Attributes.position.x, instance.Attributes.position.y, instance.Attributes.position.z);
	}

	private static bool Logged(LogType type, string text)
	{
		lock (UnityEngine.Debug.History) return UnityEngine.Debug.History.Any(e => e.Key == type && e.Value == text);
	}

	[Fact]
	public void NewGameSetsUpDayOnesPrepRoomAndGivesControlAfterTheIntro()
	{
		TestGame.Boot();
		Program.Press(Menus.NewGame);
		// Runs only until the room is initialised, not until control, so the intro can be watched
		// from its start.
		Assert.True(Host.RunUntil(() => RoomController.HasInstance && Room.Initialized));
		bool fadedIn = false;
		ManagerLocator.Overlay.FadeInSceneEvent += () => fadedIn = true;

		Assert.Contains("PrepRoom_1-1", TestGame.LoadedScenes());
		PlayerManager player = Room.Player;
		// Day 1 part 1's prep room is loaded, the player wears only the prep room mesh, and the
		// room has a StudioListener and a cloned RoomCursor.
		Assert.Equal(new[] { true, false, false, false }, new[] { player.PrepRoomMesh, player.ViewingRoomMesh, player.EmbalmingMesh, player.GreenMesh }.Select(m => m.activeSelf));
		Assert.NotNull(Room.GetComponentInChildren<StudioListener>());
		Assert.Equal("RoomCursor(Clone)", Room.Cursor.name);
		Assert.True(Logged(LogType.Log, "Starting scene timer for PrepRoom"));
		// The SaveEnd trigger marks the save as finished, and savedata0 then holds day 1 part 1.
		Assert.True(Host.RunUntil(() => ManagerLocator.Overlay.SaveAnimator.IsTriggerSet("SaveEnd")));
		GameSaveData saved = JsonUtility.FromJson<GameSaveData>(File.ReadAllText(TestGame.DataFile("savedata0")));
		Assert.Equal(new[] { 1, 1 }, new[] { saved.Day, saved.Part });

		// The intro starts standing and then walks in from the Intro object's spot, with the fade
		// in done by then. 1.2 s later IntroDone is set but control is still held, and control
		// comes only after that.
		Assert.NotEqual(Walk, Model.GetCurrentAnimatorStateInfo(0).shortNameHash);
		Assert.True(Host.RunUntil(() => Model.GetCurrentAnimatorStateInfo(0).shortNameHash == Walk));
		Assert.True(fadedIn);
		TestGame.Near(Find("Intro").transform.position, player.transform.position);
		Assert.False(Room.Cursor.CanControlCharacter);
		Host.Run(1.2f);
		Assert.True(Model.IsTriggerSet("IntroDone"));
		Assert.False(Room.Cursor.CanControlCharacter);
		Assert.True(Host.RunUntil(() => Room.Cursor.CanControlCharacter, 60));
	}

	[Fact]
	public void ALaterPartWithoutAnOutfitWearsTheFuneralOneAndTimesTheViewing()
	{
		// Day 3 part 3 has no outfit of its own, so the player wears the viewing room mesh, and
		// the Viewing timer starts instead of the PrepRoom one.
		Continue(3, 3);
		Assert.Contains("PrepRoom_3-3", TestGame.LoadedScenes());
		Assert.True(Room.Player.ViewingRoomMesh.activeSelf);
		Assert.False(Room.Player.PrepRoomMesh.activeSelf);
		Assert.True(Logged(LogType.Log, "Starting scene timer for Viewing"));
	}

	[Fact]
	public void HoveringAnInteractiveHighlightsItAndLeavingFadesItBack()
	{
		NewGame();
		Material computer = Find("Computer").GetComponent<Renderer>().material;
		// The target colour is the entry of the save's highlight palette that the options index
		// selects.
		Color highlight = ManagerLocator.Save.HighlightColours[ManagerLocator.Save.Options.HighlightColourIndex];

		Host.MousePosition = ScreenPoint(Hotspot("Computer"));
		Host.Run(0.1f);
		Color partway = computer.GetColor("_HighlightColour");
		// 0.1 s after the hover starts, red lies between 0.05 and 0.05 below the target, so the
		// colour fades in. After another second, green matches the target to two places.
		Assert.InRange(partway.r, 0.05f, highlight.r - 0.05f);
		Host.Run(1f);
		Assert.Equal(highlight.g, computer.GetColor("_HighlightColour").g, 2);

		// Moving the pointer to the floor fades red back to 0 within a second. After 15 more
		// seconds the material is no longer driven, so a colour set by hand survives the next
		// step.
		Host.MousePosition = ScreenPoint(new Vector3(1f, 0f, -1f));
		Host.Run(1f);
		Assert.Equal(0f, computer.GetColor("_HighlightColour").r, 2);
		Host.Run(15f);
		computer.SetColor("_HighlightColour", Color.white);
		Host.Step();
		Assert.Equal(Color.white, computer.GetColor("_HighlightColour"));
	}

	[Fact]
	public void AClickOnTheFloorWalksThereAndPulsesTheProjector()
	{
		NewGame();
		NavMeshAgent agent = Room.Player.AgentController.Agent;
		Material pulse = Room.MoveProjector.GetComponent<Projector>().material;
		Vector3 floor = new Vector3(1f, 0f, -1f);

		Click(floor);
		// The agent is sent to the clicked floor point, and the projector moves there 0.2 above
		// the floor with its cutoff starting near 1.
		TestGame.Near(floor, agent.destination);
		TestGame.Near(new Vector3(1f, 0.2f, -1f), Room.MoveProjector.transform.position);
		Assert.InRange(pulse.GetFloat("_CutoffStart"), 0.9f, 0.99f);
		Host.Step();
		Assert.False(Model.GetBool("Idle"));
		Assert.NotEqual(0f, Math.Abs(Model.GetFloat("VelocityX")) + Math.Abs(Model.GetFloat("VelocityZ")));
		// The walk ends with the agent within its stopping distance and at rest, and the pulse's
		// cutoff falls to exactly 0.
		Assert.True(Host.RunUntil(() => agent.remainingDistance <= agent.stoppingDistance && agent.velocity == Vector3.zero, 120));
		Assert.True(Host.RunUntil(() => pulse.GetFloat("_CutoffStart") == 0f, 60));
	}

	[Fact]
	public void ClicksDoNothingWhileTheIntroHoldsControlOrTheGameIsPaused()
	{
		TestGame.Boot();
		Program.Press(Menus.NewGame);
		// Waits for the intro walk, during which control is held, so a floor click gives the agent
		// no path.
		Assert.True(Host.RunUntil(() => RoomController.HasInstance && Model.GetCurrentAnimatorStateInfo(0).shortNameHash == Walk && !ManagerLocator.Overlay.IsOnLoadingScene()));
		Assert.False(Room.Cursor.CanControlCharacter);
		Vector3 projector = Room.MoveProjector.transform.position;
		Click(new Vector3(1f, 0f, -1f));
		Assert.False(Room.Player.AgentController.Agent.hasPath);

		Assert.True(Host.RunUntil(InControl));
		// Cancel pauses the game. A click while paused gives no path and leaves the projector
		// where it was.
		Play.Tap("Cancel");
		Assert.True(ManagerLocator.Overlay.IsPaused);
		Click(new Vector3(1f, 0f, -1f));
		Assert.False(Room.Player.AgentController.Agent.hasPath);
		TestGame.Near(projector, Room.MoveProjector.transform.position);
	}

	[Fact]
	public void WalkingElsewhereBeforeArrivingLeavesTheInteractiveUnused()
	{
		NewGame();
		LoadProbe.Stand("Desktop_1");
		Click(Hotspot("Computer"));
		// The floor click comes before the player reaches the computer and replaces that order.
		// The desktop is never loaded, and 3 s is enough for the agent to reach the floor point.
		Click(new Vector3(1f, 0f, -1f));
		Host.Run(3f);
		Assert.Null(LoadProbe.Scene);
		Assert.True(Room.Player.AgentController.Agent.remainingDistance <= 0.05f);
	}

	[Fact]
	public void TheComputerTakesTheDaysEmailsToItsDesktopViaLoading()
	{
		NewGame();
		LoadProbe.Stand("Desktop_1");
		// The computer's email list is taken before the click so the load can be checked to carry
		// that same object.
		EmailList emails = Find("Computer").GetComponentInChildren<InteractiveComputer>().Emails;
		Click(Hotspot("Computer"));
		// The projector marks the computer's approach point at (-5, 0.2, 1.5).
		TestGame.Near(new Vector3(-5f, 0.2f, 1.5f), Room.MoveProjector.transform.position);
		Assert.True(Host.RunUntil(() => LoadProbe.Scene != null));
		Assert.Equal("Desktop_1", LoadProbe.Scene);
		Assert.Same(emails, LoadProbe.Data);
		// The desktop is reached through the Loading scene without reloading PrepRoom, and the
		// prep room start event has been sent.
		Assert.Contains("Loading", LoadProbe.Loaded);
		Assert.DoesNotContain("PrepRoom", LoadProbe.Loaded);
		Assert.Contains(UnityEngine.Analytics.Analytics.Events, e => e.Key == "DayEvent_PrepRoomStart");
	}

	/// <summary>
	/// Part 1 loads Embalming and stays at part 1; part 3 loads CremationPrep and moves on to 4;
	/// part 4 loads Cremulator and moves on to 5.
	/// </summary>
	[Theory]
	[InlineData(1, "Embalming", 1)]
	[InlineData(3, "CremationPrep", 4)]
	[InlineData(4, "Cremulator", 5)]
	public void TheCadaverTakesItsStationSceneAndTheNextPartWhenItSaysSo(int part, string station, int partAfter)
	{
		Continue(2, part);
		LoadProbe.Stand(station);
		Use("Cadaver", () => LoadProbe.Scene != null, "the station never loaded");
		Assert.Equal(station, LoadProbe.Scene);
		Assert.Contains("Loading", LoadProbe.Loaded);
		Assert.Equal(partAfter, GameState.Part);
	}

	[Fact]
	public void ThePrepRoomDoorwayTakesThePlayerIntoTheViewingRoom()
	{
		NewGame();
		Collider doorway = Find("ViewingRoomDoorway").GetComponentInChildren<Collider>();
		EnterViewingRoom();

		// Entering activates the doorway link, sends the agent to the viewing room's entry target,
		// and triggers the walk and the door's Close. It also hides the prep room camera, shows
		// the viewing room camera fully at its target and disables the doorway's collider, while
		// the agent keeps control.
		Assert.True(Room.DoorwayLink.activated);
		TestGame.Near(Room.ViewingRoomEnterTarget.position, Room.Player.AgentController.Agent.destination);
		Assert.True(Model.IsTriggerSet("WalktoViewingRoom"));
		Assert.True(Room.DoorAnimator.IsTriggerSet("Close"));
		Assert.False(Room.PrepRoomCamera.gameObject.activeSelf);
		Assert.Equal(1f, Room.ViewingRoomCamera.Alpha);
		TestGame.Near(Room.ViewingRoomCameraTarget.position, Room.ViewingRoomCamera.transform.position);
		Assert.False(doorway.enabled);
		Assert.True(Room.Player.AgentController.CanControl);

		// An NPC in the viewing room can now be hovered to highlight it.
		Host.MousePosition = ScreenPoint(Hotspot("Npc_Aunt"));
		Host.Run(0.5f);
		Assert.NotEqual(0f, Find("Npc_Aunt").GetComponent<Renderer>().material.GetColor("_HighlightColour").r);
	}

	[Fact]
	public void TheEndOfDayDoorLoadsTheNextDayWithItsDateAndOutfit()
	{
		Continue(8, 3);
		InteractiveSpokenDialog aunt = Find("Npc_Aunt").GetComponentInChildren<InteractiveSpokenDialog>();
		// The aunt's dialog is run directly, so she counts as spoken to before the exit door is
		// used.
		aunt.OnPlayerArrival();
		aunt.FinishedPopup();
		Use("ExitDoor", () => InControl() && Room.gameObject.scene.name == "NewOffice", "day 9 never came under control");
		// Day 9 loads the two NewOffice scenes at part 1, with that day's date card and the green
		// outfit. Day 8's viewing event marks the aunt as spoken to and the pastor not.
		Assert.Equal(new[] { "NewOffice", "NewOffice_9-1" }, TestGame.LoadedScenes());
		Assert.Equal(1, GameState.Part);
		Assert.Equal("Monday, September 14", ManagerLocator.Overlay.FadeContainer.GetComponentInChildren<Text>(true).text);
		Assert.True(Room.Player.GreenMesh.activeSelf);
		var viewing = UnityEngine.Analytics.Analytics.Events.Single(e => e.Key == "DayEvent_ViewingRoom").Value;
		Assert.Equal(("Day 8", true, false), (viewing["Day"], viewing["NPCName_Npc_Aunt"], viewing["NPCName_Npc_Pastor"]));
	}

	[Fact]
	public void TalkingToEveryNpcHoldsControlForEachPopupAndUnlocksChattyCharlie()
	{
		NewGame();
		EnterViewingRoom();
		GameObject aunt = Find("Npc_Aunt").GetComponentInChildren<InteractiveSpokenDialog>().Popup;
		Use("Npc_Aunt", () => aunt.activeSelf, "the aunt's popup never showed");
		Assert.False(Room.Cursor.CanControlCharacter);
		// Talking adds the NPC name's GetHashCode to the save's list and holds control while the
		// popup is open. The aunt alone grants no achievement.
		Assert.Equal(new[] { "Npc_Aunt".GetHashCode() }, ManagerLocator.Save.GameData.NpcHashList);
		Assert.Empty(SteamUserStats.Achieved);

		Program.Press(aunt.GetComponentInChildren<Button>());
		Assert.False(aunt.activeSelf);
		Assert.True(Room.Cursor.CanControlCharacter);
		// After the pastor too, ACH_CHATTY_CHARLIE is the only achievement stored.
		Use("Npc_Pastor", () => !Room.Cursor.CanControlCharacter, "the pastor never spoke");
		Assert.Equal(new[] { "ACH_CHATTY_CHARLIE" }, SteamUserStats.Stored);
	}

	[Fact]
	public void ADialogWithSoundStartsItAtTheNpcOnceWhileItPlays()
	{
		NewGame();
		EnterViewingRoom();
		InteractiveDialogWithSound pastor = Find("Npc_Pastor").GetComponentInChildren<InteractiveDialogWithSound>();
		Action talk = () =>
		{
			Use("Npc_Pastor", () => pastor.Popup.activeSelf, "the pastor's popup never showed");
			Program.Press(pastor.Popup.GetComponentInChildren<Button>());
		};

		// The first talk starts one pastor sound at the pastor. A second talk while it still plays
		// starts none; once it has ended, a third talk starts a second one.
		talk();
		EventInstance sound = Assert.Single(TestGame.Played(Rooms.PastorSound));
		Assert.Equal(PLAYBACK_STATE.PLAYING, sound.PlaybackState);
		TestGame.Near(pastor.transform.position, At(sound));
		talk();
		Assert.Single(TestGame.Played(Rooms.PastorSound));
		sound.End();
		talk();
		Assert.Equal(2, TestGame.Played(Rooms.PastorSound).Length);
	}

	[Fact]
	public void AnInteractiveObjectPlaysItsTriggersAfterTheirDelaysAndItsSounds()
	{
		NewGame();
		Animator radio = Find("Radio").GetComponentInChildren<Animator>();
		Click(Hotspot("Radio"));
		// The radio is used at once, with no path: Listen is set, and the song and the tune both
		// start and are released. The song plays at the radio, and the tune starts once with
		// Station set to 2.
		Assert.True(Model.IsTriggerSet("Listen"));
		Assert.False(Room.Player.AgentController.Agent.hasPath);
		EventInstance song = Assert.Single(TestGame.Played(Rooms.RadioSound));
		EventInstance tune = Assert.Single(TestGame.Played(Rooms.TuneSound));
		Assert.True(song.Released && tune.Released && tune.StartCount == 1);
		TestGame.Near(Hotspot("Radio"), At(song));
		Assert.Equal(2f, tune.Parameters["Station"]);

		// Dial is triggered between 0.4 s and 0.55 s after the click.
		Host.Run(0.4f);
		Assert.False(radio.IsTriggerSet("Dial"));
		Host.Run(0.15f);
		Assert.True(radio.IsTriggerSet("Dial"));
	}

	[Fact]
	public void TheLedgerRevealsTheExitByFadingItIn()
	{
		NewGame();
		Material sign = Find("ExitSign").GetComponent<Renderer>().material;
		// Using the ledger activates the exit sign and fades its _Alpha up from just above 0 to
		// exactly 1 within a second.
		Use("Ledger", () => sign.GetFloat("_Alpha") > 0f, "the exit never began to show");
		Assert.True(Find("ExitSign").activeSelf);
		Assert.InRange(sign.GetFloat("_Alpha"), 0.01f, 0.1f);
		Host.Run(1f);
		Assert.Equal(1f, sign.GetFloat("_Alpha"));
	}

	[Fact]
	public void PlayAnimationOnArrivalHoldsControlForItsTimeThenCompletes()
	{
		NewGame();
		GameObject exitDoor = Find("ExitDoor");
		NavMeshAgentStrafeSetController walker = Room.Player.GetComponent<NavMeshAgentStrafeSetController>();
		// WashHands holds control for more than 1.4 s, and the exit door is still hidden then.
		// When control returns, the door is active with its alpha starting near 0.
		Use("Sink", () => Model.IsTriggerSet("WashHands"), "the sink's animation never played");
		Assert.False(walker.CanControl);
		Host.Run(1.4f);
		Assert.False(walker.CanControl || exitDoor.activeSelf);
		Assert.True(Host.RunUntil(() => walker.CanControl, 10));
		Assert.True(exitDoor.activeSelf);
		Assert.InRange(exitDoor.GetComponent<Renderer>().material.GetFloat("_Alpha"), 0f, 0.1f);
	}

	[Fact]
	public void ADoorwayLoadsItsSceneHiddenThenShowsItAndMovesTheCameraOnArrival()
	{
		NewGame();
		Vector3 camera = Room.PrepRoomCamera.transform.position;
		Click(Hotspot("Hallway"));
		// The hallway loads ViewingRoom with the Chapel root inactive and the camera unmoved.
		// Chapel is then activated, and 1.1 s later the prep room camera sits at the chapel camera
		// position.
		Assert.True(Host.RunUntil(() => TestGame.LoadedScenes().Contains("ViewingRoom") && !Find("Chapel").activeSelf, 30));
		TestGame.Near(camera, Room.PrepRoomCamera.transform.position);
		Assert.True(Host.RunUntil(() => Find("Chapel").activeSelf));
		Host.Run(1.1f);
		TestGame.Near(Rooms.ChapelCameraPosition, Room.PrepRoomCamera.transform.position);
	}

	[Fact]
	public void TheLastOutroPullsTheCameraFadesSingsUnlocksRestInPeaceAndMovesOn()
	{
		Continue(9, 1);
		LoadProbe.Stand("Credits");
		// The ending song is the last instance of its event. The cradle makes the player bow and
		// rings the bell at the cradle. Vocals is then set to 1 and ACH_REST_IN_PEACE is stored; 2
		// s later the camera has zoomed out and the fade is partway. Credits then loads with the
		// part left at 1.
		EventInstance music = TestGame.Played(EndingSong).Last();
		float size = Room.PrepRoomCamera.Camera.orthographicSize;
		Use("Cradle", () => Model.IsTriggerSet("Bow"), "the outro never started");
		TestGame.Near(Hotspot("Cradle"), At(Assert.Single(TestGame.Played(Rooms.BellSound))));
		Assert.True(Host.RunUntil(() => music.Parameters.ContainsKey("Vocals"), 70));
		Assert.Equal(1f, music.Parameters["Vocals"]);
		Assert.Equal(new[] { "ACH_REST_IN_PEACE" }, SteamUserStats.Stored);
		Host.Run(2f);
		Assert.True(Room.PrepRoomCamera.Camera.orthographicSize > size);
		Assert.InRange(ManagerLocator.Overlay.FadeContainer.GetComponentInChildren<Image>().color.a, 0.2f, 0.8f);
		Assert.True(Host.RunUntil(() => LoadProbe.Scene != null));
		Assert.Equal("Credits", LoadProbe.Scene);
		Assert.Equal(1, GameState.Part);
	}

	[Fact]
	public void AnOutroToTheNextPartComesBackToTheSavedPositionWithoutTheIntroAndSavesInTheOtherSlot()
	{
		NewGame();
		Vector3 spot = Room.Player.transform.position;
		// Part 2 loads with the player at the spot the hearse was used from, not at the intro.
		// Control comes without the intro walk, and no achievement is granted.
		Use("Hearse", () => TestGame.LoadedScenes().Contains("PrepRoom_1-2") && RoomController.HasInstance && Room.Initialized, "part 2 never loaded");
		Assert.Equal(2, GameState.Part);
		TestGame.Near(spot, Room.Player.transform.position);
		Assert.False(Find("Intro").transform.position == spot);
		Assert.True(Host.RunUntil(InControl));
		Assert.NotEqual(Walk, Model.GetCurrentAnimatorStateInfo(0).shortNameHash);
		Assert.Empty(SteamUserStats.Achieved);

		Use("Hearse", () => TestGame.LoadedScenes().Contains("PrepRoom_1-3"), "part 3 never loaded");
		// Over the whole test exactly two saves run. savedata0 holds the new game's day 1 part 1,
		// and savedata1 holds day 1 part 3, so the later save went to the other slot, which the
		// options record as 1 on disk and in memory.
		TestGame.WaitForSaves(2);
		Assert.Equal(new[] { "SaveStart", "SaveEnd", "SaveStart", "SaveEnd" }, ManagerLocator.Overlay.SaveAnimator.TriggerHistory);
		GameSaveData first = JsonUtility.FromJson<GameSaveData>(File.ReadAllText(TestGame.DataFile("savedata0")));
		GameSaveData second = JsonUtility.FromJson<GameSaveData>(File.ReadAllText(TestGame.DataFile("savedata1")));
		Assert.Equal((1, 1, 1, 3), (first.Day, first.Part, second.Day, second.Part));
		Assert.Equal(1, JsonUtility.FromJson<OptionsSaveData>(File.ReadAllText(TestGame.DataFile("options"))).SaveSlot);
		Assert.Equal(1, ManagerLocator.Save.Options.SaveSlot);
	}

	[Fact]
	public void TheCremationLightFlickersWithItsLoopUntilDisabled()
	{
		Continue(2, 3);
		CremationLightController light = Find("CremationLight").GetComponent<CremationLightController>();
		// Day 2 part 3 starts the cremation loop at the light.
		EventInstance loop = Assert.Single(TestGame.Played(CremationLoop));
		Assert.Equal(PLAYBACK_STATE.PLAYING, loop.PlaybackState);
		TestGame.Near(light.transform.position, At(loop));

		Material glow = light.GetComponent<Renderer>().material;
		// Over 120 frames the glow's alpha stays within the light's minimum and maximum and varies
		// by more than 0.05.
		float[] alphas = Enumerable.Range(0, 120).Select(i => { Host.Step(); return glow.color.a; }).ToArray();
		Assert.All(alphas, a => Assert.InRange(a, light.MinimumAlpha, light.MaximumAlpha));
		Assert.True(alphas.Max() - alphas.Min() > 0.05f);

		// Disabling the component stops and releases the loop.
		light.enabled = false;
		Assert.Equal(PLAYBACK_STATE.STOPPED, loop.PlaybackState);
		Assert.True(loop.Released);
	}

	[Fact]
	public void FootstepsPlayOnTheWalksTwelfthAndTwentyFourthFrames()
	{
		TestGame.Boot();
		Program.Press(Menus.NewGame);
		Assert.True(Host.RunUntil(() => RoomController.HasInstance && Model.GetCurrentAnimatorStateInfo(0).shortNameHash == Walk));
		// Counting from the start of the walk: no footstep by 0.45 s, the first by 0.55 s at the
		// player, no second by 0.9 s, and the second by 1.0 s.
		Host.Run(0.45f);
		Assert.Empty(TestGame.Played(Footsteps));
		Host.Run(0.1f);
		TestGame.Near(Room.Player.transform.position, At(Assert.Single(TestGame.Played(Footsteps))));
		Host.Run(0.35f);
		Assert.Single(TestGame.Played(Footsteps));
		Host.Run(0.1f);
		Assert.Equal(2, TestGame.Played(Footsteps).Length);
	}

	[Fact]
	public void TheSteamManagerIsMadeAndAnUnknownAchievementIsLoggedNotUnlocked()
	{
		TestGame.Boot();
		// Boot creates an initialized SteamManager. Unlocking an unknown key logs the error and
		// achieves nothing.
		Assert.True(SteamManager.Initialized);
		Assert.Equal("SteamManager", SteamManager.s_instance.name);
		ManagerLocator.Platform.UnlockAchievement("Best Embalmer");
		Assert.True(Logged(LogType.Error, "Can't find achievement with key Best Embalmer"));
		Assert.Empty(SteamUserStats.Achieved);
	}
}
