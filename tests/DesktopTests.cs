/*
 * The tests reach the day's desktop the way play does: they continue a save, wait for the room to
 * finish loading, then use the room's computer so the Loading flow brings in the desktop scene.
 * They read email previews and full views from the view controller, press buttons through Program
 * and advance time with Host. The analytics manager's private reading timers are read by
 * reflection, and the recorded analytics events are checked too. Answering a thread changes the
 * day and part in GameState. EnterRoom then follows the load back into the prep room so the outfit
 * and loaded scenes can be checked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SoldeNix;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>J20-J23: the desktop reached from the room's computer with the day's mail: the list, reading, answering, tabs and the alert.</summary>
public class DesktopTests
{
	/// <summary>
	/// This subject is longer than a preview shows, so the list keeps its first 47 characters,
	/// trims trailing spaces and adds an ellipsis.
	/// </summary>
	private const string LongSubject = "Please collect Mr. Hollis from the county hospital before noon today";
	/// <summary>The UI events' GUIDs (FMODConstants is internal to the game).</summary>
	private static readonly Guid MouseDown = new Guid("24a50c1a-4ea8-47a7-a04c-44fffcbc385f"), Notification = new Guid("d6e2a6e1-d735-4e75-9c3a-847fc61ad750");
	/// <summary>
	/// Tab button colours for the front tab and for the others, compared exactly with the Image
	/// colours.
	/// </summary>
	private static readonly Color Selected = new Color(0.9764706f, 0.96862745f, 0.9529412f), Deselected = new Color(0.9019608f, 0.9019608f, 0.9019608f);

	/// <summary>Continues a save at the day (part 1) with the mouse on the screen; the player's arrival at the room's
	/// computer takes its mail to the day's desktop through the Loading flow.</summary>
	public static DesktopViewController OpenDesktop(int day = 1, bool mobile = false)
	{
		// The callback runs before the boot, so the platform and the mouse position are already
		// set when the game starts. The cursor test depends on the mouse starting at (960, 540).
		TestGame.BootWithSave(day, 1, () =>
		{
			if (mobile) Application.platform = RuntimePlatform.Android;
			Host.MousePosition = new Vector3(960, 540);
		});
		Program.Press(Menus.Continue);
		Assert.True(Host.RunUntil(() => RoomController.HasInstance && RoomController.Instance.Initialized && !ManagerLocator.Overlay.IsOnLoadingScene()));
		Use<InteractiveComputer>();
		// Mobile uses a single Desktop scene, while other platforms load one per day, so day 1
		// gives Desktop_1.
		string scene = mobile ? "Desktop" : "Desktop_" + day;
		Assert.True(Host.RunUntil(() => TestGame.LoadedScenes().SequenceEqual(new[] { scene })));
		Assert.True(DesktopViewController.Instance.Initialized);
		return DesktopViewController.Instance;
	}

	/// <summary>The player's arrival at the room's interactive of the type.</summary>
	public static void Use<T>() where T : InteractiveDestination
	{
		// Only the first component found is used; if the room has none, the index throws.
		ObjectUtilities.FindAllComponentsOfType<T>()[0].OnPlayerArrival();
	}

	private static EmailPreview[] Previews(DesktopViewController view)
	{
		return view.EmailListParent.GetComponentsInChildren<EmailPreview>();
	}

	private static EmailFullView[] FullViews(DesktopViewController view)
	{
		return view.EmailFull.GetComponentsInChildren<EmailFullView>();
	}

	private static object Field(object target, string name)
	{
		// Reads an instance field by name, public or not. A wrong name makes GetField return null,
		// and GetValue then throws.
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
	}

	/// <summary>The analytics manager's email entries: thread name, reading time and whether it is the response thread.</summary>
	private static (string Name, float Time, bool Response)[] EmailEntries()
	{
		// The private list is read as a non-generic IEnumerable, so its element type need not be
		// known here. Each entry's three fields are pulled out by name.
		return ((IEnumerable)Field(ManagerLocator.Analytics, "m_emailsRead")).Cast<object>()
			.Select(e => ((string)Field(e, "m_emailThreadName"), (float)Field(e, "m_emailTime"), (bool)Field(e, "m_isReponseEmail"))).ToArray();
	}

	/// <summary>Runs until the Loading flow has taken the game from the desktop into the room.</summary>
	private static void EnterRoom(string room)
	{
		Assert.True(Host.RunUntil(() => RoomController.HasInstance && RoomController.Instance.Initialized && !ManagerLocator.Overlay.IsOnLoadingScene()));
		// A room load leaves exactly two scenes: the room and its state scene, for example
		// PrepRoom and PrepRoom_1-2.
		Assert.Equal(new[] { room, room + "_" + GameState.GetStateIdentifier() }, TestGame.LoadedScenes());
	}

	private static Dictionary<string, object> LastEvent(string name)
	{
		return Analytics.Events.Last(e => e.Key == name).Value;
	}

	private static int Played(Guid sound)
	{
		// Counts only the played instances whose StartCount is 1.
		return TestGame.Played(sound).Count(i => i.StartCount == 1);
	}

	private static Sprite CursorSprite()
	{
		return ManagerLocator.Overlay.Cursor.GetComponent<Image>().sprite;
	}

	[Fact]
	public void TheListShowsOnePreviewPerThreadAndTheFirstThreadInFull()
	{
		DesktopViewController view = OpenDesktop();

		EmailPreview[] previews = Previews(view);
		Assert.Equal(new[] { "Bell Casket Supply", "County Coroner", "Trade Journal" }, previews.Select(p => p.From.text));
		// The previews are not in date order: 03/01, then 03/02, then 02/27.
		Assert.Equal(new[] { "03/01/2015", "03/02/2015", "02/27/2015" }, previews.Select(p => p.Date.text));
		Assert.Equal(new[] { false, true, false }, previews.Select(p => p.ImportantFlag.gameObject.activeSelf));
		Assert.Equal("Your order has shipped", previews[0].Subject.text);
		Assert.Equal(LongSubject.Substring(0, 47).TrimEnd() + "...", previews[1].Subject.text);
		// The first preview is selected in the event system as soon as the desktop opens.
		Assert.Equal(previews[0].gameObject, EventSystem.current.currentSelectedGameObject);

		EmailFullView full = Assert.Single(FullViews(view));
		Assert.Equal("Two oak caskets, arriving Thursday.", full.Body.text);
		Assert.False(full.Response.activeSelf);

		// Each thread gets an analytics entry when the desktop opens, read or not, and only the
		// second is flagged as the response thread.
		Assert.Equal(new[] { ("Supplies", false), ("NewCase", true), ("Newsletter", false) }, EmailEntries().Select(e => (e.Name, e.Response)));
	}

	[Fact]
	public void TheDesktopCursorIsSetOnlyOverTheScreen()
	{
		DesktopViewController view = OpenDesktop();
		// Over the screen, the cursor uses the desktop texture. At x 100 the sprite is cleared and
		// a click plays no mouse-down sound; back at (300, 200) the texture returns and a press
		// plays the sound once.
		Assert.Same(view.DesktopCursorImage, CursorSprite().texture);

		Host.MousePosition = new Vector3(100, 540);
		Host.Step();
		Assert.Null(CursorSprite());
		Host.SetMouseButton(0, true);
		Host.Step();
		Host.SetMouseButton(0, false);
		Host.Step();
		Assert.Equal(0, Played(MouseDown));

		Host.MousePosition = new Vector3(300, 200);
		Host.Step();
		Assert.Same(view.DesktopCursorImage, CursorSprite().texture);
		Host.SetMouseButton(0, true);
		Host.Step();
		Assert.Equal(1, Played(MouseDown));
	}

	[Fact]
	public void ClickingAPreviewShowsItsWholeThreadAndTimesIt()
	{
		DesktopViewController view = OpenDesktop();
		// Only the thread on display is timed: one second of play adds about one second to entry
		// 0.
		float first = EmailEntries()[0].Time;
		Host.Run(1f);
		Assert.InRange(EmailEntries()[0].Time - first, 0.95f, 1.05f);
		// Pressing the second preview shows its whole thread, one full view per message. Only the
		// first view has a response block, which shows the accept button alone.
		Program.Press(Previews(view)[1].GetComponent<Button>());
		Host.Step();

		EmailFullView[] full = FullViews(view);
		Assert.Equal(new[] { LongSubject, "Re: Mr. Hollis" }, full.Select(f => f.Subject.text));
		Assert.Equal(new[] { "March 2, 9:05 AM", "March 2, 1:30 PM" }, full.Select(f => f.Date.text));
		Assert.Equal(new[] { true, false }, full.Select(f => f.Response.activeSelf));
		Assert.Equal("I'll take him", full[0].AcceptButton.GetComponentInChildren<Text>().text);
		Assert.False(full[0].DeclineButton.activeSelf);

		// Once the second thread is displayed its timer runs, while the third thread, never shown,
		// stays at 0.
		float before = EmailEntries()[1].Time;
		Host.Run(1f);
		Assert.InRange(EmailEntries()[1].Time - before, 0.95f, 1.05f);
		Assert.Equal(0f, EmailEntries()[2].Time);
	}

	[Fact]
	public void OnMobileTheListSlidesAwayAndBack()
	{
		DesktopViewController view = OpenDesktop(mobile: true);
		RectTransform slider = (RectTransform)view.RectSlider.transform;
		EmailPreview[] previews = Previews(view);
		// On mobile every preview shows its divider except the last.
		Assert.Equal(new[] { true, true, false }, previews.Select(p => p.GetComponentsInChildren<Image>(true).Single(i => i.name == "Divider").gameObject.activeSelf));

		Program.Press(previews[2].GetComponent<Button>());
		Host.Run(0.5f);
		// Choosing a preview slides the panel 1920 to the left within half a second, and Back
		// slides it back to 0.
		Assert.Equal(-1920f, slider.anchoredPosition.x);
		Assert.Equal("Ten tips for a calmer service.", Assert.Single(FullViews(view)).Body.text);

		Program.Press(view.BackButton);
		Host.Run(0.5f);
		Assert.Equal(0f, slider.anchoredPosition.x);
	}

	[Fact]
	public void AcceptingLeadsToTheThreadsPartWhoseStationEndsInPartThree()
	{
		DesktopViewController view = OpenDesktop();
		Program.Press(Previews(view)[1].GetComponent<Button>());
		Host.Run(0.5f);
		// Accepting moves the state from 1-1 to 1-2 at once. The desktop event records day 1, no
		// tab click, no early exit, and about the half second the thread was shown.
		Program.Press(FullViews(view)[0].AcceptButton.GetComponent<Button>());

		Assert.Equal("1-2", GameState.GetStateIdentifier());
		Assert.False(GameState.SuicideSelected);
		Dictionary<string, object> desktop = LastEvent("DayEvent_Desktop");
		Assert.Equal("Day 1", desktop["Day"]);
		Assert.Equal(false, desktop["Tab"]);
		Assert.Equal(false, desktop["DesktopEarlyExit"]);
		Assert.InRange((float)desktop["EmailThread_NewCase"], 0.45f, 0.55f);
		Assert.Equal(1, LastEvent("SectionComplete")["Part"]);
		Assert.DoesNotContain(Analytics.Events, e => e.Key == "SuicideChoice");

		EnterRoom("PrepRoom");
		Assert.Equal(PlayerManager.PlayerOutfit.Embalming, PlayerManager.LastOutfit);
		// The analytics scene entry is read through two private fields; after accepting, its key
		// is Station.
		Assert.Equal("Station", Field(Field(ManagerLocator.Analytics, "m_sceneEntry"), "key"));

		// Using the cadaver starts the station. A click, the sponge button and a second click
		// finish it, and the load back to the room raises the part to 3.
		Use<InteractiveCadaver>();
		Assert.True(Host.RunUntil(StationPlay.Arrived));
		Host.Run(1f);
		StationPlay.ClickAt(Vector2.zero);
		StationPlay.PressButton(StationCursor.StationButtonType.Sponge);
		StationPlay.ClickAt(Vector2.zero);
		EnterRoom("PrepRoom");
		Assert.Equal("1-3", GameState.GetStateIdentifier());
		Assert.Equal("Day 1", LastEvent("DayEvent_Station")["Day"]);
	}

	[Theory]
	[InlineData(true, 6, "Selected_True")]
	[InlineData(false, 2, "Selected_False")]
	public void OnTheSuicideDayTheAnswerIsRecorded(bool accept, int part, string choice)
	{
		// Day 5's second thread has both an accept and a decline button. Accepting leads to part 6
		// and declining to part 2, and the choice goes into the SuicideChoice event and the save's
		// SuicideOk.
		DesktopViewController view = OpenDesktop(day: 5);
		Program.Press(Previews(view)[1].GetComponent<Button>());
		Host.Step();
		EmailFullView full = FullViews(view)[0];
		Program.Press((accept ? full.AcceptButton : full.DeclineButton).GetComponent<Button>());

		Assert.Equal(accept, GameState.SuicideSelected);
		Assert.Equal("5-" + part, GameState.GetStateIdentifier());
		Assert.Equal(choice, LastEvent("SuicideChoice")["Suicide"]);
		EnterRoom("PrepRoom");
		Assert.Equal(PlayerManager.PlayerOutfit.Embalming, PlayerManager.LastOutfit);
		Assert.Equal(accept, ManagerLocator.Save.GameData.SuicideOk);
	}

	[Fact]
	public void ExitLeavesEarlyForTheRoom()
	{
		OpenDesktop(day: 3);
		// Exit leaves the desktop without an answer: the part stays at 1, the event marks an early
		// exit, and the player keeps the normal outfit.
		Program.Press(DesktopScenes.Exit);

		Assert.Equal("3-1", GameState.GetStateIdentifier());
		Assert.Equal(true, LastEvent("DayEvent_Desktop")["DesktopEarlyExit"]);
		EnterRoom("PrepRoom");
		Assert.Equal(PlayerManager.PlayerOutfit.Normal, PlayerManager.LastOutfit);
	}

	[Fact]
	public void ATabClickBringsItsTabToTheFrontAndIsRecorded()
	{
		OpenDesktop();
		Transform news = DesktopScenes.Tabs.Cast<Transform>().Single(t => t.name == "News");
		// The tab's last child holds its button. Pressing it makes News the last sibling, which is
		// drawn in front, and gives it the selected colour while the others turn the deselected
		// one.
		Program.Press(news.GetChild(news.childCount - 1).GetComponent<Button>());

		Assert.Equal(new[] { "Calendar", "Inbox", "News" }, DesktopScenes.Tabs.Cast<Transform>().Select(t => t.name));
		Assert.Equal(new[] { Deselected, Deselected, Selected }, DesktopScenes.Tabs.Cast<Transform>().Select(t => t.GetComponentsInChildren<Button>().Last().GetComponent<Image>().color));
		Program.Press(DesktopScenes.Exit);
		Assert.Equal(true, LastEvent("DayEvent_Desktop")["Tab"]);
	}

	[Fact]
	public void TheEmailAlertBouncesWithItsSound()
	{
		OpenDesktop();
		Animator icon = DesktopScenes.Alert.GetComponentInChildren<Animator>();
		Assert.Empty(icon.TriggerHistory);
		// Every BounceFrequency seconds the alert fires one Bounce trigger and plays one
		// notification sound.
		Host.Run(DesktopScenes.Alert.BounceFrequency);
		Assert.Equal(new[] { "Bounce" }, icon.TriggerHistory);
		Assert.Equal(1, Played(Notification));
		Host.Run(DesktopScenes.Alert.BounceFrequency);
		Assert.Equal(2, icon.TriggerHistory.Count);
		Assert.Equal(2, Played(Notification));
	}
}
