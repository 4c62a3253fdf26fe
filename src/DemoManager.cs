using System;
using UnityEngine;
using SoldeNix;

/// <summary>
/// A manager that handles attract mode.
/// </summary>
public class DemoManager : MonoBehaviour, IManager
{
    /// <summary>
    /// The time limit before the demo should trigger.
    /// </summary>
    public const float UNATTENDED_TIME_LIMIT = 120.0f;

    /// <summary>
    /// Whether the demo should trigger.
    /// </summary>
    private bool m_canReset;

    /// <summary>
    /// The timer that tracks input.
    /// </summary>
    private float m_resetTimer;

    public bool IsInitialized
    {
        get;
        private set;
    }

    public void Initialize(Action onComplete)
    {
        ManagerLocator.ManagersInitializedEvent += ManagersLoaded;
        IsInitialized = true;
        m_resetTimer = 0.0f;
        onComplete();
    }

    /// <summary>
    /// All the game's managers have loaded and finished their initalization, so trigger the demo logic.
    /// </summary>
    private void ManagersLoaded()
    {
        m_canReset = true;
    }

    /// <summary>
    /// Resets the game by reloading the splash screen.
    /// </summary>
    private void Reset()
    {
        m_resetTimer = 0.0f;
        ManagerLocator.
            SceneManager.
            LoadSceneAsync(Scenes.GetSceneNameFromEnum(Scenes.Scene.Splash), null, null);
    }
}
