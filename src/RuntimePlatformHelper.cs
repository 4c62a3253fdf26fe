using System;
using UnityEngine;

/// <summary>
/// Tells what kind of device the game runs on, from Application.platform and the screen.
/// </summary>
public static class RuntimePlatformHelper
{
    /// <summary>
    /// The platforms an object can be shown on.
    /// </summary>
    [Flags]
    public enum SupportedPlatforms
    {
        Windows = 1,
        Mac = 2,
        Linux = 4,
        IOS = 8,
        Android = 16
    }

    /// <summary>
    /// Screens at or above this many dots per inch are high density.
    /// </summary>
    private const float HIGH_DENSITY_DPI = 200.0f;

    /// <summary>
    /// Mobile screens with a smaller diagonal than this, in inches, are phones.
    /// </summary>
    private const float MAX_PHONE_DIAGONAL = 7.0f;

    /// <summary>
    /// Whether the game runs on iOS or Android.
    /// </summary>
    public static bool IsMobile
    {
        get
        {
            return Application.platform == RuntimePlatform.IPhonePlayer ||
                   Application.platform == RuntimePlatform.Android;
        }
    }

    /// <summary>
    /// Whether the game runs on a phone rather than a tablet. Set by Initialize.
    /// </summary>
    public static bool IsPhone { get; private set; }

    /// <summary>
    /// Whether the screen has a high pixel density. Set by Initialize.
    /// </summary>
    public static bool IsHighDensityDisplay { get; private set; }

    /// <summary>
    /// Reads the screen. An unknown dpi (0) counts as neither a phone nor high density.
    /// </summary>
    public static void Initialize()
    {
        float dpi = Screen.dpi;
        float maxPhonePixels = MAX_PHONE_DIAGONAL * dpi;

        IsHighDensityDisplay = dpi >= HIGH_DENSITY_DPI;
        IsPhone = IsMobile && dpi > 0.0f &&
                  Screen.width * Screen.width + Screen.height * Screen.height < maxPhonePixels * maxPhonePixels;
    }

    /// <summary>
    /// The platform the game runs on, as one of the SupportedPlatforms flags.
    /// </summary>
    public static SupportedPlatforms GetCurrentPlatform()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                return SupportedPlatforms.IOS;
            case RuntimePlatform.Android:
                return SupportedPlatforms.Android;
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXEditor:
                return SupportedPlatforms.Mac;
            case RuntimePlatform.LinuxPlayer:
            case RuntimePlatform.LinuxEditor:
                return SupportedPlatforms.Linux;
            default:
                return SupportedPlatforms.Windows;
        }
    }
}
