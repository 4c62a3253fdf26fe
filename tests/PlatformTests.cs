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
			Application.platform = platform;
			Screen.dpi = dpi;
			Screen.currentResolution = new Resolution(width, height, 60);
			Screen.SetResolution(width, height, true);
		});
	}

	private static Text Scaled(string name, TextScalerSettings.TextType type, int size = 14)
	{
		Text text = Host.UIObject(name).AddComponent<Text>();
		text.fontSize = size;
		text.gameObject.AddComponent<TextScaler>().TextType = type;
		return text;
	}

	private static GameObject ForPlatforms(string name, RuntimePlatformHelper.SupportedPlatforms platforms)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<ActivateGameObjectForPlatform>().ShowOnPlatform = platforms;
		return go;
	}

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
		TestGame.Boot(before: () => Screen.currentResolution = new Resolution(1024, 768, 60));
		Program.Press(Menus.NewGame);
		Assert.True(Host.RunUntil(() => RoomController.HasInstance && RoomController.Instance.Initialized));
		RoomController room = RoomController.Instance;
		Assert.Equal(1024, Screen.width);
		Assert.Equal(4.5f, room.PrepRoomCamera.Camera.orthographicSize);
		Assert.Equal(4.5f, room.ViewingRoomCamera.Camera.orthographicSize);
		room.ChangeCameraOrientation(DeviceRotation.PortraitUpsideUp);
		Assert.Equal(4.9f, room.PrepRoomCamera.Camera.orthographicSize);
		room.ChangeCameraOrientation(DeviceRotation.LandscapeRight);
		Assert.Equal(4.5f, room.PrepRoomCamera.Camera.orthographicSize);
	}

	[Fact]
	public void RotationObjectsShowAndPlaceThemselvesForTheRotation()
	{
		TestGame.Boot();
		GameObject portraitHint = null, landscapeHint = null;
		RepositionOnDeviceRotation toolbox = null;
		Assert.True(SharedScenes.LoadAdditive("Rotations", () =>
		{
			portraitHint = new GameObject("PortraitHint");
			portraitHint.AddComponent<EnableObjectForRotation>().Rotation = DeviceRotation.Portrait;
			landscapeHint = new GameObject("LandscapeHint");
			landscapeHint.AddComponent<EnableObjectForRotation>().Rotation = DeviceRotation.Landscape;
			toolbox = new GameObject("Toolbox").AddComponent<RepositionOnDeviceRotation>();
			toolbox.Portrait = new GameObject("PortraitPlace").transform;
			toolbox.Portrait.position = new Vector3(0f, -4f, 0f);
			toolbox.Portrait.rotation = Quaternion.Euler(0f, 0f, 90f);
			toolbox.Portrait.localScale = new Vector3(0.5f, 0.5f, 1f);
			toolbox.Landscape = new GameObject("LandscapePlace").transform;
			toolbox.Landscape.position = new Vector3(6f, 0f, 0f);
		}));

		foreach (DeviceRotation rotation in new[] { ManagerLocator.Orientation.CurrentOrientation, DeviceRotation.PortraitUpsideDown })
		{
			portraitHint.GetComponent<EnableObjectForRotation>().UpdateOrientation(rotation);
			landscapeHint.GetComponent<EnableObjectForRotation>().UpdateOrientation(rotation);
			toolbox.RepositionForRotation(rotation);
			Transform place = rotation.IsLandscape() ? toolbox.Landscape : toolbox.Portrait;
			Assert.Equal(rotation.IsPortrait(), portraitHint.activeSelf);
			Assert.Equal(rotation.IsLandscape(), landscapeHint.activeSelf);
			Assert.Equal(place.position, toolbox.transform.position);
			Assert.Equal(place.rotation, toolbox.transform.rotation);
			Assert.Equal(place.localScale, toolbox.transform.localScale);
		}
	}

	[Fact]
	public void OnAPhoneTheMobileBranchesAreTaken()
	{
		BootOn(RuntimePlatform.Android, 2400, 1080, 400f);
		OptionsSaveData written = JsonUtility.FromJson<OptionsSaveData>(File.ReadAllText(TestGame.DataFile("options")));
		Assert.Equal(0, written.AALevel);
		Assert.Equal(GameOptions.ShadowLevel.Low, written.Shadows);
		Assert.Equal(1200, written.ScreenWidth);
		Assert.Equal(720, written.ScreenHeight);

		Transform cursor = ManagerLocator.Overlay.Cursor.transform;
		Host.MousePosition = new Vector3(300f, 200f, 0f);
		Host.Step();
		Assert.Equal(new Vector3(-500f, 0f, -500f), cursor.position);
		Host.SetMouseButton(0, true);
		Host.Step();
		Assert.Equal(new Vector3(300f, 200f, 0f), cursor.position);
		Host.SetMouseButton(0, false);

		GameObject mobileOnly = null, desktopOnly = null;
		Text menu = null, body = null;
		Assert.True(SharedScenes.LoadAdditive("Mobile", () =>
		{
			mobileOnly = ForPlatforms("TouchHint", RuntimePlatformHelper.SupportedPlatforms.IOS | RuntimePlatformHelper.SupportedPlatforms.Android);
			desktopOnly = ForPlatforms("KeyHint", RuntimePlatformHelper.SupportedPlatforms.Windows | RuntimePlatformHelper.SupportedPlatforms.Mac | RuntimePlatformHelper.SupportedPlatforms.Linux);
			menu = Scaled("Menu", TextScalerSettings.TextType.MainMenu);
			body = Scaled("Body", TextScalerSettings.TextType.EmailBody);
		}));
		Assert.True(mobileOnly != null && mobileOnly.activeSelf);
		Assert.True(desktopOnly == null);
		Assert.Equal(54, menu.fontSize);
		Assert.Equal(27, body.fontSize);
	}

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
			slide = Stations.Slide(sequence, StationCursor.StationButtonType.Tubing, new Vector2(-3f, -2f), new Vector2(1f, -2f));
			Stations.Press(sequence, StationCursor.StationButtonType.Lotion);
		});
		StationPlay.PressButton(StationCursor.StationButtonType.Tubing);
		StationPlay.MoveTo(new Vector2(-2.15f, -2f));
		StationPlay.Down();
		StationPlay.MoveTo(new Vector2(0f, -2f), 3);
		StationPlay.Up();
		Assert.Equal(grabbed, slide.MovedObject.transform.position.x > -1f);
	}

	[Fact]
	public void TextScalersSizeTextsFromTheSettingsTimesTheFontOption()
	{
		TestGame.Boot();
		GameOptions.SetEmailFontSize(GameOptions.FontSize.Large);
		Text menu = null, body = null, plain = null, hidden = null;
		Assert.True(SharedScenes.LoadAdditive("Texts", () =>
		{
			menu = Scaled("Menu", TextScalerSettings.TextType.MainMenu);
			body = Scaled("Body", TextScalerSettings.TextType.EmailBody);
			plain = Scaled("Plain", TextScalerSettings.TextType.None, 13);
			hidden = Scaled("Title", TextScalerSettings.TextType.EmailTitle);
		}));
		Assert.Equal(new[] { 36, 27, 13, 36 }, new[] { menu.fontSize, body.fontSize, plain.fontSize, hidden.fontSize });

		hidden.gameObject.SetActive(false);
		GameOptions.SetEmailFontSize(GameOptions.FontSize.Medium);
		TextScaler.RefreshAllTextScalers();
		Assert.Equal(new[] { 36, 22, 13, 36 }, new[] { menu.fontSize, body.fontSize, plain.fontSize, hidden.fontSize });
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
		camera.SetRenderTarget(new RenderTexture(320, 180, 24));

		string home = Path.Combine(TestGame.DataPath, "home");
		string pictures = Path.Combine(home, "Pictures");
		Directory.CreateDirectory(pictures);
		string[] names = { "HOME", "XDG_CONFIG_HOME" };
		string[] saved = names.Select(Environment.GetEnvironmentVariable).ToArray();
		try
		{
			Environment.SetEnvironmentVariable("HOME", home);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
			Assert.Equal(pictures, Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
			camera.TakeScreenShot("Day1");
			camera.TakeScreenShot("");
		}
		finally
		{
			for (int i = 0; i < names.Length; i++)
			{
				Environment.SetEnvironmentVariable(names[i], saved[i]);
			}
		}

		string folder = Directory.GetDirectories(pictures).Single();
		Assert.Equal(new[] { "Day1.png", "Screenshot.png" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
		byte[] png = File.ReadAllBytes(Path.Combine(folder, "Day1.png"));
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
		Assert.Equal(320, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
		Assert.Equal(180, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
		Assert.Null(RenderTexture.active);
	}
}
