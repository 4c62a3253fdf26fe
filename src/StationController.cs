/*
 * Scene controller for the station scene, holding state that sequence actions reach through the
 * singleton: buttons keyed by type, the live station cursor, the info text and a dimming overlay.
 * Initialize must run before any button lookup, since it fills the button table and swaps the
 * cursor prefab for an instance. LoadSequenceScene loads a scene additively, takes the first
 * Sequence found, wires its completion callback and starts it. On desktop the tool box fades in on
 * hover and out on unhover; on mobile it snaps on and off with buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using SoldeNix;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StationController : Singleton<StationController>, ISceneViewController
{
    public Text InfoText;
    public Image Fade;
    public Sequence SequenceController;
    public Camera Camera;
    [SerializeField] private StationCursor m_stationCursor;
    public Canvas StationCanvas;
    public GameObject ToolBox;
    public Text ToolText;
    private CanvasGroup m_group;
    /// <summary>
    /// Alpha the tool box fades toward each frame on desktop.
    /// </summary>
    private float m_targetAlpha = 0.0f;

    public bool Initialized { get; private set; }

    private string m_defaultText = string.Empty;
    private Dictionary<StationCursor.StationButtonType, StationButton> m_buttons = new Dictionary<StationCursor.StationButtonType, StationButton>();
    public StationCursor StationCursor { get { return m_stationCursor; } }

    /// <summary>
    /// Overlay alpha while shown, about two thirds.
    /// </summary>
    public float FadeAmount = .6666666667f;

    private Color m_fadeColour = Color.black;

    /// <summary>
    /// Upper limit on the per-frame lerp factor of the tool box fade.
    /// </summary>
    public float MaxFadeStep = 0.05f;
    private RepositionOnDeviceRotation[] m_rotationObjects;

    public int DebugCadaver = 0;

    public bool MoveCursorOnRelease = false;

    public override void Awake()
    {
        IsPersistent = false;

        m_group = ToolBox.GetComponent<CanvasGroup>();
        if(RuntimePlatformHelper.IsMobile)
        {
            m_targetAlpha = 0f;
            m_group.alpha = 0f;
        }

        base.Awake();
    }

    public void Update()
    {
        if(!RuntimePlatformHelper.IsMobile)
        {
            // The lerp factor is the remaining gap capped at MaxFadeStep. From 0 toward 1 with
            // 0.05 the alpha goes 0.05, then 0.0975; once the gap is under 0.05 the factor shrinks
            // with it, so steps get smaller.
            m_group.alpha = Mathf.Lerp(m_group.alpha, m_targetAlpha, Mathf.Clamp((Mathf.Abs(m_targetAlpha - m_group.alpha)), 0.0f, MaxFadeStep));

            // Snapping below 0.025 lets a fade out end at exactly zero instead of creeping down.
            if(m_group.alpha < 0.025f )
            {
                m_group.alpha = 0.0f;
            }
        }
    }

    public virtual void Initialize(object LoadData)
    {
        StationButton[] buttons = StationCanvas.GetComponentsInChildren<StationButton>();
        foreach(StationButton button in buttons)
        {
            // Dictionary.Add throws on a repeated key, so each ItemType may appear on only one
            // button and Initialize can only fill the table once.
            m_buttons.Add(button.ItemType, button);
            button.OnButtonOn.AddListener(ShowMobileToolbox);
            button.OnButtonOff.AddListener(HideMobileToolbox);
        }

        // From here the StationCursor property returns this instance, not the prefab.
        m_stationCursor = GameObject.Instantiate(m_stationCursor);
        m_stationCursor.Initialize(MoveCursorOnRelease);
        m_stationCursor.transform.SetParent(this.transform);

        // When GameState.Day is 0, day DebugCadaver with part 3 is set instead.
        if (GameState.Day == 0)
        {
            GameState.SetDayAndPart(DebugCadaver, 3, true);
        }
    }

    protected void LoadSequenceScene(string sceneName, UnityEngine.Events.UnityAction OnSequenceComplete)
    {
        ManagerLocator.SceneManager.LoadSceneAdditiveAsync(sceneName, null, delegate(SceneData data)
        {
            GameObject[] rootGameObjects = data.SceneAsset.GetRootGameObjects();

            foreach (GameObject root in rootGameObjects)
            {
                // The first root holding a Sequence wins; later ones are ignored.
                Sequence sequence = root.GetComponentInChildren<Sequence>();

                if (sequence != null)
                {
                    SequenceController = sequence;
                    break;
                }
            }

            // SequenceController is only overwritten when one is found, so an already assigned
            // controller stays in use and the error only logs when none exists.
            if (SequenceController == null)
            {
                Debug.LogError(string.Format("No sequence controller found in {0}.", data.SceneName));
            }
            else
            {
                SequenceController.SequenceCompleteEvent.AddListener(OnSequenceComplete);
                SequenceController.StartActionSequence();
            }            

            SetUpRotateableObjects();
            Initialized = true;
        });
    }

    public virtual void OnLoadComplete()
    {
    }

    public void SetDefaultText(string defaultText)
    {
        // Kept so HideOverrideText can restore it.
        m_defaultText = defaultText;
        InfoText.text = m_defaultText;
    }

    public void SetOverrideText(string overrideText)
    {
        InfoText.text = overrideText;
    }

    public void HideOverrideText()
    {
        InfoText.text = m_defaultText;
    }

    public void ShowOverlay()
    {
        Fade.enabled = true;
        m_fadeColour.a = FadeAmount;
        Fade.color = m_fadeColour;
        // As a raycast target the overlay takes pointer events, blocking UI beneath it.
        Fade.raycastTarget = true;
    }

    public void HideOverlay()
    {
        Fade.enabled = false;
        m_fadeColour.a = 0.0f;
        Fade.color = m_fadeColour;
        Fade.raycastTarget = false;
    }

    public void OnButtonHover(PointerEventData data)
    {
        ToolText.text = data.pointerEnter.name;
        if(!RuntimePlatformHelper.IsMobile)
        {
            m_targetAlpha = 1f;
        }
    }

    public void OnButtonUnhover(PointerEventData data)
    {
        if(!RuntimePlatformHelper.IsMobile)
        {
            m_targetAlpha = 0f;
        }
    }

    public StationButton GetStationButton(StationCursor.StationButtonType buttonType)
    {
        // The indexer throws KeyNotFoundException for a type with no button, including every type
        // before Initialize.
        return m_buttons[buttonType];
    }

    private void GatherRotationObjects()
    {
        m_rotationObjects = ObjectUtilities.FindAllComponentsOfType<RepositionOnDeviceRotation>();
    }

    private void SetUpRotateableObjects()
    {
        GatherRotationObjects();
        // Objects are placed for the current orientation once; no orientation change event is
        // subscribed here.
        PositionRotationObjects(ManagerLocator.Orientation.CurrentOrientation);

        EnableObjectForRotation[] enableObjects = ObjectUtilities.FindAllComponentsOfType<EnableObjectForRotation>();
        for(int i = 0; i < enableObjects.Length; ++i)
        {
            enableObjects[i].UpdateOrientation(ManagerLocator.Orientation.CurrentOrientation);
        }
    }

    private void PositionRotationObjects( DeviceRotation rotation)
    {
        for (int i = 0; i < m_rotationObjects.Length; ++i)
        {
            m_rotationObjects[i].RepositionForRotation(rotation);
        }
    }

    private void ShowMobileToolbox()
    {
        if (RuntimePlatformHelper.IsMobile)
        {
            // Both values are set because Update skips the fade on mobile.
            m_group.alpha = 1f;
            m_targetAlpha = 1f;
        }
    }

    private void HideMobileToolbox()
    {
        if(RuntimePlatformHelper.IsMobile)
        {
            m_group.alpha = 0f;
            m_targetAlpha = 0f;
        }
    }
}
