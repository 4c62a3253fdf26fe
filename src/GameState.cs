/*
 * Static progress state shared across scenes: the current day and part, the suicide choice, and
 * the player's last position and rotation. The increment and set methods keep HasSavedPosition
 * consistent with progress, and the Get methods map the day to a room scene and outfits. Day and
 * Part start at 0 until ResetProgress or SetDayAndPart is called.
 */
using UnityEngine;

public static class GameState
{
    public static int Day { get; private set; }
    public static int Part { get; private set; }
    private const int SuicideDay = 5;
    public static bool SuicideSelected { get; private set; }

    private static Vector3 sm_lastPosition;
    private static Quaternion sm_lastRotation;

    public const int SuicidePart = 6;

    public static Vector3 LastPosition
    {
        get
        {
            return sm_lastPosition;
        }
        set
        {
            sm_lastPosition = value;
        }
    }

    public static Quaternion LastRotation
    {
        get
        {
            return sm_lastRotation;
        }
        set
        {
            sm_lastRotation = value;
        }
    }

    public static bool HasSavedPosition
    {
        get; set;
    }

    /// <summary>
    /// A new day always restarts at part 1 and discards the saved position, so the player does not
    /// reappear where the previous day ended.
    /// </summary>
    public static void IncrementDay()
    {
        Day += 1;
        Part = 1;
        HasSavedPosition = false;
    }

    /// <summary>
    /// Moving to the next part keeps HasSavedPosition true, so LastPosition and LastRotation can be
    /// reused.
    /// </summary>
    public static void IncrementPart()
    {
        Part += 1;
        HasSavedPosition = true;
    }

    public static void SetDayAndPart(int day, int part, bool resetPlayerPosition)
    {
        Part = part;
        Day = day;
        HasSavedPosition = !resetPlayerPosition;
    }

    public static void SetSuicide(bool value)
    {
        SuicideSelected = value;
    }

    public static bool IsSuicideDay()
    {
        return Day == SuicideDay;
    }

    /// <summary>
    /// True only on day 5 and after SetSuicide(true); the flag alone is not enough on any other
    /// day.
    /// </summary>
    public static bool IsSuicideCadaver()
    {
        return Day == SuicideDay && SuicideSelected;
    }

    public static void ResetProgress()
    {
        Day = 1;
        Part = 1;
        SuicideSelected = false;
        HasSavedPosition = false;
        PlayerManager.LastOutfit = PlayerManager.PlayerOutfit.None;
    }

    /// <summary>
    /// Joins day and part with a hyphen, for example "3-2" for day 3, part 2.
    /// </summary>
    public static string GetStateIdentifier()
    {
        return Day.ToString() + "-" + Part.ToString();
    }

    /// <summary>
    /// Day 9 gives NewOffice, day 10 gives ThankYou, and every other day, including 0, gives
    /// Preproom.
    /// </summary>
    public static string GetRoomSceneForCurrentDay()
    {
        switch (Day)
        {
            case 9:
                return Scenes.GetSceneNameFromEnum(Scenes.Scene.NewOffice);
            case 10:
                return Scenes.GetSceneNameFromEnum(Scenes.Scene.ThankYou);
            default:
                return Scenes.GetSceneNameFromEnum(Scenes.Scene.Preproom);
        }
    }

    public static PlayerManager.PlayerOutfit GetOutfitForDay()
    {
        switch (Day)
        {
            case 9:
                return PlayerManager.PlayerOutfit.Green;

            default:
                return PlayerManager.PlayerOutfit.Normal;
        }
    }

    /// <summary>
    /// Like GetOutfitForDay, day 9 gives Green, but every other day gives Funeral instead of
    /// Normal.
    /// </summary>
    public static PlayerManager.PlayerOutfit GetFuneralOutfitForDay()
    {
        switch (Day)
        {
            case 9:
                return PlayerManager.PlayerOutfit.Green;

            default:
                return PlayerManager.PlayerOutfit.Funeral;
        }
    }
}
