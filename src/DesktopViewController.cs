/*
 * Drives the email desktop scene. Initialize builds one preview per thread from the incoming email
 * list, opens the first thread in full and hooks cursor events, while Update swaps the cursor
 * image whenever the pointer crosses ScreenBounds. On mobile, the previews and the back button
 * slide a single panel between the list and the full thread. The exit methods close the desktop
 * analytics and leave through the Loading scene, either back to today's room or to a scene chosen
 * by a thread after day and part are advanced.
 */
using FMODUnity;
using SoldeNix;
using UnityEngine;
using UnityEngine.UI;

public class DesktopViewController : Singleton<DesktopViewController>, ISceneViewController
{
	public Camera Camera;
	public EmailList DebugList;
	public GameObject EmailListParent;
	public EmailPreview EmailPreviewPrefab;
	public EmailPreview EmailPreviewMobilePrefab;
	public EmailThreadContainer EmailFull;
	public RectTransformSlider RectSlider;
	public Button BackButton;
	public RectTransform ScreenBounds;

	public Texture2D DesktopCursorImage;
	public Vector2 DesktopCursorOffset = Vector2.zero;

	/// <summary>
	/// Whether the cursor was inside ScreenBounds at the last check; Update changes the cursor
	/// image only when this flips.
	/// </summary>
	private bool m_cursorOnDesktop;

	public bool Initialized { get; private set; }

	public override void Awake()
	{
		IsPersistent = false;
		
		base.Awake();
	}
	
	public void Initialize( object loadData )
	{
		// Load data that is not an EmailList, including null, falls back to DebugList.
		var emailListData = loadData as EmailList;
		if (emailListData == null)
		{
			emailListData = DebugList;
		}
		
		var emailNames = new string[emailListData.Threads.Count];
		// Ends as the index of the last thread with an accept response, or -1 if none has one;
		// responses on threads 1 and 3 report 3.
		var threadWithResponseIndex = -1;
		for (int i = 0; i < emailListData.Threads.Count; ++i)
		{
			emailNames[i] = emailListData.Threads[i].name;
			if (!string.IsNullOrEmpty(emailListData.Threads[i].AcceptResponse))
				threadWithResponseIndex = i;
		}
		ManagerLocator.Analytics.SendEmailCount(emailNames, threadWithResponseIndex);

		for (int i = 0; i < emailListData.Threads.Count; i++)
		{
			var go = Instantiate(GetEmailPreviewPrefab());
			go.EmailThreadAsset = emailListData.Threads[i];
			go.transform.SetParent(EmailListParent.transform, false);
			go.transform.SetAsLastSibling();

			// The first thread is opened in full and its preview selected, so the reading pane
			// starts filled.
			if (i == 0)
			{
				SetupFullEmail(emailListData.Threads[0]);
				go.GetComponent<Selectable>().Select();
			}

			if (RuntimePlatformHelper.IsMobile)
			{
				// Clicking a preview slides the panel 1920 units left over 0.3 seconds to reveal
				// the full thread; BackButton slides it back to 0.
				go.OnEmailClicked.AddListener(thread => { RectSlider.SlideHorizontal(-1920, 0.3f); });

				// Don't show divider on bottom mobile item
				if (i == emailListData.Threads.Count - 1)
				{
					// Treats the preview's last child as its divider.
					go.transform.GetChild(go.transform.childCount - 1).gameObject.SetActive(false);
				}
			}
		}

		if (null != BackButton)
		{
			BackButton.onClick.AddListener(() => { RectSlider.SlideHorizontal(0, 0.3f); });
		}

		ManagerLocator.Analytics.StartSceneTimer("Desktop");

		// Seeds the state so that Update's first comparison reacts only to a real change.
		m_cursorOnDesktop = IsOnScreen();
		if (m_cursorOnDesktop)
		{
			ManagerLocator.Overlay.Cursor.SetCursorImage(DesktopCursorImage, DesktopCursorOffset);
		}

		// Removed again in OnDisable, so the handler does not outlive this scene's object.
		ManagerLocator.Overlay.Cursor.StationCursorDownEvent += OnCursorPressed;

		Initialized = true;
	}

	void OnDisable()
	{
		ManagerLocator.Overlay.Cursor.StationCursorDownEvent -= OnCursorPressed;
	}

	private void Update()
	{
		var isOnScreen = IsOnScreen();
		if (m_cursorOnDesktop != isOnScreen)
		{
			m_cursorOnDesktop = isOnScreen;
			if (m_cursorOnDesktop)
			{
				ManagerLocator.Overlay.Cursor.SetCursorImage(DesktopCursorImage, DesktopCursorOffset);
			}
			else
			{
				ManagerLocator.Overlay.Cursor.SetCursorImage(null, DesktopCursorOffset);
			}
		}
	}

	public void SetupFullEmail( EmailThread thread )
	{
		EmailFull.SetThread( thread );

		ManagerLocator.Analytics.StartReadingEmailThread(thread.name);
	}

	public void ExitDesktop()
	{
		ManagerLocator.Analytics.EarlyExit();
		ManagerLocator.Analytics.EndDesktop(GameState.Day, GameState.Part);
		ManagerLocator.SceneManager.LoadSceneAdditiveAsync( Scenes.GetSceneNameFromEnum( Scenes.Scene.Loading ), LoadingViewController.CreateLoadingData( GameState.GetRoomSceneForCurrentDay(), null, Color.white, Color.white, null ) );
	}

	public void SetDayAndPartAndExitToScene( EmailThread thread, string scene )
	{
		// EndDesktop is sent with the current day and part, so it must run before SetDayAndPart
		// moves them to the thread's values.
		ManagerLocator.Analytics.EndDesktop(GameState.Day, GameState.Part);
		GameState.SetDayAndPart( thread.NextDay, thread.NextPart, false );
		ManagerLocator.Analytics.StartSceneTimer("Station");
		ManagerLocator.SceneManager.LoadSceneAdditiveAsync( Scenes.GetSceneNameFromEnum( Scenes.Scene.Loading ), LoadingViewController.CreateLoadingData(scene, null, Color.white, Color.white, new RoomController.RoomControllerData() { Outfit = thread.Outfit } ) );
	}

	/// <summary>
	/// Same as the overload above, except that partOverride replaces the thread's NextPart.
	/// </summary>
	public void SetDayAndPartAndExitToScene(EmailThread thread, string scene, int partOverride)
	{
		ManagerLocator.Analytics.EndDesktop(GameState.Day, GameState.Part);
		GameState.SetDayAndPart(thread.NextDay, partOverride, false);
		ManagerLocator.Analytics.StartSceneTimer("Station");
		ManagerLocator.SceneManager.LoadSceneAdditiveAsync(Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading), LoadingViewController.CreateLoadingData(scene, null, Color.white, Color.white, new RoomController.RoomControllerData() { Outfit = thread.Outfit }));
	}
	
	bool IsOnScreen()
	{
		// Tests the shared overlay cursor's position against ScreenBounds as seen through Camera.
		return RectTransformUtility.RectangleContainsScreenPoint(ScreenBounds, ManagerLocator.Overlay.Cursor.Position, Camera);
	}

	void OnCursorPressed(Vector2 position)
	{
		// The click sound plays only on non-mobile platforms and only while the cursor is over the
		// desktop.
		if(!RuntimePlatformHelper.IsMobile && m_cursorOnDesktop)
		{
			RuntimeManager.PlayOneShot(FMODConstants.Events.UI.MouseDownGuid);
		}
	}

	private EmailPreview GetEmailPreviewPrefab()
	{
		if (RuntimePlatformHelper.IsMobile)
		{
			return EmailPreviewMobilePrefab;
		}

		return EmailPreviewPrefab;
	}
}
