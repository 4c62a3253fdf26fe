/*
 * The tests follow loads frame by frame with Timeline, which records the first Time.time each step
 * of a Loading screen is seen, and then compare the gaps between steps. Other tests cover the
 * scene cache's eviction through SharedScenes and the Cancel button's pause rules. The rest cover
 * the debug menu's route to the desktop and the timed returns from Credits and ThankYou to Splash.
 */
using System;
using System.Linq;
using SoldeNix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

/// <summary>J11, J12 and J14: the loading screen, the pause and debug menus, credits and thank-you.</summary>
public class FlowTests
{
	/// <summary>When (Time.time) each step of one loading screen was seen, checked frame by frame; -1 if never.</summary>
	private sealed class Timeline
	{
		/// <summary>
		/// Each mark starts at -1 and is set at the first frame its condition holds, so later
		/// frames never move it.
		/// </summary>
		public float Began = -1, Opaque = -1, PreviousGone = -1, NextLoaded = -1, TextBegan = -1, TextShown = -1, FadeIn = -1, Clear = -1, LoadingGone = -1;
		public string ActiveAtFadeIn;

		private static void Mark(ref float when, bool seen)
		{
			// Writes only while the mark is still unset, and the ref parameter lets one helper
			// fill any of the fields.
			if (when < 0 && seen) when = Time.time;
		}

		/// <summary>Starts a load from <paramref name="previous"/> to <paramref name="next"/> and follows it until Loading is gone.</summary>
		public static Timeline Record(string previous, string next, Action start)
		{
			Timeline t = new Timeline();
			OverlayManager overlay = ManagerLocator.Overlay;
			Image background = overlay.FadeContainer.GetComponentInChildren<Image>(true);
			Text text = overlay.FadeContainer.GetComponentInChildren<Text>(true);
			// The handler is added before start runs, so a fade-in in the first frames of the load
			// is still caught.
			overlay.FadeInSceneEvent += () =>
			{
				t.FadeIn = Time.time;
				t.ActiveAtFadeIn = SceneManager.GetActiveScene().name;
			};
			start();
			Assert.True(Host.RunUntil(() =>
			{
				string[] scenes = TestGame.LoadedScenes();
				bool loading = scenes.Contains("Loading");
				// Later conditions depend on Began, so states from before this load, such as the
				// previous scene already being absent, are not counted.
				Mark(ref t.Began, loading && overlay.FadeContainer.activeSelf && background.color.a < 1f);
				Mark(ref t.Opaque, t.Began >= 0 && background.color.a == 1f);
				Mark(ref t.PreviousGone, t.Began >= 0 && !scenes.Contains(previous));
				Mark(ref t.NextLoaded, t.Began >= 0 && scenes.Contains(next));
				// The text steps depend on Opaque, so the text counts only once the background has
				// fully covered the screen.
				Mark(ref t.TextBegan, t.Opaque >= 0 && text.color.a < 1f);
				Mark(ref t.TextShown, t.TextBegan >= 0 && text.color.a == 1f);
				// Clear depends on FadeIn, so the transparent background from before the load is
				// not taken as the end.
				Mark(ref t.Clear, t.FadeIn >= 0 && !overlay.FadeContainer.activeSelf && background.color.a == 0f);
				Mark(ref t.LoadingGone, t.Began >= 0 && !loading);
				return t.LoadingGone >= 0;
			}, 6000));
			return t;
		}
	}

	private static GameObject Root(string scene)
	{
		// Single throws unless the scene has exactly one root object.
		return SceneManager.GetSceneByName(scene).GetRootGameObjects().Single();
	}

	[Fact]
	public void TheLoadingScreenRunsItsStepsInOrder()
	{
		TestGame.Boot();
		LoadProbe.Stand("PrepRoom");
		Timeline t = Timeline.Record("Splash", "PrepRoom", () => Program.Press(Menus.NewGame));

		// Expected order: the background turns opaque in about a second, and the previous scene is
		// gone 0.01 to 0.02 s later, in the same frame the text starts fading in. The next scene
		// loads before the text is fully shown, which takes about a second. After about four more
		// seconds the fade-in starts, the screen clears a second later, and Loading is gone in
		// that same frame.
		Assert.InRange(t.Opaque - t.Began, 0.95f, 1.05f);
		Assert.InRange(t.PreviousGone - t.Opaque, 0.01f, 0.02f);
		Assert.Equal(t.PreviousGone, t.TextBegan);
		Assert.InRange(t.NextLoaded, t.PreviousGone + 0.01f, t.TextShown);
		Assert.InRange(t.TextShown - t.TextBegan, 0.95f, 1.05f);
		Assert.InRange(t.FadeIn - t.TextShown, 3.99f, 4.05f);
		Assert.Equal("PrepRoom", t.ActiveAtFadeIn);
		Assert.InRange(t.Clear - t.FadeIn, 0.95f, 1.05f);
		Assert.Equal(t.Clear, t.LoadingGone);
		Assert.Equal(new[] { "PrepRoom" }, TestGame.LoadedScenes());
		Assert.Equal(0f, ManagerLocator.Overlay.FadeContainer.GetComponentInChildren<Text>(true).color.a);
	}

	[Fact]
	public void AFullSceneCacheUnloadsItsOldestSceneForTheNext()
	{
		TestGame.Boot();
		// After seven loads only Cached2 to Cached7 remain loaded.
		string[] cached = Enumerable.Range(1, 7).Select(i => "Cached" + i).ToArray();
		foreach (string scene in cached)
		{
			Assert.True(SharedScenes.LoadAdditive(scene, () => new GameObject(scene)));
		}
		Assert.Equal(cached.Skip(1), TestGame.LoadedScenes());

		// Unloading Cached2 by hand frees a place, so loading it again keeps Cached3 to Cached7
		// and adds Cached2 at the end.
		ManagerLocator.SceneManager.UnloadScene("Cached2");
		Assert.True(SharedScenes.LoadAdditive("Cached2", () => new GameObject("Cached2")));
		Assert.Equal(cached.Skip(2).Append("Cached2"), TestGame.LoadedScenes());
	}

	[Fact]
	public void CancelPausesOutsideSplashAndLoadingAndExitGoesBackToTheMenu()
	{
		TestGame.Boot();
		OverlayManager overlay = ManagerLocator.Overlay;
		// Cancel does nothing on Splash or during Loading. In the room a first Cancel pauses and
		// opens the menu, and a second closes both.
		Play.Tap("Cancel");
		Assert.False(overlay.IsPaused);

		LoadProbe.Stand("PrepRoom");
		Program.Press(Menus.NewGame);
		Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Loading"));
		Play.Tap("Cancel");
		Assert.False(overlay.IsPaused);
		Assert.True(Host.RunUntil(() => TestGame.LoadedScenes().SequenceEqual(new[] { "PrepRoom" })));

		Play.Tap("Cancel");
		Assert.True(overlay.IsPaused && overlay.PauseMenu.activeSelf);
		Play.Tap("Cancel");
		Assert.False(overlay.IsPaused || overlay.PauseMenu.activeSelf);
		Play.Tap("Cancel");
		// ExitToMainMenu unpauses at once and then loads back to Splash with the main menu up.
		Program.Press(Play.PauseButton("ExitToMainMenu"));
		Assert.False(overlay.IsPaused || overlay.PauseMenu.activeSelf);
		Assert.True(Host.RunUntil(() => TestGame.LoadedScenes().SequenceEqual(new[] { "Splash" }) && Program.MainMenuIsUp()));
		Assert.Equal("Splash", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void TheDebugMenuOpensTheDesktopWithItsTestEmails()
	{
		Play.EnterRoom();
		Play.Tap("Cancel");
		Program.Press(Play.PauseButton("Debug"));
		// The debug menu's option opens Desktop_1 with its own two test threads, shown as previews
		// in the same order.
		DebugMenuOptions debug = ManagerLocator.Overlay.DebugMenu.GetComponentInChildren<DebugMenuOptions>();
		Assert.True(debug.isActiveAndEnabled);
		Program.Press(debug.GetComponent<Button>());

		Assert.True(Host.RunUntil(() => TestGame.LoadedScenes().SequenceEqual(new[] { "Desktop_1" })));
		Assert.False(ManagerLocator.Overlay.IsPaused || ManagerLocator.Overlay.PauseMenu.activeSelf || ManagerLocator.Overlay.DebugMenu.activeSelf);
		Assert.Equal(2, debug.EmailsTest.Threads.Count);
		Assert.Equal(debug.EmailsTest.Threads, DesktopViewController.Instance.EmailListParent.GetComponentsInChildren<EmailPreview>().Select(preview => preview.EmailThreadAsset));
	}

	[Fact]
	public void CreditsReturnToSplashAfterCreditsTimeThroughAShortLoad()
	{
		TestGame.Boot();
		// Loading is started directly with Credits as the target and an empty text, so the
		// recorded load never shows text.
		Assert.True(ManagerLocator.SceneManager.LoadSceneAdditiveAsync("Loading", LoadingViewController.CreateLoadingData("Credits", string.Empty, Color.white, Color.white, null)));
		Assert.True(Host.RunUntil(() => SceneManager.GetSceneByName("Credits").isLoaded && Root("Credits").GetComponent<CreditsViewController>().Initialized));
		CreditsViewController credits = Root("Credits").GetComponent<CreditsViewController>();
		float shown = Time.time;
		Assert.True(Host.RunUntil(() => TestGame.LoadedScenes().SequenceEqual(new[] { "Credits" })));
		// Running all but the last two seconds of CreditsTime leaves Credits as the only scene.
		// The automatic load to Splash then starts about CreditsTime after the credits appeared.
		Host.Run(credits.CreditsTime - 2f, 0.1f);
		Assert.Equal(new[] { "Credits" }, TestGame.LoadedScenes());

		Timeline t = Timeline.Record("Credits", "Splash", () => { });
		Assert.InRange(t.Began - shown, credits.CreditsTime - 0.1f, credits.CreditsTime + 0.2f);
		Assert.Equal(-1, t.TextBegan);
		// Without text, the load goes from opaque to fade-in in about 0.2 s instead of running the
		// text steps and the wait.
		Assert.InRange(t.FadeIn - t.Opaque, 0.19f, 0.24f);
		Assert.Equal("Splash", t.ActiveAtFadeIn);
		Assert.True(Program.MainMenuIsUp());
		Assert.Equal(new[] { "Splash" }, TestGame.LoadedScenes());
	}

	[Fact]
	public void ThankYouResetsProgressAndReturnsToSplashInTimeOrOnAnyKey()
	{
		// Continuing a day 10 save shows ThankYou and resets progress to 1-1 at once. Loading
		// starts about TimeToAutoContinue later, while in the second round a space press starts it
		// immediately.
		TestGame.BootWithSave(10, 1);
		Program.Press(Menus.Continue);
		Assert.True(Host.RunUntil(() => ThankYouViewController.HasInstance && ThankYouViewController.Instance.Initialized));
		float shown = Time.time;
		Assert.Equal("1-1", GameState.GetStateIdentifier());
		Assert.True(Host.RunUntil(() => TestGame.LoadedScenes().SequenceEqual(new[] { "ThankYou" })));
		Assert.True(Host.RunUntil(() => ManagerLocator.SceneManager.IsSceneLoading("Loading")));
		Assert.InRange(Time.time - shown, ThankYouViewController.Instance.TimeToAutoContinue - 0.01f, ThankYouViewController.Instance.TimeToAutoContinue + 0.05f);
		Assert.True(Host.RunUntil(() => TestGame.LoadedScenes().SequenceEqual(new[] { "Splash" }) && Program.MainMenuIsUp()));

		Program.Press(Menus.Continue);
		Assert.True(Host.RunUntil(() => TestGame.LoadedScenes().SequenceEqual(new[] { "ThankYou" })));
		Host.SetButton("space", true);
		Host.Step();
		Host.SetButton("space", false);
		Assert.True(ManagerLocator.SceneManager.IsSceneLoading("Loading"));
		Assert.True(Host.RunUntil(() => TestGame.LoadedScenes().SequenceEqual(new[] { "Splash" }) && Program.MainMenuIsUp()));
	}
}
