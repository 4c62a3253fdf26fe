using SoldeNix;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

/// <summary>
/// Manages the overlay canvas: the loading screen fades, the pause and debug menus and the save indicator.
/// </summary>
public class OverlayManager : MonoBehaviour, IManager
{
    /// <summary>
    /// Event called when the loading screen fades to black.
    /// </summary>
    public event Action FadeInSceneEvent;

    /// <summary>
    /// A container for the data used when changing the scene.
    /// </summary>
    public class LoadingScreenData
    {
        public float FadeOutTime = 1.0f;
        public float FadeTextTime = 1.0f;
        public float FadeInTime = 1.0f;
        public float MinimumLoadTime = 4.0f;

        public String TextToDisplay;
        public Color FadeColour;
        public Color TextColour;

        public String NextSceneName;
        public object NextSceneData;

        public bool IsComplete;
    }

    /// <summary>
    /// The GameObject containing all necessary objects for fading
    /// </summary>
    public GameObject FadeContainer;

    public GameObject PauseMenu;
    public GameObject DebugMenu;

    /// <summary>
    /// The image on the loading screen used to make it fade.
    /// </summary>
    private Image m_backgroundImage;

    public GameObject HomeButton;

    /// <summary>
    /// The text that is on the loading screen.
    /// </summary>
    private Text m_displayText;

    /// <summary>
    /// The save animator component.
    /// </summary>
    public Animator SaveAnimator;

    public String SaveAnimatorStartTrigger;

    public String SaveAnimatorEndTrigger;

    /// <summary>
    /// The hash for the save animator start trigger.
    /// </summary>
    private int m_saveStartTrigger;

    /// <summary>
    /// The hash for the save animator end trigger.
    /// </summary>
    private int m_saveEndTrigger;

    /// <summary>
    /// The canvas containing each overlay element.
    /// </summary>
    public Canvas OverlayCanvas { get; private set; }

    /// <summary>
    /// The cursor sprite between mouse and controller.
    /// </summary>
    public GameCursor Cursor { get; private set; }

    public bool IsPaused { get; private set; }

    public bool IsDebug { get; private set; }

    public bool IsInitialized { get; private set; }

    public void Initialize(Action onComplete)
    {
        OverlayCanvas = GetComponent<Canvas>();
        Cursor = GetComponentInChildren<GameCursor>();
        m_backgroundImage = FadeContainer.GetComponentInChildren<Image>();
        m_displayText = FadeContainer.GetComponentInChildren<Text>();

        IsPaused = false;

        IsInitialized = true;

        m_saveStartTrigger = Animator.StringToHash(SaveAnimatorStartTrigger);
        m_saveEndTrigger = Animator.StringToHash(SaveAnimatorEndTrigger);

        HomeButton.GetComponent<ShowForScenes>().RegisterToSceneEvents();

        onComplete();
    }

    private void Update()
    {
        if(IsInitialized && Input.GetButtonDown("Cancel"))
        {
            if (IsPaused) { Unpause(); } else { Pause(); }
        }
    }
    /// <summary>
    /// Loops through all the scene in the scene manager. If one of the scenes is the loading
	/// screen scene, this funciton returns true, otherwise it returns false.
    /// </summary>
    public bool IsOnLoadingScene()
    {
        int totalScenes = SceneManager.sceneCount;
        for (int sceneIndex = 0; sceneIndex < totalScenes; ++sceneIndex)
        {
            if (SceneManager.GetSceneAt(sceneIndex).name.Contains(Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading)))
            {
                return true;
            }
        }
        return false;
    }

    public void Pause()
    {
        String curScene = SceneManager.GetActiveScene().name;
        if (curScene == Scenes.GetSceneNameFromEnum(Scenes.Scene.Splash) ||
            curScene == Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading))
        {
            return;
        }

        IsPaused = true;
        PauseMenu.SetActive(IsPaused);
    }

    public void Unpause()
    {
        IsPaused = false;
        PauseMenu.SetActive(IsPaused);
    }

    public void Debug()
    {
        IsDebug = true;
        DebugMenu.SetActive(IsDebug);
    }

    public void Undebug()
    {
        IsDebug = false;
        DebugMenu.SetActive(IsDebug);
    }

    /// <summary>
    /// Coroutine that fades the background color of the overlay.
    /// </summary>
    /// <param name="colour">The colour to fade to.</param>
    /// <param name="time">The time to fade over.</param>
    /// <returns>IEnumerator</returns>
    public System.Collections.IEnumerator FadeToColour(Color colour, float time)
    {
        FadeContainer.SetActive(true);
        float timer = 0.0f;
        colour.a = 0.0f;
        m_backgroundImage.color = colour;
        while (timer < time)
        {
            timer = Mathf.Clamp(timer + Time.deltaTime, 0.0f, time);
            colour.a = timer / time;
            m_backgroundImage.color = colour;
            yield return null;
        }
    }

    /// <summary>
    /// The coroutine that is responsible for fading to opaque on the loading screen.
    /// Expects a <see cref="OverlayManager.LoadingScreenData"/>.
    /// </summary>
    /// <param name="sceneData">The next scene name and object to pass to it.</param>
    /// <returns>IEnumerator</returns>
    public System.Collections.IEnumerator FadeToOpaque(LoadingScreenData sceneData)
    {
        // First, show the loading screen
        m_backgroundImage.transform.parent.gameObject.SetActive(true);
        m_displayText.text = sceneData.TextToDisplay;
        Color backgroundColour = sceneData.FadeColour;
        Color textColour = sceneData.TextColour;

        float timer = 0.0f;
        while (timer < sceneData.FadeOutTime)
        {
            timer = Mathf.Clamp(timer + Time.deltaTime, 0.0f, sceneData.FadeOutTime);
            backgroundColour.a = timer / sceneData.FadeOutTime;
            m_backgroundImage.color = backgroundColour;
            yield return null;
        }

        // Unloading scenes...
        int sceneCount = SceneManager.sceneCount;
        for(int sceneIdx = 0; sceneIdx < sceneCount; ++sceneIdx)
        {
            String curSceneName = SceneManager.GetSceneAt(sceneIdx).name;
            if(curSceneName.Contains(Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading)))
            {
                continue;
            }

            ManagerLocator.
                SceneManager.
                UnloadScene(SceneManager.GetSceneAt(sceneIdx).name);
        }

        ManagerLocator.
            SceneManager.
            LoadSceneAdditiveAsync(sceneData.NextSceneName,
                                   sceneData.NextSceneData,
                                   (data) => { sceneData.IsComplete = true; });


        float MinimumLoadTime = sceneData.MinimumLoadTime;
        if (string.IsNullOrEmpty(sceneData.TextToDisplay))
        {
            MinimumLoadTime = 0.2f;
        }
        else
        {
            // Show text...
            timer = 0.0f;
            while (timer < sceneData.FadeTextTime)
            {
                timer = Mathf.Clamp(timer + Time.deltaTime, 0.0f, sceneData.FadeTextTime);
                textColour.a = timer / sceneData.FadeTextTime;
                m_displayText.color = textColour;
                yield return null;
            }
        }
        // Wait for the scene to actually finish loading so we don't see any popping and wait for the minimum load time...
        timer = 0.0f;
        while (timer < MinimumLoadTime || sceneData.IsComplete == false)
        {
            timer = Mathf.Clamp(timer + Time.deltaTime, 0.0f, MinimumLoadTime);
            yield return null;
        }

        // Show the new scene...
        ManagerLocator.SceneManager.SetSceneActive(sceneData.NextSceneName);

        if (FadeInSceneEvent != null)
        {
            FadeInSceneEvent();
        }

        timer = 0.0f;
        while (timer < sceneData.FadeInTime)
        {
            timer = Mathf.Clamp(timer + Time.deltaTime, 0.0f, sceneData.FadeInTime);
            backgroundColour.a = 1.0f - (timer / sceneData.FadeInTime);
            m_backgroundImage.color = backgroundColour;
            if (string.IsNullOrEmpty(sceneData.TextToDisplay) == false)
            {
                textColour.a = 1.0f - (timer / sceneData.FadeInTime);
                m_displayText.color = textColour;
            }
            yield return null;
        }
        // Done showing the new scene so disable the loading screen and MOVE ON.
        m_backgroundImage.transform.parent.gameObject.SetActive(false);
        ManagerLocator.SceneManager.UnloadScene(Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading));
    }

    public void StartSave()
    {
        if (!RuntimePlatformHelper.IsMobile)
        {
            SaveAnimator.SetTrigger(m_saveStartTrigger);
        }
    }

    public void EndSave()
    {
        if (!RuntimePlatformHelper.IsMobile)
        {
            SaveAnimator.SetTrigger(m_saveEndTrigger);
        }
    }
}
