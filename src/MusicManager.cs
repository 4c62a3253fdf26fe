using System;
using FMOD;
using UnityEngine;
using FMODUnity;
using System.Collections;
using SoldeNix;

/// <summary>
/// The Music Manager singleton.
/// </summary>
public class MusicManager : MonoBehaviour, IManager
{

    /// <summary>
    /// The current music event.
    /// </summary>
    private FMOD.Studio.EventInstance m_currentEvent;

    /// <summary>
    /// The GUID of the current music event.
    /// </summary>
    private Guid m_currentEventGuid;

    public bool IsInitialized
    {
        get { return RuntimeManager.IsInitialized; }
    }

    public void Initialize(Action onComplete)
    {
        FMOD.Studio.System fmodSystem = RuntimeManager.
            StudioSystem;

        StartCoroutine(WaitForFMOD(onComplete));
    }

    public void PostMusicEvent(Guid fmodEvent)
    {
        if (m_currentEventGuid == fmodEvent)
        {
            return;
        }

        if (m_currentEvent != null)
        {
            m_currentEvent.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            m_currentEvent.release();
        }
        m_currentEventGuid = fmodEvent;
        m_currentEvent = RuntimeManager.CreateInstance(fmodEvent);
        m_currentEvent.start();
    }

    public void PostMusicEvent(String fmodEvent)
    {
        PostMusicEvent(RuntimeManager.PathToGUID(fmodEvent));
    }

    /// <summary>
    /// Applies a float parameter to the current music event.
    /// </summary>
    /// <param name="eventName">Name of the Parameter</param>
    /// <param name="value">Parameter value.</param>
    public void ApplyParameter(String eventName, float value)
    {
        if (m_currentEvent != null)
        {
            m_currentEvent.setParameterValue(eventName, value);
        }
    }

    private IEnumerator WaitForFMOD(Action onComplete)
    {
        while (!IsFmodReady())
        {
            yield return null;
        }
        onComplete();
    }

    private bool IsFmodReady()
    {
        return RuntimeManager.IsInitialized && RuntimeManager.AnyBankLoading() == false;
    }
}
