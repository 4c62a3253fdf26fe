/*
 * Static access point for player options stored in ManagerLocator.Save.Options. Most setters apply
 * a value to the running engine and record it there: FMOD bus volumes, fullscreen, resolution,
 * shadow quality and anti-aliasing. Getters mostly read the stored value back, though
 * GetFullscreen reads the live screen. Resolution helpers reduce the screen's reported modes to
 * distinct sizes with one of three aspect ratios. SaveOptions and ClearSaveData delegate to the
 * save manager.
 */
using UnityEngine;
using UnityEngine.Rendering;
using FMODUnity;
using SoldeNix;
using System.Collections.Generic;

public static class GameOptions
{
    /// <summary>
    /// Holds an integer width and height for screen resolutions. List.Contains in
    /// GetSupportedResolutions uses default struct equality, which compares x and y field by field.
    /// </summary>
    public struct Vector2I : IEqualityComparer<Vector2I>
    {
        public int x;
        public int y;

        public Vector2I(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public bool Equals(Vector2I x, Vector2I y)
        {
            return x.x == y.x && x.y == y.y;
        }

        public int GetHashCode(Vector2I obj)
        {
            return x.GetHashCode() + y.GetHashCode();
        }

        /// <summary>
        /// Divides each component by a float and truncates toward zero; for example, (1920,1080) /
        /// 2.5 gives (768,432).
        /// </summary>
        public static Vector2I operator /(Vector2I vector, float divisor)
        {
            return new Vector2I((int)(vector.x / divisor), (int)(vector.y / divisor));
        }
    }

    /// <summary>
    /// These are the only ratios IsSupportedAspectRatio accepts; sizes matching none are left out
    /// of the resolution list.
    /// </summary>
    private static Vector2[] sm_supportedAspectRatios = new Vector2[]
    {
        new Vector2(16,9),
        new Vector2(16,10),
        new Vector2(4,3)
    };

    public enum FontSize { Small, Medium, Large }
    public enum FullscreenSettings { Windowed, Fullscreen, FullscreenBorderless }
    public enum ShadowLevel { Off, Low, MediumHard, MediumSoft, High, VeryHigh }

    #region Audio

    public static float GetMusicVolume()
    {
        return ManagerLocator.Save.Options.MusicLevel;
    }

    /// <summary>
    /// Stores the level and pushes it straight to the user music bus so the change is heard at
    /// once.
    /// </summary>
    public static void SetMusicVolume(float volume)
    {
        ManagerLocator.Save.Options.MusicLevel = volume;
        FMOD.Studio.Bus musicBus = RuntimeManager.GetBus("bus:/UserMusic");
        musicBus.setVolume(volume);
    }

    public static float GetSFXVolume()
    {
        return ManagerLocator.Save.Options.SFXLevel;
    }

    /// <summary>
    /// Works like SetMusicVolume but stores SFXLevel and uses the user SFX bus.
    /// </summary>
    public static void SetSFXVolume(float volume)
    {
        ManagerLocator.Save.Options.SFXLevel = volume;
        FMOD.Studio.Bus sfxBus = RuntimeManager.GetBus("bus:/UserSFX");
        sfxBus.setVolume(volume);
    }

    #endregion

    #region Resolution/Graphics Settings

    public static bool GetFullscreen()
    {
        if(Screen.fullScreen)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Borderless is applied like plain fullscreen, since both only set Screen.fullScreen to true,
    /// but the distinct value is still saved.
    /// </summary>
    public static void SetFullscreen(FullscreenSettings setting)
    {
        switch(setting)
        {
            case FullscreenSettings.Windowed:
                Screen.fullScreen = false;
                break;
            case FullscreenSettings.Fullscreen:
            case FullscreenSettings.FullscreenBorderless:
                Screen.fullScreen = true;
                break;
        }

        ManagerLocator.Save.Options.Fullscreen = setting;
    }

    /// <summary>
    /// Screen.resolutions can list the same size several times at different refresh rates. Repeats
    /// are skipped, and the first occurrence keeps its order.
    /// </summary>
    public static Vector2I[] GetSupportedResolutions()
    {
        List<Vector2I> resolutions = new List<Vector2I>();

        foreach(Resolution resolution in Screen.resolutions)
        {
            Vector2I vec = new Vector2I(resolution.width, resolution.height);

            if(IsSupportedAspectRatio(vec) && !resolutions.Contains(vec))
            {
                resolutions.Add(vec);
            }
        }

        return resolutions.ToArray();
    }

    /// <summary>
    /// Returns the narrowest resolution at least as wide as the target, and the first one wins on
    /// equal widths. For a 1300 target with 1280, 1366 and 1920 it returns 1366. If none is wide
    /// enough it returns (int.MaxValue, int.MaxValue).
    /// </summary>
    public static Vector2I GetNextHighestResolutionWidth(Vector2I targetResolution, Vector2I[] resolutions)
    {
        Vector2I closestResolution = new Vector2I(int.MaxValue, int.MaxValue);

        foreach(Vector2I resolution in resolutions)
        {
            if(resolution.x >= targetResolution.x && resolution.x < closestResolution.x)
            {
                closestResolution = resolution;
            }
        }

        return closestResolution;
    }

    /// <summary>
    /// Checks whether width / aspect.x equals height / aspect.y exactly, as floats. 1920x1080
    /// against 16:9 gives 120 and 120 and matches. 1366x768 gives 85.375 against 85.33 and fails
    /// all three ratios.
    /// </summary>
    private static bool IsSupportedAspectRatio(Vector2I resolution)
    {
        bool valid = false;

        foreach(Vector2 aspect in sm_supportedAspectRatios)
        {
            valid = valid || (resolution.x / aspect.x == resolution.y / aspect.y);
        }

        return valid;
    }

    /// <summary>
    /// Keeps the current fullscreen state while changing size, then records the new width and
    /// height.
    /// </summary>
    public static void SetResolution(Vector2I resolution)
    {
        Screen.SetResolution(resolution.x, resolution.y, Screen.fullScreen);
        ManagerLocator.Save.Options.ScreenWidth = resolution.x;
        ManagerLocator.Save.Options.ScreenHeight = resolution.y;
    }

    /// <summary>
    /// Returns the stored size, not Screen.width and Screen.height.
    /// </summary>
    public static Vector2 GetResolution()
    {
        return new Vector2(ManagerLocator.Save.Options.ScreenWidth, ManagerLocator.Save.Options.ScreenHeight);
    }

    /// <summary>
    /// Each level sets a shadow type and a shadow map resolution, and Off still sets Low
    /// resolution. A value outside these cases changes no engine setting but is still saved.
    /// </summary>
    public static void SetShadows(ShadowLevel shadows)
    {
        switch (shadows)
        {
            case ShadowLevel.Off:
                QualitySettings.shadows = ShadowQuality.Disable;
                QualitySettings.shadowResolution = ShadowResolution.Low;
                break;
            case ShadowLevel.Low:
                QualitySettings.shadows = ShadowQuality.HardOnly;
                QualitySettings.shadowResolution = ShadowResolution.Low;
                break;
            case ShadowLevel.MediumHard:
                QualitySettings.shadows = ShadowQuality.HardOnly;
                QualitySettings.shadowResolution = ShadowResolution.Medium;
                break;
            case ShadowLevel.MediumSoft:
                QualitySettings.shadows = ShadowQuality.All;
                QualitySettings.shadowResolution = ShadowResolution.Medium;
                break;
            case ShadowLevel.High:
                QualitySettings.shadows = ShadowQuality.All;
                QualitySettings.shadowResolution = ShadowResolution.High;
                break;
            case ShadowLevel.VeryHigh:
                QualitySettings.shadows = ShadowQuality.All;
                QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
                break;
        }

        ManagerLocator.Save.Options.Shadows = shadows;
    }

    public static ShadowLevel GetShadows()
    {
        return ManagerLocator.Save.Options.Shadows;
    }

    /// <summary>
    /// The level is passed through unchanged; the dropdown supplies 0, 2, 4 or 8 samples.
    /// </summary>
    public static void SetAntiAliasing(int antialiasingLevel)
    {
        QualitySettings.antiAliasing = antialiasingLevel;
        ManagerLocator.Save.Options.AALevel = antialiasingLevel;
    }

    public static int GetAALevel()
    {
        return ManagerLocator.Save.Options.AALevel;
    }

    #endregion

    #region Misc Options

    public static void SetEmailFontSize(FontSize size)
    {
        ManagerLocator.Save.Options.FontSize = size;
    }

    public static FontSize GetEmailFontSize()
    {
        return ManagerLocator.Save.Options.FontSize;
    }

    /// <summary>
    /// Returns 1 if the save manager is null or not initialized. Otherwise Small or any unknown
    /// size gives 1, Medium 1.2 and Large 1.5, so a 20-point base becomes 24 at Medium.
    /// </summary>
    public static float GetFontSizeMultiplier()
    {
        if (ManagerLocator.Save == null || !ManagerLocator.Save.IsInitialized)
        {
            return 1f;
        }

        switch (ManagerLocator.Save.Options.FontSize)
        {
            case FontSize.Medium:
                {
                    return 1.2f;
                }
            case FontSize.Large:
                {
                    return 1.5f;
                }
            case FontSize.Small:
            default:
                {
                    return 1f;
                }
        }
    }

    public static void SetHighlightColourIndex(int highlightColourIndex)
    {
        ManagerLocator.Save.Options.HighlightColourIndex = highlightColourIndex;
    }

    public static int GetHighlightColourIndex()
    {
        return ManagerLocator.Save.Options.HighlightColourIndex;
    }

    /// <summary>
    /// The stored index must lie within the save manager's HighlightColours table.
    /// </summary>
    public static Color GetHighlightColour()
    {
        return ManagerLocator.Save.HighlightColours[ManagerLocator.Save.Options.HighlightColourIndex];
    }

    #endregion

    #region Data Saving

    public static void ClearSaveData()
    {
        ManagerLocator.Save.ClearSaveData();
    }

    public static void SaveOptions()
    {
        ManagerLocator.Save.SaveOptions();
    }
    #endregion
}
