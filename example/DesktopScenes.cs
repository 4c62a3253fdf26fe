using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes the Desktop_&lt;day&gt; scenes (and the mobile "Desktop"): a monitor seen by an orthographic
/// camera, its tabs (the inbox with the email list and the thread view, news and calendar), a
/// log-off button and an email alert; and the Email, EmailThread and EmailList assets.
/// </summary>
public static class DesktopScenes
{
	public const int Days = 9;
	public static readonly Vector2 ScreenCentre = new Vector2(960, 540), ScreenSize = new Vector2(1500, 860);

	public static Button Exit;
	public static Transform Tabs;
	public static EmailAlert Alert;

	public static void Register()
	{
		for (int day = 1; day <= Days; day++)
		{
			Host.RegisterScene(Scenes.GetSceneNameFromEnum(Scenes.Scene.Desktop) + "_" + day, () => MakeDesktop(false));
		}
		Host.RegisterScene(Scenes.GetSceneNameFromEnum(Scenes.Scene.Desktop), () => MakeDesktop(true));
	}

	/// <summary>An email asset as Unity loads it: its fields, then OnEnable makes its Date.</summary>
	public static Email Email(string from, string subject, string body, DateTime date)
	{
		return Host.Asset<Email>(email =>
		{
			email.From = from;
			email.To = "Funeral Director";
			email.Subject = subject;
			email.Body = body;
			email.Year = date.Year;
			email.Month = date.Month;
			email.Day = date.Day;
			email.Hours = date.Hour;
			email.Minutes = date.Minute;
		});
	}

	/// <summary>A thread asset as Unity loads it: its fields, then OnEnable hooks up its answers.</summary>
	public static EmailThread Thread(string name, string accept, string decline, int nextDay, int nextPart, PlayerManager.PlayerOutfit outfit, params Email[] emails)
	{
		return Host.Asset<EmailThread>(thread =>
		{
			thread.name = name;
			thread.Emails.AddRange(emails);
			thread.AcceptResponse = accept;
			thread.DeclineResponse = decline;
			thread.NextDay = nextDay;
			thread.NextPart = nextPart;
			thread.Outfit = outfit;
		});
	}

	/// <summary>A day's mail, as its computer holds it: a delivery notice, the day's case (its answer leads to
	/// part 2 in the embalming outfit, and on the suicide day it may be declined) and a newsletter.</summary>
	public static EmailList Day(int day)
	{
		DateTime date = new DateTime(2015, 3, 1, 9, 5, 0).AddDays(day);
		return List(
			Thread("Supplies", null, null, 0, 0, PlayerManager.PlayerOutfit.None,
				Email("Bell Casket Supply", "Your order has shipped", "Two oak caskets, arriving Thursday.", date.AddHours(-17))),
			Thread("NewCase", "I'll take him", day == 5 ? "Send him elsewhere" : null, day, 2, PlayerManager.PlayerOutfit.Embalming,
				Email("County Coroner", "Please collect Mr. Hollis from the county hospital before noon today", "The family has asked for a viewing on Friday.", date),
				Email("Front Desk", "Re: Mr. Hollis", "The van is ready when you are.", date.AddMinutes(265))),
			Thread("Newsletter", null, null, 0, 0, PlayerManager.PlayerOutfit.None,
				Email("Trade Journal", "March issue", "Ten tips for a calmer service.", date.AddDays(-3).AddHours(-2))));
	}

	public static EmailList List(params EmailThread[] threads)
	{
		return Host.Asset<EmailList>(list => list.Threads = new List<EmailThread>(threads));
	}

	private static T UI<T>(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 100) where T : Component
	{
		GameObject go = Host.UIObject(name, parent);
		T component = go.GetComponent<T>() ?? go.AddComponent<T>();
		RectTransform rect = (RectTransform)component.transform;
		rect.anchoredPosition = new Vector2(x, y);
		rect.sizeDelta = new Vector2(width, height);
		return component;
	}

	/// <summary>A text sized by its TextScaler for its role.</summary>
	private static Text Label(string name, Transform parent, string text, float x, float y, float width, TextScalerSettings.TextType type, int size = 16)
	{
		Text label = UI<Text>(name, parent, x, y, width, size + 8);
		label.text = text;
		label.fontSize = size;
		return Boot.Scale(label, type);
	}

	private static void MakeDesktop(bool mobile)
	{
		Camera camera = new GameObject("DesktopCamera").AddComponent<Camera>();
		camera.transform.position = new Vector3(ScreenCentre.x, ScreenCentre.y, -10);
		camera.orthographicSize = ScreenCentre.y;

		DesktopViewController view = new GameObject("DesktopViewController").AddComponent<DesktopViewController>();
		view.Camera = camera;
		view.DesktopCursorImage = new Texture2D(32, 32) { name = "DesktopCursor" };
		view.DesktopCursorOffset = new Vector2(4, 2);
		view.DebugList = List(Thread("Welcome", null, null, 0, 0, PlayerManager.PlayerOutfit.None,
			Email("Office", "Welcome to your desk", "Your mail will arrive here.", new DateTime(2015, 3, 2, 8, 0, 0))));

		Canvas canvas = Host.UIObject("DesktopCanvas").AddComponent<Canvas>();
		canvas.renderMode = RenderMode.ScreenSpaceCamera;
		canvas.worldCamera = camera;
		view.ScreenBounds = UI<RectTransform>("Screen", canvas.transform, ScreenCentre.x, ScreenCentre.y, ScreenSize.x, ScreenSize.y);
		Tabs = UI<RectTransform>("Tabs", view.ScreenBounds);

		Transform content = Tab("Inbox", 0);
		view.EmailListParent = UI<RectTransform>("EmailList", content, -400, 0, 600, 800).gameObject;
		ScrollRect scroll = UI<ScrollRect>("ThreadScroll", content, mobile ? 1920 : 300, 0, 800, 800);
		view.EmailFull = UI<EmailThreadContainer>("Thread", scroll.transform, 0, 0, 800, 800);
		if (mobile)
		{
			view.RectSlider = content.gameObject.AddComponent<RectTransformSlider>();
			view.BackButton = UI<Button>("Back", scroll.transform, -350, 380, 80, 40);
			view.EmailPreviewMobilePrefab = Host.UIPrefab("EmailPreviewMobile", prefab => MakePreview(prefab, true)).GetComponent<EmailPreview>();
			view.EmailFull.EmailFullViewMobilePrefab = Host.UIPrefab("EmailFullViewMobile", MakeFullView);
		}
		else
		{
			view.EmailPreviewPrefab = Host.UIPrefab("EmailPreview", prefab => MakePreview(prefab, false)).GetComponent<EmailPreview>();
			view.EmailFull.EmailFullViewPrefab = Host.UIPrefab("EmailFullView", MakeFullView);
		}
		Tab("News", 1);
		Tab("Calendar", 2);
		Tabs.GetChild(0).SetAsLastSibling();

		Exit = UI<Button>("LogOff", view.ScreenBounds, 650, -400, 120, 40);
		Host.Wire(Exit.onClick, view, "ExitDesktop");

		Alert = UI<EmailAlert>("EmailAlert", view.ScreenBounds, -700, -400, 40, 40);
		Alert.BounceFrequency = 8f;
		UI<Animator>("Icon", Alert.transform, 0, 0, 40, 40);
	}

	/// <summary>A tab: its content first and its button last, as DesktopTabController expects; returns the content.</summary>
	private static Transform Tab(string name, int index)
	{
		Transform tab = UI<RectTransform>(name, Tabs);
		Transform content = UI<RectTransform>("Content", tab);
		Image image = UI<Image>("TabButton", tab, -600 + index * 160, 400, 150, 40);
		image.gameObject.AddComponent<Button>();
		image.gameObject.AddComponent<DesktopTabController>();
		image.gameObject.AddComponent<SendTabAnalyticParameter>();
		return content;
	}

	private static void MakePreview(GameObject prefab, bool mobile)
	{
		prefab.AddComponent<Image>();
		prefab.AddComponent<Button>();
		EmailPreview preview = prefab.AddComponent<EmailPreview>();
		((RectTransform)prefab.transform).sizeDelta = new Vector2(600, 80);
		preview.From = Label("From", prefab.transform, string.Empty, -100, 20, 300, TextScalerSettings.TextType.EmailPreview);
		preview.Date = Label("Date", prefab.transform, string.Empty, 220, 20, 120, TextScalerSettings.TextType.EmailDate);
		preview.Subject = Label("Subject", prefab.transform, string.Empty, -40, -10, 400, TextScalerSettings.TextType.EmailPreview);
		preview.ImportantFlag = UI<Image>("ImportantFlag", prefab.transform, 270, -10, 20, 20);
		if (mobile)
		{
			UI<Image>("Divider", prefab.transform, 0, -40, 600, 2);
		}
	}

	private static void MakeFullView(GameObject prefab)
	{
		EmailFullView view = prefab.AddComponent<EmailFullView>();
		((RectTransform)prefab.transform).sizeDelta = new Vector2(800, 400);
		view.Avatar = UI<Image>("Avatar", prefab.transform, -360, 160, 64, 64);
		view.From = Label("From", prefab.transform, string.Empty, -100, 180, 400, TextScalerSettings.TextType.EmailToFrom);
		view.To = Label("To", prefab.transform, string.Empty, -100, 150, 400, TextScalerSettings.TextType.EmailToFrom);
		view.Date = Label("Date", prefab.transform, string.Empty, 250, 180, 240, TextScalerSettings.TextType.EmailDate);
		view.Subject = Label("Subject", prefab.transform, string.Empty, 0, 110, 760, TextScalerSettings.TextType.EmailTitle, 20);
		view.Body = Label("Body", prefab.transform, string.Empty, 0, 0, 760, TextScalerSettings.TextType.EmailBody);
		view.Response = UI<RectTransform>("Response", prefab.transform, 0, -160, 760, 60).gameObject;
		view.AcceptButton = Answer("Accept", view.Response.transform, -200);
		view.DeclineButton = Answer("Decline", view.Response.transform, 200);
	}

	private static GameObject Answer(string name, Transform parent, float x)
	{
		Button button = UI<Button>(name, parent, x, 0, 300, 50);
		button.gameObject.AddComponent<Image>();
		Label("Text", button.transform, name, 0, 0, 300, TextScalerSettings.TextType.EmailButtons);
		return button.gameObject;
	}
}
