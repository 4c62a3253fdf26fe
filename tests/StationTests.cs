/*
 * StationPlay plays a station: Start boots and sets the day and the outfit, Go registers a
 * sequence scene and loads the station through the Loading scene until Arrived holds, and the
 * mouse helpers set the host mouse position and step frames so each input is seen. Enter is Start
 * followed by Go for the Embalming station. StationTests use these to check which station and
 * sequence scene load for a day, the station's tools, cursor and embalming machine, and the way
 * back to the prep room with the outfit it leaves.
 */
using System;
using System.Linq;
using SoldeNix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Tool = StationCursor.StationButtonType;

/// <summary>
/// Plays a station as the player does: reached through the Loading flow as a cadaver sends the player
/// there, tools taken from the station's buttons, the mouse moved and pressed over the body.
/// </summary>
public static class StationPlay
{
	/// <summary>Boots to the main menu on the given day, dressed as the prep room dresses the player that day.</summary>
	public static void Start(int day = 1, int part = 1)
	{
		TestGame.Boot();
		GameState.SetDayAndPart(day, part, true);
		// LastOutfit starts as the day's outfit; the station tests read it again after the return
		// to see what the station left.
		PlayerManager.LastOutfit = GameState.GetOutfitForDay();
	}

	/// <summary>Goes to the station via Loading, as InteractiveCadaver does, with its sequence scene made by fill.</summary>
	public static StationController Go(string station, string sequenceScene, Action<Sequence> fill)
	{
		// The fill callback runs when the sequence scene loads, so it has to be registered before
		// Loading starts.
		Stations.RegisterSequenceScene(sequenceScene, fill);
		ManagerLocator.SceneManager.LoadSceneAdditiveAsync("Loading", LoadingViewController.CreateLoadingData(station, null, Color.white, Color.white, null));
		// Fails with the station's name if it never comes up.
		TestGame.Assert(Host.RunUntil(Arrived), station + " did not come up");
		return StationController.Instance;
	}

	public static StationController Enter(string sequenceScene, Action<Sequence> fill, int day = 1)
	{
		Start(day);
		return Go("Embalming", sequenceScene, fill);
	}

	public static bool Arrived()
	{
		// Arrival needs the station initialized and the Loading scene gone, not only a station
		// instance.
		return StationController.HasInstance && StationController.Instance.Initialized && !TestGame.LoadedScenes().Contains("Loading");
	}

	public static bool BackInPrepRoom()
	{
		return RoomController.HasInstance && RoomController.Instance.Initialized && !TestGame.LoadedScenes().Contains("Loading");
	}

	public static void MoveTo(Vector2 world, int frames = 2)
	{
		// World points go through the station camera to screen points, and the mouse stays there
		// for the given number of frames.
		Host.MousePosition = TestGame.ScreenPoint(StationController.Instance.Camera, world);
		for (int i = 0; i < frames; i++) Host.Step();
	}

	public static void Down()
	{
		Host.SetMouseButton(0, true);
		// Each press or release gets a frame of its own, so Down followed by Up makes a whole
		// click.
		Host.Step();
	}

	public static void Up()
	{
		Host.SetMouseButton(0, false);
		Host.Step();
	}

	public static void ClickAt(Vector2 world)
	{
		MoveTo(world);
		Down();
		Up();
	}

	/// <summary>Presses at the first point and moves through the others while held, then releases.</summary>
	public static void Drag(params Vector2[] path)
	{
		// The first point is visited twice: once before the press, then for three frames as the
		// first point of the held path.
		MoveTo(path[0]);
		Down();
		foreach (Vector2 point in path)
		{
			MoveTo(point, 3);
		}
		Up();
	}

	public static StationButton Button(Tool tool)
	{
		return StationController.Instance.GetStationButton(tool);
	}

	/// <summary>Moves over the station button and clicks it.</summary>
	public static void PressButton(Tool tool)
	{
		// The button's transform position becomes the mouse position as it is, with no camera
		// conversion.
		Host.MousePosition = Button(tool).transform.position;
		Host.Step();
		Down();
		Up();
	}

	public static Tool Holding { get { return StationController.Instance.StationCursor.CurrentCursorType; } }

	public static bool NoErrors()
	{
		// Any logged error or exception fails the check; the history is read under its own lock.
		lock (Debug.History) return !Debug.History.Any(entry => entry.Key == LogType.Error || entry.Key == LogType.Exception);
	}
}

/// <summary>J24 and J25: stations set up from the Loading flow, their tools, and the way back to the prep room.</summary>
public class StationTests
{
	[Fact]
	public void EmbalmingSetsUpItsSequenceAndReturnsToThePrepRoomInFuneralClothes()
	{
		ButtonPressSequence press = null;
		// Day 2 picks the Embalming_2 sequence scene.
		StationController station = StationPlay.Enter("Embalming_2", sequence =>
		{
			Stations.Prompt(sequence, "Pick up the sponge.");
			press = Stations.Press(sequence, Tool.Sponge);
		}, day: 2);

		Assert.IsType<EmbalmingController>(station);
		// The names are sorted, so the check does not depend on the order the loads finish in.
		Assert.Equal(new[] { "Embalming", "Embalming_2" }, TestGame.LoadedScenes().OrderBy(name => name).ToArray());
		Assert.Equal("Sponge", StationPlay.Button(Tool.Sponge).name);
		Assert.IsType<EmbalmingButton>(StationPlay.Button(Tool.EmbalmingMachine));
		StationCursor cursor = station.StationCursor;
		// The station makes the cursor from a prefab as its own child, on the Cursor layer, with a
		// kinematic 2D body.
		Assert.Equal("StationCursor(Clone)", cursor.name);
		Assert.Same(station.transform, cursor.transform.parent);
		Assert.Equal(LayerMask.NameToLayer("Cursor"), cursor.gameObject.layer);
		Assert.Equal(RigidbodyType2D.Kinematic, cursor.GetComponent<Rigidbody2D>().bodyType);
		Assert.Equal("Pick up the sponge.", station.InfoText.text);
		Assert.True(press.gameObject.activeSelf);

		// This press ends the only step, so the station goes through Loading back to the prep room
		// for day 2 part 1, with the player in funeral clothes.
		StationPlay.PressButton(Tool.Sponge);
		Assert.False(press.gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => TestGame.LoadedScenes().Contains("Loading")));
		Assert.True(Host.RunUntil(StationPlay.BackInPrepRoom));
		Assert.Equal(new[] { "PrepRoom", "PrepRoom_2-1" }, TestGame.LoadedScenes());
		Assert.Equal(PlayerManager.PlayerOutfit.Funeral, PlayerManager.LastOutfit);
		Assert.True(StationPlay.NoErrors());
	}

	[Fact]
	public void TheDaySuicideChoiceAndDebugStartPickTheEmbalmingSequence()
	{
		StationPlay.Start(day: 5);
		// With the suicide choice set, day 5 uses Embalming_5b.
		GameState.SetSuicide(true);
		StationPlay.Go("Embalming", "Embalming_5b", sequence =>
		{
			Stations.Prompt(sequence, "Take your time.");
			Stations.Press(sequence, Tool.Sponge);
		});
		Assert.Contains("Embalming_5b", TestGame.LoadedScenes());
		Assert.Equal("Take your time.", StationController.Instance.InfoText.text);

		// After a reset to day 0 part 0, starting the Embalming scene directly, not through
		// Loading, loads Embalming_1 and moves the state to 1-3.
		TestGame.Reset();
		GameState.SetDayAndPart(0, 0, true);
		Stations.RegisterSequenceScene("Embalming_1", sequence =>
		{
			Stations.Prompt(sequence, "Debug cadaver.");
			Stations.Press(sequence, Tool.Sponge);
		});
		Host.Start("Embalming");
		Assert.True(Host.RunUntil(StationPlay.Arrived));
		Assert.Equal(new[] { "Embalming", "Embalming_1" }, TestGame.LoadedScenes().OrderBy(name => name).ToArray());
		Assert.Equal("1-3", GameState.GetStateIdentifier());
		Assert.Equal("Debug cadaver.", StationController.Instance.InfoText.text);
	}

	[Fact]
	public void CremationStationsPlayTheirDayAndReturnToThePrepRoom()
	{
		StationPlay.Start(day: 3);
		ManagerLocator.Analytics.StartSceneTimer("Station");
		StationController station = StationPlay.Go("CremationPrep", "CremationPrep_3", sequence =>
		{
			Stations.Press(sequence, Tool.Forceps);
			Stations.DayAndPart(sequence, 3, 4);
		});
		// CremationPrep sends the player back in normal clothes and records no station day event;
		// the Cremulator on the same day sends them back in funeral clothes and does record one.
		Assert.IsType<CremationViewController>(station);
		StationPlay.PressButton(Tool.Forceps);
		Assert.True(Host.RunUntil(StationPlay.BackInPrepRoom));
		Assert.Equal(PlayerManager.PlayerOutfit.Normal, PlayerManager.LastOutfit);
		// The day and part set by the sequence outlast the return to the prep room.
		Assert.Equal("3-4", GameState.GetStateIdentifier());
		Assert.DoesNotContain(UnityEngine.Analytics.Analytics.Events, e => e.Key == "DayEvent_Station");

		StationPlay.Start(day: 3);
		ManagerLocator.Analytics.StartSceneTimer("Station");
		station = StationPlay.Go("Cremulator", "Cremulator_3", sequence =>
		{
			Stations.Press(sequence, Tool.Forceps);
			Stations.DayAndPart(sequence, 3, 5);
		});
		Assert.IsType<CremulatorViewController>(station);
		StationPlay.PressButton(Tool.Forceps);
		Assert.True(Host.RunUntil(StationPlay.BackInPrepRoom));
		Assert.Equal(PlayerManager.PlayerOutfit.Funeral, PlayerManager.LastOutfit);
		Assert.Equal("Day 3", UnityEngine.Analytics.Analytics.Events.Single(e => e.Key == "DayEvent_Station").Value["Day"]);
		Assert.True(StationPlay.NoErrors());
	}

	/// <summary>
	/// The toolbox is shown and hidden through the alpha of its CanvasGroup.
	/// </summary>
	private static float ToolBoxAlpha { get { return StationController.Instance.ToolBox.GetComponent<CanvasGroup>().alpha; } }

	[Fact]
	public void AToolIsTakenFromItsButtonAndPutBack()
	{
		StationPlay.Enter("Embalming_1", sequence =>
		{
			// Pressing Lotion completes the first step, and ClearCursor then drops whatever is
			// held at once; the Trocar step keeps the sequence running.
			Stations.Press(sequence, Tool.Lotion);
			Stations.ClearCursor(sequence);
			Stations.Press(sequence, Tool.Trocar);
		});
		StationButton sponge = StationPlay.Button(Tool.Sponge);
		Image cursorImage = ManagerLocator.Overlay.Cursor.GetComponent<Image>();

		// Hovering over a button for 1.5 s shows its name and fades the toolbox in; moving off
		// fades it out to 0.
		Host.MousePosition = sponge.transform.position;
		Host.Run(1.5f);
		Assert.Equal("Sponge", StationController.Instance.ToolText.text);
		Assert.True(ToolBoxAlpha > 0.9f);
		StationPlay.MoveTo(Vector2.zero);
		Host.Run(1.5f);
		Assert.Equal(0f, ToolBoxAlpha);

		// Taking a tool makes it the held cursor type and image, dims its button to alpha 0.2,
		// plays the pickup sound and makes the tool's use sound ready.
		StationPlay.PressButton(Tool.Sponge);
		Assert.Equal(Tool.Sponge, StationPlay.Holding);
		Assert.Same(sponge.CursorTexture, cursorImage.sprite.texture);
		Assert.Equal(0.2f, sponge.GetComponent<Image>().color.a);
		Assert.Single(TestGame.Played("event:/SFX/Station/PickUp"));
		FMOD.Studio.EventInstance use = TestGame.Played("event:/SFX/Station/UseSponge").Single();

		// Pressing the held tool's button again puts the tool back: the button is restored, the
		// cursor image cleared and the use sound released.
		StationPlay.PressButton(Tool.Sponge);
		Assert.Equal(Tool.None, StationPlay.Holding);
		Assert.Null(cursorImage.sprite);
		Assert.Equal(Color.white, sponge.GetComponent<Image>().color);
		Assert.Single(TestGame.Played("event:/SFX/Station/Drop"));
		Assert.True(use.Released);

		// A new pickup makes a new use sound, which plays only while the mouse is held and stops
		// on release without dropping the tool.
		StationPlay.PressButton(Tool.Sponge);
		use = TestGame.Played("event:/SFX/Station/UseSponge").Last();
		StationPlay.MoveTo(Vector2.zero);
		StationPlay.Down();
		Assert.Equal(FMOD.Studio.PLAYBACK_STATE.PLAYING, use.PlaybackState);
		StationPlay.Up();
		Assert.Equal(FMOD.Studio.PLAYBACK_STATE.STOPPED, use.PlaybackState);
		Assert.Equal(Tool.Sponge, StationPlay.Holding);

		// Pressing another tool swaps straight to it and restores the first tool's button.
		StationPlay.PressButton(Tool.Razor);
		Assert.Equal(Tool.Razor, StationPlay.Holding);
		Assert.Equal(Color.white, sponge.GetComponent<Image>().color);

		// Lotion is taken and the ClearCursor step right after it drops it, so nothing is held and
		// the lotion button is white again.
		StationPlay.PressButton(Tool.Lotion);
		Assert.Equal(Tool.None, StationPlay.Holding);
		Assert.Equal(Color.white, StationPlay.Button(Tool.Lotion).GetComponent<Image>().color);
		Assert.Null(cursorImage.sprite);
		Assert.True(StationPlay.NoErrors());
	}

	[Fact]
	public void TheEmbalmingMachineButtonRunsThePumpAndTheMachineSound()
	{
		ButtonPressSequence last = null;
		StationPlay.Enter("Embalming_1", sequence =>
		{
			Stations.Press(sequence, Tool.EmbalmingMachine);
			Stations.StartMachine(sequence);
			Stations.Pump(sequence, 50f, 1f);
			Stations.EndMachine(sequence);
			Stations.MachineButton(sequence, false);
			last = Stations.Press(sequence, Tool.Trocar);
		});
		EmbalmingButton machine = (EmbalmingButton)StationPlay.Button(Tool.EmbalmingMachine);
		// The test made the pump through Stations.Pump, so it is looked up among the sequence's
		// actions.
		EmbalmingFluidPumpSequence pump = StationController.Instance.SequenceController.m_actions.OfType<EmbalmingFluidPumpSequence>().Single();

		// The machine button turns the machine on and starts the machine sound, but it is never
		// held as a tool.
		StationPlay.PressButton(Tool.EmbalmingMachine);
		Assert.True(machine.ButtonOn.gameObject.activeSelf);
		Assert.Equal(Tool.None, StationPlay.Holding);
		FMOD.Studio.EventInstance sound = TestGame.Played("event:/SFX/Station/EmbalmingMachine").Single();
		Assert.Equal(FMOD.Studio.PLAYBACK_STATE.PLAYING, sound.PlaybackState);
		// Half a second into the pump, the liquid height and the tube's texture offset are part
		// way through.
		Host.Run(0.5f);
		float height = machine.Liquid.rect.height;
		Assert.InRange(height, 60f, 190f);
		Assert.InRange(pump.TubeRenderer.material.mainTextureOffset.y, 0.1f, 0.7f);

		// When the sequence reaches the last press, the pump has finished: the liquid sits at 50,
		// the sound got its off parameter and was released, and MachineButton(false) has turned
		// the on state off.
		Assert.True(Host.RunUntil(() => last.gameObject.activeSelf));
		Assert.Equal(50f, machine.Liquid.rect.height);
		Assert.Equal(0.78f, pump.DrainingRenderer.material.mainTextureOffset.y, 3);
		Assert.Equal(1f, sound.Parameters["EmbalmingMachineOff"]);
		Assert.True(sound.Released);
		Assert.False(machine.ButtonOn.gameObject.activeSelf);
		Assert.True(StationPlay.NoErrors());
	}
}
