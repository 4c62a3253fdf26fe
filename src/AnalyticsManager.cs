/*
 * Collects gameplay and machine data and sends it as Unity Analytics custom events. A caller opens
 * a section with StartSceneTimer and a label, reports what happens through the desktop, email and
 * NPC methods, then calls the End method whose label matches. That method sends its own event,
 * then a SectionComplete event, and ResetEventState clears all per-section state for the next
 * section. Scene and email times build up in per-frame coroutines that write into shared entry
 * objects, which the End methods read later. Initialize also sends a one-off system event and
 * starts a resource report that repeats until the component is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;

public class AnalyticsManager : MonoBehaviour, SoldeNix.IManager
{
    //Constants
    private const string ANALYTICSEVENT_SETTINGS = "Settings";
    private const string ANALYTICSEVENT_SYSTEM = "System";
    private const string ANALYTICSEVENT_RESOURCES = "Resources";
    private const string ANALYTICSEVENT_SECTION = "SectionComplete";
    private const string ANALYTICSEVENT_PREPROOMSTART = "DayEvent_PrepRoomStart";
    private const string ANALYTICSEVENT_EMAILS = "DayEvent_Desktop";
    private const string ANALYTICSEVENT_STATION = "DayEvent_Station";
    private const string ANALYTICSEVENT_VIEWING = "DayEvent_ViewingRoom";
    private const string ANALYTICSEVENT_SUICIDE = "SuicideChoice";

    private const string ANALYTICSPARAMETER_DAY = "Day";
    private const string ANALYTICSPARAMETER_PART = "Part";
    private const string ANALYTICSPARAMETER_SCENETIME = "SceneTime";
    private const string ANALYTICSPARAMETER_EMAILLIST = "EmailThread_";
    private const string ANALYTICSPARAMETER_DESKTOPEARLYEXIT = "DesktopEarlyExit";
    private const string ANALYTICSPARAMETER_TABCLICKED = "Tab";
    private const string ANALYTICSPARAMETER_SUICIDESELECTED = "Suicide";
    private const string ANALYTICSPARAMETER_NPCSPOKEN = "NPCName_";

    private const string ANALYTICSPARAMETER_FULLSCREEN = "Fullscreen";
    private const string ANALYTICSPARAMETER_RESOLUTION = "Resolution";
    private const string ANALYTICSPARAMETER_SHADOWQUALITY = "ShadowQuality";
    private const string ANALYTICSPARAMETER_AAQUALITY = "AAQuality";
    private const string ANALYTICSPARAMETER_FONTSIZE = "FontSize";
    private const string ANALYTICSPARAMETER_HIGHLIGHTCOLOUR = "HighlightColour";

    /// <summary>
    /// These resource parameter names are public, unlike most of the names above, so other code can
    /// refer to the same keys.
    /// </summary>
    public const string ANALYTICSPARAMETER_MONOUSEDSIZE = "MonoUsedSize";
    public const string ANALYTICSPARAMETER_MONOHEAPSIZE = "MonoHeapSize";
    public const string ANALYTICSPARAMETER_TOTALRESERVEDRAM = "TotalReservedRam";
    public const string ANALYTICSPARAMETER_FMODUSAGE = "FmodCurrentUsage";
    public const string ANALYTICSPARAMETER_FMODMAX = "FmodMaxCurrent";
    public const string ANALYTICSPARAMETER_CURRENTSCENE = "CurrentActiveScene";

    private const string ANALYTICSPARAMETER_OS = "OperatingSystem";
    private const string ANALYTICSPARAMETER_GFXCARDVENDOR = "GraphicsDeviceVendor";
    private const string ANALYTICSPARAMETER_GFXCARDNAME = "GraphicsDeviceName";
    private const string ANALYTICSPARAMETER_RAM = "SystemMemorySize";
    private const string ANALYTICSPARAMETER_CPU = "ProcessorType";

    /// <summary>
    /// Labels passed to StartSceneTimer; each End method sends only when the running scene entry
    /// carries its own label.
    /// </summary>
    public const string ANALYTICLABEL_PREPROOMSTART = "PrepRoom";
    public const string ANALYTICLABEL_DESKTOP = "Desktop";
    public const string ANALYTICLABEL_STATION = "Station";
    public const string ANALYTICLABEL_VIEWING = "Viewing";

    //Variables
    private TimerDictionaryEntry m_sceneEntry = null;
    /// <summary>
    /// Handle of the EventTimer coroutine that advances m_sceneEntry, kept so a later
    /// StartSceneTimer or ResetEventState can stop it.
    /// </summary>
    private Coroutine m_sceneTimer = null;

    /// <summary>
    /// Filled by SendEmailCount with one entry per thread; EndDesktop turns each entry into one
    /// event parameter.
    /// </summary>
    private List<EmailEntry> m_emailsRead = new List<EmailEntry>();
    private Coroutine m_emailTimer = null;

    /// <summary>
    /// Per-section flags, set by their public setters and cleared by ResetEventState after each
    /// SectionComplete event.
    /// </summary>
    private bool m_wasTabClicked = false;
    private bool m_wasSuicideSelected = false;
    private bool m_wasExitedEarly = false;

    /// <summary>
    /// Names are added on every SpeakWithNPC call, so repeats are allowed; EndPrepRoomViewing only
    /// checks membership.
    /// </summary>
    private List<string> m_npcsSpokenWith = new List<string>();
    private List<string> m_npcsAvailable = new List<string>();

    /// <summary>
    /// Mutable holder passed to EventTimer, so the coroutine and the End methods share one running
    /// total of seconds.
    /// </summary>
    [System.Serializable]
    private class TimerDictionaryEntry
    {
        public string key;
        public float value;
    }

    /// <summary>
    /// Per-thread reading time; AddTime accumulates across separate reads of the same thread, since
    /// StartReadingEmailThread reuses the existing entry.
    /// </summary>
    private class EmailEntry
    {
        private string m_emailThreadName;
        private float m_emailTime;
        private bool m_isReponseEmail;

        public EmailEntry(string emailName, bool responseEmail)
        {
            m_emailThreadName = emailName;
            m_isReponseEmail = responseEmail;
        }

        public string GetEmailName()
        {
            return m_emailThreadName;
        }

        public float GetEmailTime()
        {
            return m_emailTime;
        }

        public void AddTime(float time)
        {
            m_emailTime += time;
        }
    }

    public bool IsInitialized
    {
        get; private set;
    }

    /// <summary>
    /// Sets IsInitialized first, starts the repeating resource report, sends system stats, then
    /// calls onComplete synchronously before returning.
    /// </summary>
    public void Initialize(System.Action onComplete)
    {
        IsInitialized = true;
        StartCoroutine(TrackResourceUsage());
        SendSystemStats();
        onComplete();
    }

    /// <summary>
    /// Sends the player's current settings once; the fullscreen value becomes "Fullscreen" or
    /// "Window", and the resolution is formatted with the "f0" format.
    /// </summary>
    public void StartNewGame()
    {
        Dictionary<string, object> eventSettings = new Dictionary<string, object>
        {
            {ANALYTICSPARAMETER_FULLSCREEN, GameOptions.GetFullscreen() ? ANALYTICSPARAMETER_FULLSCREEN : "Window" },
            {ANALYTICSPARAMETER_RESOLUTION, GameOptions.GetResolution().ToString("f0") },
            {ANALYTICSPARAMETER_SHADOWQUALITY, GameOptions.GetShadows().ToString() },
            {ANALYTICSPARAMETER_AAQUALITY, "AALevel_" + GameOptions.GetAALevel().ToString() },
            {ANALYTICSPARAMETER_FONTSIZE, GameOptions.GetEmailFontSize().ToString() },
            {ANALYTICSPARAMETER_HIGHLIGHTCOLOUR, GameOptions.GetHighlightColour().ToString() }
        };
        
        Analytics.CustomEvent(ANALYTICSEVENT_SETTINGS, eventSettings);
    }

    public void SendSystemStats()
    {
        Dictionary<string, object> systemSpecs = new Dictionary<string, object>
        {
            { ANALYTICSPARAMETER_OS, SystemInfo.operatingSystem },
            { ANALYTICSPARAMETER_GFXCARDVENDOR, SystemInfo.graphicsDeviceVendor },
            { ANALYTICSPARAMETER_GFXCARDNAME, SystemInfo.graphicsDeviceName },
            { ANALYTICSPARAMETER_RAM, SystemInfo.systemMemorySize },
            { ANALYTICSPARAMETER_CPU, SystemInfo.processorType }
        };

        Analytics.CustomEvent(ANALYTICSEVENT_SYSTEM, systemSpecs);
    }

    /// <summary>
    /// Reads m_sceneEntry.value before ResetEventState sets m_sceneEntry to null, so the End
    /// methods must call this last.
    /// </summary>
    private void SendSectionCompleted(int day, int part)
    {
        Dictionary<string, object> eventData = new Dictionary<string, object>
        {
            { ANALYTICSPARAMETER_DAY, day },
            { ANALYTICSPARAMETER_PART, part },
            { ANALYTICSPARAMETER_SCENETIME, m_sceneEntry.value }
        };

        Analytics.CustomEvent(ANALYTICSEVENT_SECTION, eventData);
        ResetEventState();
    }

    public void EndPrepRoomStart(int day, int part)
    {
        // Returns quietly with state untouched when no timer is running or a different section's
        // label is active, so a mismatched End call sends nothing.
        if (m_sceneEntry == null || (m_sceneEntry != null && m_sceneEntry.key != ANALYTICLABEL_PREPROOMSTART))
        {
            return;
        }

        Dictionary<string, object> eventData = new Dictionary<string, object>
        {
            { ANALYTICSPARAMETER_DAY, string.Format("Day {0}", day) },
            { ANALYTICSPARAMETER_SCENETIME, m_sceneEntry.value }
        };

        Analytics.CustomEvent(ANALYTICSEVENT_PREPROOMSTART, eventData);
        SendSectionCompleted(day, part);
    }

    public void EndDesktop(int day, int part)
    {
        if (m_sceneEntry == null || (m_sceneEntry != null && m_sceneEntry.key != ANALYTICLABEL_DESKTOP))
        {
            return;
        }

        Dictionary<string, object> eventData = new Dictionary<string, object>
        {
            { ANALYTICSPARAMETER_DAY, string.Format("Day {0}", day) },
            { ANALYTICSPARAMETER_SCENETIME, m_sceneEntry.value },
            { ANALYTICSPARAMETER_TABCLICKED, m_wasTabClicked },
            { ANALYTICSPARAMETER_DESKTOPEARLYEXIT, m_wasExitedEarly }
        };

        // Keys are "EmailThread_" plus the thread name, with total seconds as the value; two
        // entries with the same name make Dictionary.Add throw ArgumentException.
        for (int i = 0; i < m_emailsRead.Count; ++i)
        {
            eventData.Add(ANALYTICSPARAMETER_EMAILLIST + m_emailsRead[i].GetEmailName(), m_emailsRead[i].GetEmailTime());
        }

        Analytics.CustomEvent(ANALYTICSEVENT_EMAILS, eventData);
        SendSectionCompleted(day, part);
    }

    public void EndStation(int day, int part)
    {
        if (m_sceneEntry == null || (m_sceneEntry != null && m_sceneEntry.key != ANALYTICLABEL_STATION))
        {
            return;
        }

        Dictionary<string, object> eventData = new Dictionary<string, object>
        {
            { ANALYTICSPARAMETER_DAY, string.Format("Day {0}", day) },
            { ANALYTICSPARAMETER_SCENETIME, m_sceneEntry.value }
        };

        Analytics.CustomEvent(ANALYTICSEVENT_STATION, eventData);
        SendSectionCompleted(day, part);
    }

    public void EndPrepRoomViewing(int day, int part)
    {
        if (m_sceneEntry == null || (m_sceneEntry != null && m_sceneEntry.key != ANALYTICLABEL_VIEWING))
        {
            return;
        }

        Dictionary<string, object> eventDataDictionary = new Dictionary<string, object>
        {
            { ANALYTICSPARAMETER_DAY, string.Format("Day {0}", day) },
            { ANALYTICSPARAMETER_SCENETIME, m_sceneEntry.value }
        };

        // Adds one true/false parameter per available NPC, telling whether that name appears in
        // m_npcsSpokenWith; a repeated available name makes Add throw.
        for (int i = 0; i < m_npcsAvailable.Count; ++i)
        {
            eventDataDictionary.Add(ANALYTICSPARAMETER_NPCSPOKEN + m_npcsAvailable[i], m_npcsSpokenWith.Contains(m_npcsAvailable[i]));
        }

        Analytics.CustomEvent(ANALYTICSEVENT_VIEWING, eventDataDictionary);
        SendSectionCompleted(day, part);
    }

    public void EarlyExit()
    {
        m_wasExitedEarly = true;
    }

    public void EmailTabClicked()
    {
        m_wasTabClicked = true;
    }

    /// <summary>
    /// Stops any running scene timer so only one coroutine advances the scene time, then starts a
    /// new entry at zero under the given label.
    /// </summary>
    public void StartSceneTimer(string sceneName)
    {
        if (m_sceneTimer != null)
        {
            StopCoroutine(m_sceneTimer);
        }

        m_sceneEntry = new TimerDictionaryEntry
        {
            key = sceneName,
            value = 0
        };

        m_sceneTimer = StartCoroutine(EventTimer(m_sceneEntry));

        Debug.Log("Starting scene timer for " + sceneName);
    }

    /// <summary>
    /// Creates one entry per path, marking only the entry whose index equals responseIndex; a
    /// negative or out-of-range index marks none.
    /// </summary>
    public void SendEmailCount(string[] emailThreadPaths, int responseIndex)
    {
        for (int i = 0; i < emailThreadPaths.Length; ++i)
        {
            CreateEmailEntry(emailThreadPaths[i], i == responseIndex);
        }
    }

    /// <summary>
    /// Stops the previous thread's timer first, so at most one thread gains time at once; an
    /// unknown name leaves no email timer running.
    /// </summary>
    public void StartReadingEmailThread(string threadName)
    {
        if (m_emailTimer != null)
        {
            StopCoroutine(m_emailTimer);
        }

        EmailEntry emailTime = GetEmailEntry(threadName);
        if (emailTime != null)
        {
            m_emailTimer = StartCoroutine(EmailTimer(emailTime));
        }
    }

    private EmailEntry CreateEmailEntry(string emailThreadName, bool isResponseEmail)
    {
        EmailEntry entry = new EmailEntry(emailThreadName, isResponseEmail);
        m_emailsRead.Add(entry);
        return entry;
    }

    /// <summary>
    /// Linear search by exact name that returns the first match, or null when the thread was never
    /// registered.
    /// </summary>
    private EmailEntry GetEmailEntry(string emailThreadName)
    {
        for (int i = 0; i < m_emailsRead.Count; ++i)
        {
            if (m_emailsRead[i].GetEmailName() == emailThreadName)
            {
                return m_emailsRead[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Keeps the caller's list by reference rather than copying it, so the Clear in ResetEventState
    /// empties the caller's list as well.
    /// </summary>
    public void SendNPCLine(List<string> npcs)
    {
        m_npcsAvailable = npcs;
    }

    public void SpeakWithNPC(string npcName)
    {
        m_npcsSpokenWith.Add(npcName);
    }

    /// <summary>
    /// Sends its event at once instead of waiting for a section end; bool formatting yields
    /// "Selected_True" or "Selected_False".
    /// </summary>
    public void SuicideSelected(bool selected)
    {
        Analytics.CustomEvent(ANALYTICSEVENT_SUICIDE, new Dictionary<string, object>
        {
            {ANALYTICSPARAMETER_SUICIDESELECTED, string.Format("Selected_{0}", selected) }
        });

        m_wasSuicideSelected = selected;
    }

    /// <summary>
    /// Adds scaled Time.deltaTime each frame, so time does not advance while Time.timeScale is
    /// zero; for example, 120 frames at 60 fps add about 2.0.
    /// </summary>
    private IEnumerator EventTimer(TimerDictionaryEntry entry)
    {
        while (true)
        {
            entry.value += Time.deltaTime;
            yield return null;
        }
    }

    private IEnumerator EmailTimer(EmailEntry emailTime)
    {
        while (true)
        {
            emailTime.AddTime(Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Stops both coroutines, but leaves their handle fields set, so a later StopCoroutine call in
    /// a Start method receives an already stopped handle.
    /// </summary>
    private void ResetEventState()
    {
        m_wasExitedEarly = false;
        m_wasTabClicked = false;
        m_wasSuicideSelected = false;

        m_npcsAvailable.Clear();
        m_npcsSpokenWith.Clear();
        m_emailsRead.Clear();

        m_sceneEntry = null;

        if (m_sceneTimer != null)
        {
            StopCoroutine(m_sceneTimer);
        }

        if (m_emailTimer != null)
        {
            StopCoroutine(m_emailTimer);
        }

        Debug.Log("Analytics tracking reset.");
    }

    /// <summary>
    /// The first report goes out as soon as Initialize starts this coroutine; one
    /// WaitForSecondsRealtime is reused, giving a report every 360 unscaled seconds.
    /// </summary>
    private IEnumerator TrackResourceUsage()
    {
        WaitForSecondsRealtime wait = new WaitForSecondsRealtime(360);

        // Unity's overloaded null check makes this false once the component is destroyed, which
        // ends the loop.
        while (this != null)
        {
            FMOD.Memory.GetStats(out int fmodCurrent, out int fmodMax);

            Dictionary<string, object> eventData = new Dictionary<string, object>
            {
                { ANALYTICSPARAMETER_OS, SystemInfo.operatingSystem },
                { ANALYTICSPARAMETER_GFXCARDVENDOR, SystemInfo.graphicsDeviceVendor },
                { ANALYTICSPARAMETER_MONOUSEDSIZE, Profiler.GetMonoUsedSize() },
                { ANALYTICSPARAMETER_MONOHEAPSIZE, Profiler.GetMonoHeapSize() },
                { ANALYTICSPARAMETER_TOTALRESERVEDRAM, Profiler.GetTotalReservedMemory() },
                { ANALYTICSPARAMETER_FMODUSAGE, fmodCurrent },
                { ANALYTICSPARAMETER_FMODMAX, fmodMax },
                { ANALYTICSPARAMETER_CURRENTSCENE, SceneManager.GetActiveScene().name }
            };

            Analytics.CustomEvent(ANALYTICSEVENT_RESOURCES, eventData);
            yield return wait;
        }
    }
}
