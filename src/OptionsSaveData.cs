using SoldeNix;
using System;
using UnityEngine;

/// <summary>
/// A container class for the serializable options data.
/// </summary>
public class OptionsSaveData
{
    /// <summary>
    /// The version of the current save file.
    /// </summary>
    public int Version = 1;

    /// <summary>
    /// The revision of the game for which this save is valid for. Can be overriden by newer revisions.
    /// </summary>
    public int Revision;

    /// <summary>
    /// The save slot to load upon startup.
    /// </summary>
    public int SaveSlot;

    /// <summary>
    /// The desktop horizontal resolution.
    /// </summary>
    public int ScreenWidth;

    /// <summary>
    /// The desktop vertiacal resolution.
    /// </summary>
    public int ScreenHeight;

    /// <summary>
    /// Whether or not our screen is fullscreen.
    /// </summary>
    public GameOptions.FullscreenSettings Fullscreen;

    /// <summary>
    /// The music volume from 0.0f to 1.0f.
    /// </summary>
    public float MusicLevel;

    /// <summary>
    /// The SFX volume from 0.0f to 1.0f.
    /// </summary>
    public float SFXLevel;

    /// <summary>
    /// The anti aliasing setting. 0 = none, 2 = 2x, 4 = 4x, 8 = 8x.
    /// </summary>
    public int AALevel;

    /// <summary>
    /// The shadow quality setting.
    /// </summary>
    public GameOptions.ShadowLevel Shadows;

    public GameOptions.FontSize FontSize;

    public int HighlightColourIndex;

    /// <summary>
    /// A method that copies data from one options save file to another.
    /// </summary>
    /// <param name="otherRef">The other file to copy to.</param>
    public void CopyValues(OptionsSaveData otherRef)
    {
        otherRef.Version = Version;
        otherRef.Revision = Revision;
        otherRef.SaveSlot = SaveSlot;
        otherRef.MusicLevel = MusicLevel;
        otherRef.SFXLevel = SFXLevel;
        otherRef.FontSize = FontSize;
        otherRef.HighlightColourIndex = HighlightColourIndex;

        if (!RuntimePlatformHelper.IsMobile)
        {
            otherRef.ScreenWidth = ScreenWidth;
            otherRef.ScreenHeight = ScreenHeight;
            otherRef.Fullscreen = Fullscreen;
            otherRef.AALevel = AALevel;
            otherRef.Shadows = Shadows;
        }
    }
}
