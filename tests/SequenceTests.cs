/*
 * Drives each kind of sequence action at a station through StationPlay: a callback builds the
 * sequence scene, then the test presses tool buttons, moves and clicks the mouse, and steps time
 * with Host. Most tests first try a wrong tool or a wrong place and check that nothing advanced,
 * then give the right input. An action that completes turns its game object off and the following
 * one on, so activeSelf on the captured actions is the progress signal throughout. The callbacks
 * fill captured locals, which are set by the time Enter or Go returns.
 */
using System.Collections.Generic;
using System.Linq;
using SoldeNix;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;
using Tool = StationCursor.StationButtonType;

/// <summary>
/// J26: each sequence action completes on its own input at the embalming (or cremation) station, and
/// not with the wrong tool. Each sequence ends in a press that no test makes, so that a finished
/// action shows as the next one running.
/// </summary>
public class SequenceTests
{
	/// <summary>
	/// Appends a press whose action turns active only once everything before it has completed. By
	/// default the tool is Lotion, which no test in this class presses, so that action then stays
	/// active.
	/// </summary>
	private static ButtonPressSequence Next(Sequence sequence, Tool tool = Tool.Lotion)
	{
		return Stations.Press(sequence, tool);
	}

	private static Vector2 At(float x, float y)
	{
		return new Vector2(x, y);
	}

	[Fact]
	public void ImmediateActionsFollowOneButtonPressInOrder()
	{
		MeshRenderer body = null;
		GameObject sheet = null;
		ButtonPressSequence razor = null;
		StationPlay.Start();
		ManagerLocator.Analytics.StartSceneTimer("Station");
		StationController station = StationPlay.Go("Embalming", "Embalming_1", sequence =>
		{
			body = Stations.Mesh("Body");
			sheet = new GameObject("Sheet");
			sheet.SetActive(false);
			Stations.Press(sequence, Tool.Sponge);
			Stations.Prompt(sequence, "Cover the body.");
			Stations.EnableButton(sequence, Tool.Razor, false);
			Stations.Tile(sequence, body, 5, 4, 2);
			Stations.Show(sequence, sheet);
			Stations.DayAndPart(sequence, 2, 3);
			razor = Stations.Press(sequence, Tool.Razor);
		});
		// m_actions holds the seven actions in the order the callback added them: the sponge
		// press, five immediate actions, then the razor press.
		List<SequenceableAction> actions = station.SequenceController.m_actions;
		// Only the first action is active until its press completes.
		Assert.Equal(new[] { true, false, false, false, false, false, false }, actions.Select(action => action.gameObject.activeSelf));

		StationPlay.PressButton(Tool.Sponge);
		// One sponge press completes the sponge action and runs all five immediate actions at
		// once, leaving only the seventh action, the razor press, active.
		Assert.Equal(new[] { false, false, false, false, false, false, true }, actions.Select(action => action.gameObject.activeSelf));
		Assert.Equal("Cover the body.", station.InfoText.text);
		Assert.Equal(new Vector2(0.25f, -0.5f), body.material.mainTextureOffset);
		Assert.True(sheet.activeSelf);
		Assert.Equal("2-3", GameState.GetStateIdentifier());
		// The day event still reports day 1, the day the station was entered on, although the
		// state identifier has just moved to 2-3.
		Assert.Equal("Day 1", Analytics.Events.Single(e => e.Key == "DayEvent_Station").Value["Day"]);

		// EnableButton turned the razor button off, so pressing it neither takes the razor nor
		// completes the razor action, and the sponge stays in hand.
		StationPlay.PressButton(Tool.Razor);
		Assert.Equal(Tool.Sponge, StationPlay.Holding);
		Assert.True(razor.gameObject.activeSelf);
		Assert.True(StationPlay.NoErrors());
	}

	[Fact]
	public void AClickCountsWithItsToolInsideItsCircle()
	{
		ButtonPressSequence next = null;
		StationPlay.Enter("Embalming_1", sequence =>
		{
			// The click counts only with the scalpel and only inside a circle around (1, 1).
			Stations.Click(sequence, Tool.Scalpel, At(1f, 1f));
			next = Next(sequence);
			new GameObject("Tray").AddComponent<BoxCollider2D>().transform.position = At(3f, 3f);
		});
		// Wrong tool: a razor click right on the centre does nothing.
		StationPlay.PressButton(Tool.Razor);
		StationPlay.ClickAt(At(1f, 1f));
		StationPlay.PressButton(Tool.Scalpel);
		// (1.6, 1) lies 0.6 from the centre, outside the circle; (3, 3) hits the Tray collider,
		// which is not the target.
		StationPlay.ClickAt(At(1.6f, 1f));
		StationPlay.ClickAt(At(3f, 3f));
		Assert.False(next.gameObject.activeSelf);
		// (1.2, 1.1) lies about 0.22 from the centre, inside the circle, so this click completes
		// the action.
		StationPlay.ClickAt(At(1.2f, 1.1f));
		Assert.True(next.gameObject.activeSelf);
	}

	[Fact]
	public void ClickAndHoldFillsOverItsHoldTimeAndStartsAgainWhenLetGo()
	{
		ClickAndHoldSequence hold = null;
		ButtonPressSequence next = null;
		StationPlay.Enter("Embalming_1", sequence =>
		{
			hold = Stations.Hold(sequence, Tool.Trocar, At(0f, -1f), 1f);
			next = Next(sequence);
		});
		List<float> progress = new List<float>();
		int completed = 0;
		// Progress events carry the fill fraction, which is held time over hold time; completion
		// is counted separately.
		hold.OnClickAndHold.AddListener(progress.Add);
		hold.OnHoldComplete.AddListener(() => completed++);

		// Holding with the cannula for longer than the hold time reports no progress at all.
		StationPlay.PressButton(Tool.Cannula);
		StationPlay.MoveTo(At(0f, -1f));
		StationPlay.Down();
		Host.Run(1.5f);
		StationPlay.Up();
		Assert.Empty(progress);

		StationPlay.PressButton(Tool.Trocar);
		StationPlay.MoveTo(At(0f, -1f));
		StationPlay.Down();
		Host.Run(0.5f);
		StationPlay.Up();
		// Progress starts at 0 and, after 0.5 s of a 1 s hold, is near 0.5.
		Assert.Equal(0f, progress[0]);
		Assert.InRange(progress.Last(), 0.4f, 0.6f);

		// Down without a MoveTo keeps the cursor at (0, -1). Letting go reset the fill, so this
		// second half second again reads about 0.5 rather than 1.
		progress.Clear();
		StationPlay.Down();
		Host.Run(0.5f);
		Assert.InRange(progress.Last(), 0.4f, 0.6f);
		Assert.False(next.gameObject.activeSelf);
		// 0.5 + 0.6 = 1.1 s is past the 1 s hold, so the fill caps at exactly 1, completion fires
		// once and the next action starts.
		Host.Run(0.6f);
		Assert.Equal(1f, progress.Last());
		Assert.Equal(1, completed);
		Assert.True(next.gameObject.activeSelf);
		StationPlay.Up();
	}

	[Fact]
	public void ADraggedItemDropsOnItsTargetOrGoesBack()
	{
		DragItemToTriggerSequence drag = null;
		ButtonPressSequence next = null;
		StationPlay.Enter("Embalming_1", sequence =>
		{
			drag = Stations.Drag(sequence, Tool.CottonBall, At(-2f, 0f), At(3f, 0f));
			next = Next(sequence);
		});
		// The item starts at the drag's first point; the second point is where it has to be
		// dropped.
		Transform item = drag.TargetObject.transform;

		StationPlay.PressButton(Tool.Glue);
		StationPlay.Drag(At(-2f, 0f), At(3f, 0f));
		TestGame.Near(At(-2f, 0f), item.position);

		StationPlay.PressButton(Tool.CottonBall);
		StationPlay.MoveTo(At(-2f, 0f));
		StationPlay.Down();
		// While held, the item follows the cursor to (0, 3). Released away from the target, it
		// goes back to (-2, 0) and the action keeps running.
		StationPlay.MoveTo(At(0f, 3f), 3);
		TestGame.Near(At(0f, 3f), item.position);
		StationPlay.Up();
		TestGame.Near(At(-2f, 0f), item.position);
		Assert.False(next.gameObject.activeSelf);

		// Dropped at (3.5, 0.5), near enough to the target at (3, 0), the item completes the
		// action and stays where it was let go, not on the target point.
		StationPlay.Drag(At(-2f, 0f), At(3.5f, 0.5f));
		Assert.True(next.gameObject.activeSelf);
		Assert.True(item.gameObject.activeInHierarchy);
		TestGame.Near(At(3.5f, 0.5f), item.position);
	}

	[Fact]
	public void AnItemSlidesAlongItsLineToTheEnd()
	{
		MoveObjectAcrossLineSequence slide = null;
		ButtonPressSequence next = null;
		StationPlay.Enter("Embalming_1", sequence =>
		{
			slide = Stations.Slide(sequence, Tool.Tubing, At(-3f, -2f), At(1f, -2f));
			slide.AudioLoop = "event:/SFX/Station/TubeSlide";
			next = Next(sequence);
		});
		Transform item = slide.MovedObject.transform;

		// Cannula is the wrong tool, so the item does not move.
		StationPlay.PressButton(Tool.Cannula);
		StationPlay.Drag(At(-3f, -2f), At(2f, -2f));
		TestGame.Near(At(-3f, -2f), item.position);

		StationPlay.PressButton(Tool.Tubing);
		StationPlay.MoveTo(At(-3f, -2f));
		StationPlay.Down();
		// The item follows only the cursor's projection onto the line: a cursor at (-1, -1) puts
		// it at (-1, -2).
		StationPlay.MoveTo(At(-1f, -1f), 3);
		TestGame.Near(At(-1f, -2f), item.position);
		Assert.False(next.gameObject.activeSelf);
		// Exactly one instance of the slide's loop sound plays while the item moves.
		FMOD.Studio.EventInstance loop = Assert.Single(TestGame.Played(slide.AudioLoop));
		Assert.Equal(FMOD.Studio.PLAYBACK_STATE.PLAYING, loop.PlaybackState);
		// Past the line's end the item stops at (1, -2). The action completes on release, and the
		// loop is then stopped and released.
		StationPlay.MoveTo(At(2f, -1.5f), 3);
		StationPlay.Up();
		TestGame.Near(At(1f, -2f), item.position);
		Assert.True(next.gameObject.activeSelf);
		Assert.True(loop.Released && loop.PlaybackState == FMOD.Studio.PLAYBACK_STATE.STOPPED);
	}

	[Fact]
	public void APhysicsObjectIsPulledIntoItsTrigger()
	{
		MovePhysicsObjectToTrigger2D pull = null;
		ButtonPressSequence next = null;
		StationPlay.Start();
		StationPlay.Go("CremationPrep", "CremationPrep_1", sequence =>
		{
			Stations.Collection(sequence, collection =>
			{
				pull = Stations.Pull(collection, Tool.Forceps, At(-2f, 1f), At(3f, 1f));
				// DestroyCursorHinge on the collection runs when the pull completes; after that
				// the object no longer follows the cursor, as the later move back checks.
				Host.Wire(pull.OnSequenceComplete, collection, "DestroyCursorHinge");
			});
			next = Next(sequence, Tool.Sponge);
		});
		Transform item = pull.PhysicsObject.transform;

		StationPlay.PressButton(Tool.Scalpel);
		StationPlay.Drag(At(-2f, 1f), At(3f, 1f));
		TestGame.Near(At(-2f, 1f), item.position);

		StationPlay.PressButton(Tool.Forceps);
		// Grabbing at (-2.2, 1.1), off the object's (-2, 1), gives an offset of (0.2, -0.1) that
		// the object keeps: a cursor at (0, 1.1) holds it at (0.2, 1).
		StationPlay.MoveTo(At(-2.2f, 1.1f));
		StationPlay.Down();
		StationPlay.MoveTo(At(0f, 1.1f), 3);
		TestGame.Near(At(0.2f, 1f), item.position);
		Assert.False(next.gameObject.activeSelf);
		// At a cursor of (2.5, 1.1) the object comes to about (2.7, 1), at its target near (3, 1).
		// It completes, is unparented and draws at sorting order 1.
		StationPlay.MoveTo(At(2.5f, 1.1f), 3);
		Assert.True(next.gameObject.activeSelf);
		Assert.Null(item.parent);
		Assert.Equal(1, pull.PhysicsObject.GetComponent<SpriteRenderer>().sortingOrder);
		// Moving the cursor back to x = -3 leaves the object between x = 2 and 4.
		StationPlay.MoveTo(At(-3f, 1.1f), 3);
		Assert.InRange(item.position.x, At(2f, 1f).x, At(4f, 1f).x);
		StationPlay.Up();
		Assert.True(StationPlay.NoErrors());
	}

	[Fact]
	public void WashingAndShavingClearWhatTheRightToolTouchesWhileTheMouseIsDown()
	{
		WashingSequence wash = null;
		ShavingSequence shave = null;
		ButtonPressSequence next = null;
		StationPlay.Enter("Embalming_1", sequence =>
		{
			wash = Stations.Wash(sequence, At(-1f, 0f), At(1f, 0f));
			shave = Stations.Shave(sequence, At(0f, 2f), At(1f, 2f));
			next = Next(sequence);
		});
		// The wash action holds one child per dirty spot; the first child's sprite alpha shows how
		// far that spot has been washed.
		SpriteRenderer dirt = wash.transform.GetChild(0).GetComponent<SpriteRenderer>();

		// The razor over the dirt clears nothing: both spots stay and the alpha stays at 1.
		StationPlay.PressButton(Tool.Razor);
		StationPlay.Drag(At(-1f, 0f), At(1f, 0f));
		Host.Run(1.2f);
		Assert.Equal(2, wash.transform.childCount);
		Assert.Equal(1f, dirt.color.a);

		StationPlay.PressButton(Tool.Sponge);
		// A one-point drag over (-1, 0) washes that spot only part way, and shaving has not
		// started.
		StationPlay.Drag(At(-1f, 0f));
		Host.Run(0.5f);
		Assert.InRange(dirt.color.a, 0.3f, 0.7f);
		Assert.False(shave.gameObject.activeSelf);
		// Washing the spot at (1, 0) as well removes the last child, which completes washing and
		// starts shaving.
		StationPlay.Drag(At(1f, 0f));
		Host.Run(1.2f);
		Assert.Equal(0, wash.transform.childCount);
		Assert.True(shave.gameObject.activeSelf);

		StationPlay.PressButton(Tool.Razor);
		// Moving the razor over the hair with the button up removes nothing; only the drag with
		// the button down clears both spots.
		StationPlay.MoveTo(At(0f, 2f));
		StationPlay.MoveTo(At(1f, 2f));
		Host.Run(1.2f);
		Assert.Equal(2, shave.transform.childCount);
		StationPlay.Drag(At(0f, 2f), At(1f, 2f));
		Host.Run(1.2f);
		Assert.Equal(0, shave.transform.childCount);
		Assert.True(next.gameObject.activeSelf);
		Assert.True(StationPlay.NoErrors());
	}

	[Fact]
	public void EyeCapsCloseEachEyeOnTheBodysTexture()
	{
		MeshRenderer body = null;
		ButtonPressSequence next = null;
		StationPlay.Enter("Embalming_1", sequence =>
		{
			body = Stations.Mesh("Body");
			Stations.CapEyes(sequence, body, At(-0.5f, 2.5f), At(0.5f, 2.5f));
			next = Next(sequence);
		});

		// Glue is the wrong tool and leaves the texture offset at zero.
		StationPlay.PressButton(Tool.Glue);
		StationPlay.ClickAt(At(-0.5f, 2.5f));
		Assert.Equal(Vector2.zero, body.material.mainTextureOffset);

		StationPlay.PressButton(Tool.Eyecap);
		// Each capped eye moves the body's texture offset on; the action completes only once both
		// eyes are capped.
		StationPlay.ClickAt(At(-0.5f, 2.5f));
		Assert.Equal(new Vector2(0.25f, 0f), body.material.mainTextureOffset);
		Assert.False(next.gameObject.activeSelf);
		StationPlay.ClickAt(At(0.5f, 2.5f));
		Assert.Equal(new Vector2(0.75f, 0f), body.material.mainTextureOffset);
		Assert.True(next.gameObject.activeSelf);
	}

	[Fact]
	public void APathIsTracedPointByPointFromEitherEnd()
	{
		TraceSequence forward = null, backward = null;
		ButtonPressSequence next = null;
		StationPlay.Enter("Embalming_1", sequence =>
		{
			forward = Stations.Trace(sequence, Tool.Scalpel, 5, At(-2f, -1f), At(2f, -1f));
			backward = Stations.Trace(sequence, Tool.Thread, 5, At(-2f, 1f), At(0f, 1f), At(2f, 1f));
			next = Next(sequence);
		});

		// Thread along the scalpel's path does nothing, since the forward trace wants the scalpel.
		StationPlay.PressButton(Tool.Thread);
		StationPlay.Drag(At(-2f, -1f), At(-1f, -1f), At(0f, -1f), At(1f, -1f), At(2f, -1f));
		Assert.True(forward.gameObject.activeSelf);

		StationPlay.PressButton(Tool.Scalpel);
		// This drag skips (-1, -1) and the trace keeps running; the next drag starts at (-1, -1),
		// runs to the end and completes it.
		StationPlay.Drag(At(-2f, -1f), At(0f, -1f), At(1f, -1f), At(2f, -1f));
		Assert.True(forward.gameObject.activeSelf);
		StationPlay.Drag(At(-1f, -1f), At(0f, -1f), At(1f, -1f), At(2f, -1f));
		Assert.False(forward.gameObject.activeSelf);
		Assert.True(backward.gameObject.activeSelf);

		StationPlay.PressButton(Tool.Thread);
		// The thread trace is run from its last point back to its first, and it still completes.
		StationPlay.Drag(At(2f, 1f), At(1f, 1f), At(0f, 1f), At(-1f, 1f), At(-2f, 1f));
		Assert.True(next.gameObject.activeSelf);
	}

	[Fact]
	public void BlockingTextCoversTheStationAndAdvancesOnClicksASecondApart()
	{
		ButtonPressSequence next = null;
		StationController station = StationPlay.Enter("Embalming_1", sequence =>
		{
			Stations.Blocking(sequence, "The family asked for an open casket.", "Begin when you are ready.");
			next = Next(sequence);
		});
		// While the text blocks, the fade image is enabled at the station's FadeAmount alpha and
		// the first text shows.
		Assert.True(station.Fade.enabled);
		Assert.Equal(station.FadeAmount, station.Fade.color.a);
		Assert.Equal("The family asked for an open casket.", station.InfoText.text);

		// A press on the sponge button does not take the tool; it counts as a click and moves on
		// to the second text.
		StationPlay.PressButton(Tool.Sponge);
		Assert.Equal(Tool.None, StationPlay.Holding);
		Assert.Equal("Begin when you are ready.", station.InfoText.text);
		// A click right after the previous one is ignored; once a second has passed, the next
		// click ends the blocking text.
		StationPlay.ClickAt(Vector2.zero);
		Assert.False(next.gameObject.activeSelf);

		Host.Run(1f);
		StationPlay.ClickAt(Vector2.zero);
		Assert.True(next.gameObject.activeSelf);
		// Ending turns the fade fully off, its raycast target included, so clicks reach the
		// station again.
		Assert.False(station.Fade.enabled);
		Assert.Equal(0f, station.Fade.color.a);
		Assert.False(station.Fade.raycastTarget);
	}

	[Fact]
	public void ACollectionCompletesOnceAllItsActionsHave()
	{
		ClickSequence click = null;
		ClickAndHoldSequence hold = null;
		ButtonPressSequence next = null;
		StationPlay.Enter("Embalming_1", sequence =>
		{
			Stations.Collection(sequence, collection =>
			{
				click = Stations.Click(collection, Tool.Scalpel, At(-1f, -2f));
				hold = Stations.Hold(collection, Tool.Trocar, At(1f, -2f), 0.5f);
			});
			next = Next(sequence);
		});
		// Both actions in the collection are active at the same time, not one after another.
		Assert.True(click.gameObject.activeSelf && hold.gameObject.activeSelf);

		StationPlay.PressButton(Tool.Scalpel);
		StationPlay.ClickAt(At(-1f, -2f));
		// The click finishes on its own, but the collection, and so the next action, waits for the
		// hold.
		Assert.False(click.gameObject.activeSelf);
		Assert.False(next.gameObject.activeSelf);

		StationPlay.PressButton(Tool.Trocar);
		StationPlay.MoveTo(At(1f, -2f));
		StationPlay.Down();
		// 0.7 s is past the 0.5 s hold time, which finishes the last member and with it the
		// collection.
		Host.Run(0.7f);
		StationPlay.Up();
		Assert.True(next.gameObject.activeSelf);
		Assert.True(StationPlay.NoErrors());
	}
}
