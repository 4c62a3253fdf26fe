/*
 * Posts a music event to the music manager when the object starts, converting the Track chosen in
 * the inspector to an FMOD event GUID.
 */
using System;
using SoldeNix;
using UnityEngine;

public class FireFmodMusicEventOnStart : MonoBehaviour
{
    public enum Track
    {
        Track01,
        Track02,
        Track03,
        Track04
    }

    public Track MusicTrack;

    private void Start()
    {
        ManagerLocator.Music.PostMusicEvent(GetGuidFromEnum(MusicTrack));
    }

    private Guid GetGuidFromEnum(Track track)
    {
        // Track01 to Track04 map to the main title, prep room, Track03 and ending song GUIDs; any
        // value outside the enum, such as a cast integer, falls back to the main title.
        switch (track)
        {
            case Track.Track01:
                return FMODConstants.Events.Music.MainTitleGuid;
            case Track.Track02:
                return FMODConstants.Events.Music.PrepRoomGuid;
            case Track.Track03:
                return FMODConstants.Events.Music.Track03Guid;
            case Track.Track04:
                return FMODConstants.Events.Music.EndingSongGuid;
            default:
                return FMODConstants.Events.Music.MainTitleGuid;
        }
    }
}
