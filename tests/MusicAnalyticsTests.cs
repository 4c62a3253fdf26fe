/*
 * Drives the music and analytics managers of a booted test game and checks what they produce. The
 * music test loads small scenes whose only object fires an FMOD music event on start, then reads
 * the event instances the RuntimeManager records. The analytics tests call AnalyticsManager
 * methods, advance simulated time with Host.Run and read back the payloads captured in
 * UnityAnalytics.Events. Every test calls TestGame.Boot first, so the managers exist before
 * ManagerLocator is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FMOD.Studio;
using FMODUnity;
using SoldeNix;
using UnityEngine;
using Xunit;
using UnityAnalytics = UnityEngine.Analytics.Analytics;

/// <summary>J27 music through the MusicManager, and J28 analytics through the AnalyticsManager.</summary>
public class MusicAnalyticsTests
{
	/// <summary>
	/// Loads the scene additively with a new object whose FireFmodMusicEventOnStart is set to the
	/// track, and asserts that the load succeeded. It then returns the newest instance the
	/// RuntimeManager recorded, which is the one the component is expected to have started during
	/// the load.
	/// </summary>
	private static EventInstance PlayTrackInScene(string scene, FireFmodMusicEventOnStart.Track track)
	{
		Assert.True(SharedScenes.LoadAdditive(scene, () => new GameObject("Music").AddComponent<FireFmodMusicEventOnStart>().MusicTrack = track));
		return RuntimeManager.Instances.Last();
	}

	[Fact]
	public void ATrackPlaysOnStartAndOnlyAnotherOneReplacesIt()
	{
		TestGame.Boot();
		EventInstance prepRoom = PlayTrackInScene("MusicA", FireFmodMusicEventOnStart.Track.Track02);
		Assert.Equal("event:/Music/PrepRoom", prepRoom.Path);
		Assert.Equal(PLAYBACK_STATE.PLAYING, prepRoom.PlaybackState);

		// Counting instances first shows two things: a second scene asking for the same track does
		// not make a new instance, and neither does posting the playing path directly. StartCount
		// staying at 1 shows the current instance is not restarted either.
		int made = RuntimeManager.Instances.Count;
		PlayTrackInScene("MusicB", FireFmodMusicEventOnStart.Track.Track02);
		ManagerLocator.Music.PostMusicEvent("event:/Music/PrepRoom");
		Assert.Equal(made, RuntimeManager.Instances.Count);
		Assert.Equal(1, prepRoom.StartCount);

		// ApplyParameter acts on the instance now playing, so the value is read back from
		// prepRoom's recorded parameters.
		ManagerLocator.Music.ApplyParameter("Vocals", 1f);
		Assert.Equal(1f, prepRoom.Parameters["Vocals"]);

		// A different track replaces the current one: the new instance plays, and the old one is
		// stopped and released.
		EventInstance ending = PlayTrackInScene("MusicC", FireFmodMusicEventOnStart.Track.Track04);
		Assert.Equal("event:/Music/EndingSong", ending.Path);
		Assert.Equal(PLAYBACK_STATE.PLAYING, ending.PlaybackState);
		Assert.Equal(PLAYBACK_STATE.STOPPED, prepRoom.PlaybackState);
		Assert.True(prepRoom.Released);
	}

	/// <summary>
	/// Payloads of every captured event with this name, kept in the order they were sent.
	/// </summary>
	private static List<Dictionary<string, object>> Sent(string name)
	{
		return UnityAnalytics.Events.Where(e => e.Key == name).Select(e => e.Value).ToList();
	}

	[Fact]
	public void TheDesktopEventCarriesItsTimesThenTheSectionCloses()
	{
		TestGame.Boot();
		AnalyticsManager analytics = ManagerLocator.Analytics;
		analytics.StartSceneTimer("Desktop");
		analytics.SendEmailCount(new[] { "Welcome", "Invoice" }, 1);
		analytics.StartReadingEmailThread("Welcome");
		// Welcome is read for 0.5 s, then switching to Invoice closes its time. Invoice's 0.25 s
		// is closed by EndDesktop, so the scene time is 0.5 + 0.25 = 0.75.
		Host.Run(0.5f);
		analytics.StartReadingEmailThread("Invoice");
		Host.Run(0.25f);
		analytics.EmailTabClicked();
		analytics.EarlyExit();
		analytics.EndDesktop(3, 2);

		Dictionary<string, object> desktop = Sent("DayEvent_Desktop").Single();
		Assert.Equal("Day 3", desktop["Day"]);
		// Simulated times are matched to within 0.04 s rather than exactly.
		Assert.Equal(0.75f, (float)desktop["SceneTime"], 0.04f);
		Assert.Equal(0.5f, (float)desktop["EmailThread_Welcome"], 0.04f);
		Assert.Equal(0.25f, (float)desktop["EmailThread_Invoice"], 0.04f);
		Assert.Equal(true, desktop["Tab"]);
		Assert.Equal(true, desktop["DesktopEarlyExit"]);
		Dictionary<string, object> section = Sent("SectionComplete").Single();
		// SectionComplete repeats the day, the part and the same SceneTime value sent with the
		// desktop event.
		Assert.Equal(new object[] { 3, 2, desktop["SceneTime"] }, new[] { section["Day"], section["Part"], section["SceneTime"] });

		// A second EndDesktop without a new StartSceneTimer sends nothing, so each started timer
		// is ended only once.
		analytics.EndDesktop(3, 2);
		Assert.Single(Sent("DayEvent_Desktop"));
		// After a restart with no threads, tab click or early exit, the payload has only the four
		// fixed keys and both flags are false. So the thread times and flags do not carry over
		// from the previous send.
		analytics.StartSceneTimer("Desktop");
		analytics.EndDesktop(3, 3);
		Assert.Equal(new[] { "Day", "SceneTime", "Tab", "DesktopEarlyExit" }, Sent("DayEvent_Desktop")[1].Keys);
		Assert.Equal(false, Sent("DayEvent_Desktop")[1]["Tab"]);
		Assert.Equal(false, Sent("DayEvent_Desktop")[1]["DesktopEarlyExit"]);
	}

	[Fact]
	public void EachEndSendsOnlyForItsOwnTimerLabel()
	{
		TestGame.Boot();
		AnalyticsManager analytics = ManagerLocator.Analytics;
		// Each row pairs a timer label with the event its end sends and the end method itself, so
		// one loop can check every pairing.
		var ends = new (string Label, string Event, Action<int, int> End)[]
		{
			("PrepRoom", "DayEvent_PrepRoomStart", analytics.EndPrepRoomStart),
			("Desktop", "DayEvent_Desktop", analytics.EndDesktop),
			("Station", "DayEvent_Station", analytics.EndStation),
			("Viewing", "DayEvent_ViewingRoom", analytics.EndPrepRoomViewing)
		};
		foreach (var timer in ends)
		{
			analytics.StartSceneTimer(timer.Label);
			if (timer.Label == "Viewing")
			{
				// Only the viewing timer gets NPCs: Ada and Ben are listed as present and only Ben
				// is spoken to, so the two per-NPC flags differ.
				analytics.SendNPCLine(new List<string> { "Ada", "Ben" });
				analytics.SpeakWithNPC("Ben");
			}
			Host.Run(0.2f);
			// Every other end is called while this label's timer runs, and none of the four day
			// events may be sent by them.
			foreach (var other in ends.Where(e => e.Label != timer.Label))
			{
				other.End(2, 1);
			}
			Assert.Empty(ends.SelectMany(e => Sent(e.Event)));
			// Only the matching end sends, with day 2 part 4 and about 0.2 s elapsed. Exactly one
			// SectionComplete follows, carrying part 4.
			timer.End(2, 4);
			Dictionary<string, object> sent = Sent(timer.Event).Single();
			Assert.Equal("Day 2", sent["Day"]);
			Assert.Equal(0.2f, (float)sent["SceneTime"], 0.04f);
			Assert.Equal(4, Sent("SectionComplete").Single()["Part"]);
			if (timer.Label == "Viewing")
			{
				Assert.Equal(false, sent["NPCName_Ada"]);
				Assert.Equal(true, sent["NPCName_Ben"]);
			}
			// Clearing the captured events lets each iteration's Single checks see only that
			// iteration's sends.
			UnityAnalytics.Events.Clear();
		}
	}

	/// <summary>Settings goes out with a new game (MenuTests) and SuicideChoice with the answer (DesktopTests).</summary>
	[Fact]
	public void TheSystemEventListsTheMachinesSpecs()
	{
		TestGame.Boot();
		// Boot sends exactly one System event, with exactly these keys in this order.
		Assert.Equal(new[] { "OperatingSystem", "GraphicsDeviceVendor", "GraphicsDeviceName", "SystemMemorySize", "ProcessorType" }, Sent("System").Single().Keys);
	}

	[Fact]
	public void TheResourcesEventGoesOutEvery360Seconds()
	{
		TestGame.Boot();
		// Boot itself sends the first Resources event. After 350 s in 1 s steps there is still
		// only one; by 365 s there is a second, reporting Splash as the active scene; 360 s later
		// there is a third.
		Assert.Single(Sent("Resources"));
		Host.Run(350f, 1f);
		Assert.Single(Sent("Resources"));
		Host.Run(15f, 1f);
		Assert.Equal(2, Sent("Resources").Count);
		Assert.Equal("Splash", Sent("Resources")[1]["CurrentActiveScene"]);
		Host.Run(360f, 1f);
		Assert.Equal(3, Sent("Resources").Count);
	}
}
