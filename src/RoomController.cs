using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Linq;
using SoldeNix;
using FMODUnity;
using FMOD.Studio;
#if ENABLE_CLOUD_SERVICES_ANALYTICS
using UnityEngine.Analytics;
#endif

public class RoomController : Singleton<RoomController>, ISceneViewController
{
    public int DebugDay = 0;
    public int DebugPart = 0;

    [SerializeField] private PlayerManager m_player;
    [SerializeField] private RoomCamera m_prepRoomCamera;
    [SerializeField] private RoomCamera m_viewingRoomCamera;
    [SerializeField] private ClickToMoveEffectController m_clickProjector;
    public Transform ViewingRoomEnterTarget;
    public Transform PrepRoomEnterTarget;
    [SerializeField] private RoomCursor m_cursor;

    // Cremation Sounds
    private EventInstance m_cremationLoopInstance;

    // Camera and Camera Container
    private GameObject m_cameraContainer;
    public Transform PrepRoomCameraTarget;
    public Transform ViewingRoomCameraTarget;
    public Transform CurrentCameraTarget;
    private Camera[] m_cameras = new Camera[0];

    // Outfit Data
    public class RoomControllerData
    {
        public PlayerManager.PlayerOutfit Outfit;
        public float LoadingFakeWaitTime;
    }

    // Offmeshlink
    public OffMeshLink DoorwayLink;
    public Animator DoorAnimator;

    // Sequence
    private PlayIntroSequenceOnRoomLoad m_intro;

    // Additive Scene
    private string m_additiveScene;

    // Properties
    public bool Initialized { get; private set; }
    public PlayerManager Player { get { return m_player; } }
    public RoomCamera PrepRoomCamera { get { return m_prepRoomCamera; } }
    public RoomCamera ViewingRoomCamera { get { return m_viewingRoomCamera; } }
    public ClickToMoveEffectController MoveProjector { get { return m_clickProjector; } }
    public Color HighlightColour { get { return GameOptions.GetHighlightColour(); } }
    public RoomCursor Cursor { get { return m_cursor; } }
    public Camera ActiveRoomCamera { get; private set; }

    public override void Awake()
    {
        IsPersistent = false;

        m_cameraContainer = new GameObject();
        m_cameraContainer.name = "Camera Container";
        m_cameraContainer.transform.SetParent(this.transform, false);

        m_player = GameObject.Instantiate(m_player);
        m_player.transform.SetParent(this.transform, false);

        m_prepRoomCamera = GameObject.Instantiate(m_prepRoomCamera);
        m_prepRoomCamera.transform.SetParent(m_cameraContainer.transform, false);

        m_viewingRoomCamera = GameObject.Instantiate(m_viewingRoomCamera);
        m_viewingRoomCamera.transform.SetParent(m_cameraContainer.transform, false);

        // Listener
        GameObject camListenerContainer = new GameObject("FmodListener");
        camListenerContainer.transform.SetParent(m_cameraContainer.transform, false);
        camListenerContainer.AddComponent<StudioListener>();
        camListenerContainer.transform.localPosition = m_prepRoomCamera.transform.localPosition;
        camListenerContainer.transform.localRotation = m_prepRoomCamera.transform.localRotation;

        m_cameras = this.GetComponentsInChildren<Camera>(true);

        CurrentCameraTarget = PrepRoomCameraTarget;
        ActiveRoomCamera = m_prepRoomCamera.Camera;

        if (ManagerLocator.Orientation != null)
        {
            ChangeCameraOrientation(ManagerLocator.Orientation.CurrentOrientation);
        }        

        base.Awake();
    }

    public void OnEnable()
    {
        if (ManagerLocator.Orientation != null)
        {
            ManagerLocator.Orientation.DeviceOrientationChangeEvent += ChangeCameraOrientation;
        }
    }

    public void OnDisable()
    {
        if (ManagerLocator.Orientation != null)
        {
            ManagerLocator.Orientation.DeviceOrientationChangeEvent -= ChangeCameraOrientation;
        }
    }

    public void Initialize(object loadData)
    {
        bool isDebug = false;
        if (GameState.Day == 0)
        {
            isDebug = true;
            GameState.SetDayAndPart(DebugDay, DebugPart, true);
        }

        RoomControllerData dataObj = loadData as RoomControllerData;

        if (dataObj != null)
        {
            PlayerManager.LastOutfit = dataObj.Outfit;
        }

        if (PlayerManager.LastOutfit == PlayerManager.PlayerOutfit.None)
        {
            if (GameState.Part == 1)
            {
                PlayerManager.LastOutfit = GameState.GetOutfitForDay();
            }
            else
            {
                PlayerManager.LastOutfit = PlayerManager.PlayerOutfit.Funeral;
            }
        }

        m_player.ChangeOutfit(PlayerManager.LastOutfit);

        ManagerLocator.Overlay.Cursor.SetCursorImage(null, Vector2.zero);

        Cursor.CanControlCharacter = false;

        m_cursor = GameObject.Instantiate(m_cursor);
        m_cursor.transform.SetParent(this.transform, false);
        m_cursor.Initialize();

        m_additiveScene = GameState.GetRoomSceneForCurrentDay() + "_" + GameState.GetStateIdentifier();
        ManagerLocator.SceneManager.LoadSceneAdditiveAsync(m_additiveScene, null, delegate(SceneData sceneData)
        {
            if (GameState.HasSavedPosition)
            {
                m_player.transform.position = GameState.LastPosition;
                m_player.transform.rotation = GameState.LastRotation;
            }

            GameObject[] rootGameObjects = sceneData.SceneAsset.GetRootGameObjects();

            for (int i = 0; i < rootGameObjects.Length; ++i)
            {
                SaveOnRoomLoad save = rootGameObjects[i].GetComponentInChildren<SaveOnRoomLoad>();
                PlayIntroSequenceOnRoomLoad intro = rootGameObjects[i].GetComponentInChildren<PlayIntroSequenceOnRoomLoad>();

                if (save != null)
                {
                    save.TrySaveProgress();

                    if (GameState.Part == 1)
                    {
                        ManagerLocator.Analytics.StartSceneTimer("PrepRoom");
                    }
                    else
                    {
                        ManagerLocator.Analytics.StartSceneTimer("Viewing");
                        ManagerLocator.Analytics.SendNPCLine(rootGameObjects.Where(root => root.GetComponentInChildren<InteractiveSpokenDialog>(true) != null).Select(root => root.name).ToList());
                    }
                }

                if (intro != null && !GameState.HasSavedPosition)
                {
                    m_intro = intro;
                }
            }

            if (isDebug)
            {
                PlayIntroSequence();
            }
            else
            {
                ManagerLocator.Overlay.FadeInSceneEvent += PlayIntroSequence;
            }

            GameState.HasSavedPosition = true;

            Initialized = true;
        });
    }

    public void Update()
    {
        if( ManagerLocator.Orientation.ShouldFollow())
        {
            m_cameraContainer.transform.localPosition = m_player.transform.localPosition - Vector3.up * 0.08531508f;
        }
    }    

    public void TransitionToViewingRoom()
    {
        DoorwayLink.activated = true;
        Player.AgentController.SetAgentDestination(ViewingRoomEnterTarget.position);
        Cursor.CanControlCharacter = false;
        Player.AgentController.CanControl = false;
        this.StartCoroutine(ViewingRoomTransition(1.0f, 3.0f, 1.0f));
    }

    private IEnumerator ViewingRoomTransition(float fadeInViewingRoomTime, float animationLengthTime, float fadeOutViewingRoomTime)
    {
        float timer = 0.0f;

        while (timer < fadeInViewingRoomTime)
        {
            timer = Mathf.Clamp(timer + Time.deltaTime, 0.0f, fadeInViewingRoomTime);

            m_viewingRoomCamera.Alpha = timer / fadeInViewingRoomTime;

            yield return null;
        }

        timer = 0.0f;
        yield return null;

        m_player.GetComponentInChildren<Animator>().SetTrigger("WalktoViewingRoom");

        while (timer < animationLengthTime)
        {
            timer = Mathf.Clamp(timer + Time.deltaTime, 0.0f, animationLengthTime);

            m_prepRoomCamera.Alpha = 1.0f - (timer / animationLengthTime);

            // If we are following then don't mess with the container position as that will drive the camera
            if(!ManagerLocator.Orientation.ShouldFollow())
            {
                m_cameraContainer.transform.position = Vector3.Lerp(
                    PrepRoomCameraTarget.position, ViewingRoomCameraTarget.position, timer / animationLengthTime);
            }

            yield return null;
        }

        Player.AgentController.Agent.CompleteOffMeshLink();
        DoorAnimator.SetTrigger("Close");
        m_prepRoomCamera.Alpha = 0.0f;
        CurrentCameraTarget = ViewingRoomCameraTarget;
        ActiveRoomCamera = m_viewingRoomCamera.Camera;
        Player.AgentController.CanControl = true;

        Cursor.CanControlCharacter = true;
    }

    private void PlayIntroSequence()
    {
        if (null != m_intro)
        {
            StartCoroutine(IntroSequence(m_intro));
        }
        else
        {
            Cursor.CanControlCharacter = true;
        }

        ManagerLocator.Overlay.FadeInSceneEvent -= PlayIntroSequence;
    }

    private IEnumerator IntroSequence(PlayIntroSequenceOnRoomLoad sequence)
    {
        m_player.transform.position = sequence.transform.position;
        m_player.transform.rotation = sequence.transform.rotation;

        Animator playerAnimator = m_player.GetComponentInChildren<Animator>();
        sequence.StartAnimation(playerAnimator);

        float timer = 0.0f;

        while (timer < sequence.LoopTimeFromFadeIn)
        {
            timer += Time.deltaTime;

            yield return null;
        }

        sequence.TriggerAnimationComplete(playerAnimator);

        timer = 0.0f;

        while (timer < sequence.DelayBeforeControl)
        {
            timer += Time.deltaTime;

            yield return null;
        }

        Cursor.CanControlCharacter = true;
    }

    public float GetCameraOrthoSize()
    {
        return m_prepRoomCamera.isActiveAndEnabled ? m_prepRoomCamera.Camera.orthographicSize : m_viewingRoomCamera.Camera.orthographicSize;
    }

    public void SetCameraOrthoSize(float newSize)
    {
        for (int i = 0; i < m_cameras.Length; ++i)
        {
            m_cameras[i].orthographicSize = newSize;
        }
    }

    public void GoToDesktopScene(EmailList emails)
    {
        ManagerLocator.Analytics.EndPrepRoomStart(GameState.Day, GameState.Part);
        ManagerLocator.SceneManager.LoadSceneAdditiveAsync(
            Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading), LoadingViewController.CreateLoadingData(
            GetDesktopSceneForDay(), null, Color.white, Color.white, emails), null);
    }

    public void GoToStationScene(Scenes.Scene nextScene, bool shouldIncrementPart)
    {
        if(shouldIncrementPart)
        {
            GameState.IncrementPart();
        }

        ManagerLocator.SceneManager.LoadSceneAdditiveAsync(
            Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading), LoadingViewController.CreateLoadingData(
            Scenes.GetSceneNameFromEnum(nextScene), null, Color.white, Color.white, null), null);
    }

    public void EndDay()
    {
        ManagerLocator.Analytics.EndPrepRoomViewing(GameState.Day, GameState.Part);
        GameState.IncrementDay();
        ManagerLocator.SceneManager.LoadSceneAdditiveAsync(
            Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading), LoadingViewController.CreateLoadingData(
            GameState.GetRoomSceneForCurrentDay(), ManagerLocator.Date.GetDateStringForCurrentDay(), Color.black, Color.white,
            new RoomControllerData() { LoadingFakeWaitTime = 4.0f, Outfit = GameState.GetOutfitForDay() }), null);
    }

    /*--------------------------------------------------------------
     * Cremation Sounds
     *--------------------------------------------------------------*/

    public void StartCremationSound(Vector3 position)
    {
        m_cremationLoopInstance = FMODUnity.RuntimeManager.CreateInstance(FMODConstants.Events.SFX.Cremation.CremationLoopGuid);

        FMOD.ATTRIBUTES_3D attributes = new FMOD.ATTRIBUTES_3D();
        attributes.position = FMODUnity.RuntimeUtils.ToFMODVector(position);
        m_cremationLoopInstance.set3DAttributes(attributes);

        m_cremationLoopInstance.start();
    }

    public void StopCremationSound()
    {
        if (null != m_cremationLoopInstance)
        {
            m_cremationLoopInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            m_cremationLoopInstance.release();
            m_cremationLoopInstance = null;
        }
    }


    public void ChangeCameraOrientation(DeviceRotation orientation)
    {
        if(orientation.IsLandscape())
        {
            m_cameraContainer.transform.localPosition = CurrentCameraTarget.localPosition;
        }

        float camHeight = ManagerLocator.Orientation.GetRoomCameraOrthoHeight(orientation);
        m_prepRoomCamera.SetCameraHeights(camHeight);
        m_viewingRoomCamera.SetCameraHeights(camHeight);
    }

    private string GetDesktopSceneForDay()
    {
        if(RuntimePlatformHelper.IsMobile)
        {
            return Scenes.GetSceneNameFromEnum(Scenes.Scene.Desktop);
        }
        else
        {
            return Scenes.GetSceneNameFromEnum(Scenes.Scene.Desktop) + "_" + GameState.Day;
        }
    }
}
