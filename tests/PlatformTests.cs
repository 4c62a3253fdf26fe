/*
 * Checks how the game adapts to the device it runs on. It covers the aspect class and room camera
 * heights for several screen sizes, the rotation-dependent objects of a station, the mobile
 * defaults and touch handling on Android, the text sizes set through TextScaler and the email font
 * option, and the PNG screenshots written by a RoomCamera. BootOn sets the platform, DPI and
 * resolution inside TestGame.Boot's before callback, so the managers see that device the first
 * time they read it. Tests that change only the resolution do so after boot, and then query the
 * orientation manager.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using SoldeNix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J30 devices and platforms, J31 text scaling and J32 screenshots.</summary>
public class PlatformTests
{
	/// <summary>Boots on a device: the platform and screen are set before the managers read them.</summary>
	private static void BootOn(RuntimePlatform platform, int width, int height, float dpi)
	{
		TestGame.Boot(before: () =>
		{
			// The native resolution and the window size are both set to the same values.
			Application.platform = platform;
			Screen.dpi = dpi;
			Screen.currentResolution = new Resolution(width, height, 60);
			Screen.SetResolution(width, height, true);
		});
	}

	/// <summary>
	/// Each size appears once in landscape and once in portrait with the same expectations, so the
	/// aspect follows the long side over the short side. The ratios are: 1024x768 is 1.33
	/// (Fullscreen), 1920x1080 is 1.78 (Widescreen), and 2560x1080 at 2.37 or 2520x1080 at 2.33
	/// (SuperWidescreen). The landscape height is 4.5 for Fullscreen and 3.6 otherwise, while the
	/// portrait height rises with the ratio.
	/// </summary>
	[Theory]
	[InlineData(1024, 768, DeviceAspect.Fullscreen, 4.5f, 4.9f)]
	[InlineData(1920, 1080, DeviceAspect.Widescreen, 3.6f, 5.9f)]
	[InlineData(2560, 1080, DeviceAspect.SuperWidescreen, 3.6f, 7.0f)]
	[InlineData(768, 1024, DeviceAspect.Fullscreen, 4.5f, 4.9f)]
	[InlineData(1080, 1920, DeviceAspect.Widescreen, 3.6f, 5.9f)]
	[InlineData(1080, 2520, DeviceAspect.SuperWidescreen, 3.6f, 7.0f)]
	public void TheScreenGivesTheAspectAndTheRoomCameraHeights(int width, int height, DeviceAspect aspect, float landscape, float portrait)
	{
		TestGame.Boot();
		Screen.SetResolution(width, height, true);
		Assert.Equal(aspect, ManagerLocator.Orientation.GetDeviceAspect());
		Assert.Equal(landscape, ManagerLocator.Orientation.GetRoomCameraOrthoHeight(DeviceRotation.LandscapeRight));
		Assert.Equal(portrait, ManagerLocator.Orientation.GetRoomCameraOrthoHeight(DeviceRotation.PortraitUpsideUp));
	}

	[Fact]
	public void TheRoomCamerasTakeTheHeightForTheScreenAndTheRotation()
	{
		// Only the native resolution is set before boot. The window width of 1024 checked below
		// shows the game took its window size from it.
		TestGame.Boot(before: () => Screen.currentResolution = new Resolution(1024, 768, 60));
		Program.Press(Menus.NewGame);
		Assert.True(Host.RunUntil(() => RoomController.HasInstance && RoomController.Instance.Initialized));
		RoomController room = RoomController.Instance;
		Assert.Equal(1024, Screen.width);
		Assert.Equal(4.5f, room.PrepRoomCamera.Camera.orthographicSize);
		Assert.Equal(4.5f, room.ViewingRoomCamera.Camera.orthographicSize);
		// Rotating to portrait switches to the 4.9 portrait height of a 4:3 screen, and rotating
		// back restores 4.5.
		room.ChangeCameraOrientation(DeviceRotation.PortraitUpsideUp);
		Assert.Equal(4.9f, room.PrepRoomCamera.Camera.orthographicSize);
		room.ChangeCameraOrientation(DeviceRotation.LandscapeRight);
		Assert.Equal(4.5f, room.PrepRoomCamera.Camera.orthographicSize);
	}

	[Fact]
	public void TheStationsRotationObjectsShowAndPlaceThemselvesForTheRotation()
	{
		// The sequence waits on a Sponge press, so the station stays open while its rotation
		// objects are inspected.
		StationPlay.Enter("Embalming_1", sequence => Stations.Press(sequence, StationCursor.StationButtonType.Sponge));
		EnableObjectForRotation hint = ObjectUtilities.FindAllComponentsOfType<EnableObjectForRotation>().Single();
		RepositionOnDeviceRotation toolbox = ObjectUtilities.FindAllComponentsOfType<RepositionOnDeviceRotation>().Single();
		// The first pass checks the current orientation. Both objects are then told about
		// PortraitUpsideDown, and the second pass checks that they followed: the hint is shown
		// only in portrait, and the toolbox sits at its landscape or portrait anchor.
		foreach (DeviceRotation rotation in new[] { ManagerLocator.Orientation.CurrentOrientation, DeviceRotation.PortraitUpsideDown })
		{
			Assert.Equal(rotation.IsPortrait(), hint.gameObject.activeSelf);
			Assert.Equal((rotation.IsLandscape() ? toolbox.Landscape : toolbox.Portrait).position, toolbox.transform.position);
			hint.UpdateOrientation(DeviceRotation.PortraitUpsideDown);
			toolbox.RepositionForRotation(DeviceRotation.PortraitUpsideDown);
		}
	}

	[Fact]
	public void OnAPhoneTheMobileBranchesAreTaken()
	{
		BootOn(RuntimePlatform.Android, 2400, 1080, 400f);
		// On a phone the options written at boot hold antialiasing level 0, low shadows and a
		// 1200x720 resolution instead of the native 2400x1080.
		OptionsSaveData written = JsonUtility.FromJson<OptionsSaveData>(File.ReadAllText(TestGame.DataFile("options")));
		Assert.Equal(0, written.AALevel);
		Assert.Equal(GameOptions.ShadowLevel.Low, written.Shadows);
		Assert.Equal(1200, written.ScreenWidth);
		Assert.Equal(720, written.ScreenHeight);

		Transform cursor = ManagerLocator.Overlay.Cursor.transform;
		// With no touch down, the mobile cursor is parked at (-500, 0, -500). It follows the
		// pointer only while button 0 is held.
		Host.MousePosition = new Vector3(300f, 200f, 0f);
		Host.Step();
		Assert.Equal(new Vector3(-500f, 0f, -500f), cursor.position);
		Host.SetMouseButton(0, true);
		Host.Step();
		Assert.Equal(new Vector3(300f, 200f, 0f), cursor.position);
		Host.SetMouseButton(0, false);

		// The mobile store link is active, and the New Game label is 54, which is 1.5 times the 36
		// it gets on desktop in the text scaler test.
		Assert.True(Menus.Links.GetComponentInChildren<MobileStore>().isActiveAndEnabled);
		Assert.Equal(54, Menus.NewGame.GetComponentInChildren<Text>().fontSize);
	}

	/// <summary>
	/// The phone (400 dpi) and the tablet (264 dpi) run the same drag: the press lands at x -2.15,
	/// 0.85 world units right of the tubing's start at x -3. Only on the phone does that press grab
	/// the tubing and drag it past x -1.
	/// </summary>
	[Theory]
	[InlineData(2400, 1080, 400f, true)]
	[InlineData(2048, 1536, 264f, false)]
	public void APhoneTouchGrabsFromFurtherAwayThanATabletTouch(int width, int height, float dpi, bool grabbed)
	{
		BootOn(RuntimePlatform.Android, width, height, dpi);
		GameState.SetDayAndPart(1, 1, true);
		MoveObjectAcrossLineSequence slide = null;
		StationPlay.Go("Embalming", "Embalming_1", sequence =>
		{
			// The sequence is a tubing slide from (-3, -2) to (1, -2) followed by a lotion press.
			// The slide is kept so that its moved object can be checked afterwards.
			slide = Stations.Slide(sequence, StationCursor.StationButtonType.Tubing, new Vector2(-3f, -2f), new Vector2(1f, -2f));
			Stations.Press(sequence, StationCursor.StationButtonType.Lotion);
		});
		StationPlay.PressButton(StationCursor.StationButtonType.Tubing);
		StationPlay.MoveTo(new Vector2(-2.15f, -2f));
		StationPlay.Down();
		// Moves to x 0 over three steps with the touch held, then lifts. A grabbed tube ends to
		// the right of x -1.
		StationPlay.MoveTo(new Vector2(0f, -2f), 3);
		StationPlay.Up();
		Assert.Equal(grabbed, slide.MovedObject.transform.position.x > -1f);
	}

	[Fact]
	public void TextScalersSizeTextsFromTheSettingsTimesTheFontOption()
	{
		// The game is reset and every text scaler is refreshed before booting, so this boot gets
		// the desktop sizes: 36 for New Game, and no mobile store link even among inactive
		// children.
		TestGame.Reset();
		TextScaler.RefreshAllTextScalers();
		TestGame.Boot();
		Assert.Equal(36, Menus.NewGame.GetComponentInChildren<Text>().fontSize);
		Assert.True(Menus.Links.GetComponentInChildren<MobileStore>(true) == null);

		DesktopViewController view = DesktopTests.OpenDesktop();
		EmailFullView full = view.EmailFull.GetComponentInChildren<EmailFullView>();
		// At the default email font size, body, subject and date are 18, 24 and 14. After choosing
		// Large and opening the second email, body and subject grow 1.5 times to 27 and 36, the
		// accept button's text is 27 too, and the date stays at 14.
		Assert.Equal(new[] { 18, 24, 14 }, new[] { full.Body.fontSize, full.Subject.fontSize, full.Date.fontSize });
		GameOptions.SetEmailFontSize(GameOptions.FontSize.Large);
		Program.Press(view.EmailListParent.GetComponentsInChildren<Button>()[1]);
		Host.Step();
		// Opening another email rebuilds the full view, so it is looked up again after the step.
		full = view.EmailFull.GetComponentInChildren<EmailFullView>();
		Assert.Equal(new[] { 27, 36, 14, 27 }, new[] { full.Body.fontSize, full.Subject.fontSize, full.Date.fontSize, full.AcceptButton.GetComponentInChildren<Text>().fontSize });
	}

	[Fact]
	public void AScreenshotIsAPngOfTheRenderTextureUnderThePicturesFolder()
	{
		TestGame.Boot();
		RoomCamera camera = null;
		Assert.True(SharedScenes.LoadAdditive("Photo", () =>
		{
			camera = new GameObject("RoomCamera").AddComponent<RoomCamera>();
			camera.PrepRoomMaterial = new Material(Shader.Find("PrepRoom"));
		}));
		// The render target is a 320x180 texture with a 24-bit depth buffer, and the PNG is
		// expected to have the same size.
		camera.SetRenderTarget(new RenderTexture(320, 180, 24));

		string home = Path.Combine(TestGame.DataPath, "home");
		string pictures = Path.Combine(home, "Pictures");
		Directory.CreateDirectory(pictures);
		// HOME is pointed at a folder under the test data path and XDG_CONFIG_HOME is cleared, so
		// .NET resolves MyPictures to home/Pictures, as the assert confirms. The old values are
		// put back in finally so that later tests see the real environment.
		string[] names = { "HOME", "XDG_CONFIG_HOME" };
		string[] saved = names.Select(Environment.GetEnvironmentVariable).ToArray();
		try
		{
			Environment.SetEnvironmentVariable("HOME", home);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
			Assert.Equal(pictures, Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
			camera.TakeScreenShot("Day1");
			// An empty name gives Screenshot.png, next to the named Day1.png.
			camera.TakeScreenShot("");
		}
		finally
		{
			for (int i = 0; i < names.Length; i++)
			{
				Environment.SetEnvironmentVariable(names[i], saved[i]);
			}
		}

		// Both shots land in the one subfolder the camera created under Pictures.
		string folder = Directory.GetDirectories(pictures).Single();
		Assert.Equal(new[] { "Day1.png", "Screenshot.png" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
		byte[] png = File.ReadAllBytes(Path.Combine(folder, "Day1.png"));
		// The file starts with the PNG signature. In a PNG the first chunk is IHDR, whose width
		// and height are big-endian ints at bytes 16 and 20, and these must equal the render
		// texture's 320x180.
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
		Assert.Equal(320, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
		Assert.Equal(180, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
		// No render texture is left active after the captures.
		Assert.Null(RenderTexture.active);
	}
}
