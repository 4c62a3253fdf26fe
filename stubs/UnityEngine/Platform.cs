// Stand-in for Unity's Application, RuntimePlatform, Screen, Resolution, QualitySettings, ShadowQuality, ShadowResolution, SystemInfo and Cursor: values the host or the game sets, read back as Unity would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public static class Application
	{
		private static string sm_persistentDataPath;

		/// <summary>URLs passed to OpenURL since the last reset, in order.</summary>
		internal static readonly List<string> OpenedURLs = new List<string>();

		/// <summary>Whether Quit was called since the last reset (the process keeps running).</summary>
		internal static bool QuitCalled;

		static Application()
		{
			Engine.Reset += SetDefaults;
			SetDefaults();
		}

		private static void SetDefaults()
		{
			sm_persistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn", Environment.ProcessId.ToString());
			platform = RuntimePlatform.WindowsPlayer;
			QuitCalled = false;
			OpenedURLs.Clear();
		}

		/// <summary>The folder exists once read, like Unity's.</summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(sm_persistentDataPath);
				return sm_persistentDataPath;
			}
			internal set { sm_persistentDataPath = value; }
		}

		public static RuntimePlatform platform { get; internal set; }

		public static void Quit() { QuitCalled = true; }

		public static void OpenURL(string url) { OpenedURLs.Add(url); }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }

		internal Resolution(int width, int height, int refreshRate)
		{
			this.width = width;
			this.height = height;
			this.refreshRate = refreshRate;
		}

		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	/// <summary>A desktop monitor of 1920 x 1080 by default, the game running full screen on it.</summary>
	public static class Screen
	{
		static Screen()
		{
			Engine.Reset += SetDefaults;
			SetDefaults();
		}

		private static void SetDefaults()
		{
			width = 1920;
			height = 1080;
			dpi = 96;
			fullScreen = true;
			currentResolution = new Resolution(1920, 1080, 60);
			resolutions = new[]
			{
				new Resolution(640, 480, 60), new Resolution(800, 600, 60), new Resolution(1024, 768, 60),
				new Resolution(1280, 720, 60), new Resolution(1280, 800, 60), new Resolution(1280, 1024, 60),
				new Resolution(1366, 768, 60), new Resolution(1440, 900, 60), new Resolution(1600, 900, 60),
				new Resolution(1680, 1050, 60), new Resolution(1920, 1080, 50), new Resolution(1920, 1080, 60)
			};
		}

		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static bool fullScreen { get; set; }
		public static float dpi { get; internal set; }

		/// <summary>The monitor's mode (the desktop's): a window or Unity's default full-screen window leaves it as it is.</summary>
		public static Resolution currentResolution { get; internal set; }

		/// <summary>The monitor's modes, ascending.</summary>
		public static Resolution[] resolutions { get; internal set; }

		/// <summary>A size without pixels (0) leaves the screen's size as it is; Unity never makes an empty screen.</summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			if (width > 0 && height > 0)
			{
				Screen.width = width;
				Screen.height = height;
			}
			fullScreen = fullscreen;
		}
	}

	public enum ShadowQuality { Disable = 0, HardOnly = 1, All = 2 }

	public enum ShadowResolution { Low = 0, Medium = 1, High = 2, VeryHigh = 3 }

	public static class QualitySettings
	{
		static QualitySettings()
		{
			Engine.Reset += SetDefaults;
			SetDefaults();
		}

		private static void SetDefaults()
		{
			antiAliasing = 0;
			shadows = ShadowQuality.All;
			shadowResolution = ShadowResolution.Medium;
		}

		public static int antiAliasing { get; set; }
		public static ShadowQuality shadows { get; set; }
		public static ShadowResolution shadowResolution { get; set; }
	}

	/// <summary>This machine as .NET sees it; there is no graphics device.</summary>
	public static class SystemInfo
	{
		public static string operatingSystem
		{
			get { return RuntimeInformation.OSDescription + (Environment.Is64BitOperatingSystem ? " 64bit" : string.Empty); }
		}

		public static string processorType
		{
			get
			{
				return Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER")
					?? RuntimeInformation.ProcessArchitecture + " (" + Environment.ProcessorCount + " logical processors)";
			}
		}

		/// <summary>Megabytes of memory available to this process.</summary>
		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}

		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
	}

	public static class Cursor
	{
		static Cursor()
		{
			Engine.Reset += () => visible = true;
			visible = true;
		}

		public static bool visible { get; set; }
	}

	/// <summary>Only the monitors-changed event the options listen to.</summary>
	public class Display
	{
		public delegate void DisplaysUpdatedDelegate();
		public static event DisplaysUpdatedDelegate onDisplaysUpdated;
	}
}
