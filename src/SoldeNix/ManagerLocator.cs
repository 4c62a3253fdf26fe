using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using UnityEngine;

namespace SoldeNix
{
    /// <summary>
    /// Initializes all the singleton managers in the game, and locates them for
    /// easy access.
    /// </summary>
    public class ManagerLocator : Singleton<ManagerLocator>
    {
        /// <summary>
        /// The name of the scene to switch to.
        /// </summary>
        static private String sm_sceneToLoad = null;

        /// <summary>
        /// Called when all the managers in the game have been initialized.
        /// </summary>
        public delegate void OnManagersInitialized();
        public static event OnManagersInitialized ManagersInitializedEvent;

        /// <summary>
        /// The number of managers waiting on other managers for initlization.
        /// </summary>
        private int m_numManagersToInformOfInitialization;

        /// <summary>
        /// The list of runtime managers in the game.
        /// </summary>
        private List<IManager> m_runtimeManagers = new
            List<IManager>();

        /// <summary>
        /// The name of the scene to switch to.
        /// </summary>
        public static String SceneToLoad
        {
            get { return sm_sceneToLoad; }
        }

        /// <summary>
        /// The scene manager singleton.
        /// </summary>
        public static SceneManager SceneManager { get; private set; }

        /// <summary>
        /// The music manager singleton.
        /// </summary>
        public static MusicManager Music { get; private set; }

        /// <summary>
        /// The demo manager singleton.
        /// </summary>
        public static DemoManager Demo { get; private set; }

        /// <summary>
        /// The prefab of the scene manager.
        /// </summary>
        public SceneManager SceneManagerObject;

        /// <summary>
        /// The prefab of the music manager.
        /// </summary>
        public MusicManager MusicManagerObject;

        /// <summary>
        /// The prefab of the demo manager.
        /// </summary>
        public DemoManager DemoManagerObject;

        /// <summary>
        /// The prefab of the overlay manager.
        /// </summary>
        public OverlayManager OverlayManagerObject;

        /// <summary>
        /// The overlay manager singleton.
        /// </summary>
        public static OverlayManager Overlay { get; private set; }


        /// <summary>
        /// The prefab of the date manager.
        /// </summary>
        public DateManager DateManagerObject;

        /// <summary>
        /// The date manager singleton.
        /// </summary>
        public static DateManager Date { get; private set; }

        /// <summary>
        /// The prefab of the save data manager.
        /// </summary>
        public SaveDataManager SaveManagerObject;

        /// <summary>
        /// The save data manager singleton.
        /// </summary>
        public static SaveDataManager Save { get; private set; }

        /// <summary>
        /// The prefab for the analytics manager.
        /// </summary>
        public AnalyticsManager AnalyticsManagerObject;

        /// <summary>
        /// The analytics manager singleton.
        /// </summary>
        public static AnalyticsManager Analytics { get; private set; }

        /// <summary>
        /// The prefab for the platform manager.
        /// </summary>
        public PlatformManager PlatformManagerObject;

        /// <summary>
        /// The platform manager singleton.
        /// </summary>
        public static PlatformManager Platform { get; private set; }

        /// <summary>
        /// The prefab for the steam manager.
        /// </summary>
        public SteamManager SteamManagerObject;

        /// <summary>
        /// The prefab for the device orientation manager.
        /// </summary>
        public DeviceOrientationManager DeviceOrientationManagerObject;

        /// <summary>
        /// The device orientation manager singleton.
        /// </summary>
        public static DeviceOrientationManager Orientation { get; private set; }

        /// <summary>
        /// The runtime on screen logger.
        /// </summary>
        public static ScreenLogger Logger { get; private set; }

        public override void Awake()
        {
            base.Awake();
            if (HasInstance &&
                this != Instance)
            {
                Destroy(gameObject);
                return;
            }

            Scene scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
            if (scene.name != Scenes.GetSceneNameFromEnum(Scenes.Scene.Initialization))
            {
                sm_sceneToLoad = scene.name;
                ClearInstance();
                name += " Poop";
                Destroy(gameObject);
                UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.GetSceneNameFromEnum(Scenes.Scene.Initialization));
                return;
            }

            InitializeManagers();
        }

        /// <summary>
        /// Instantiates and stores all the manager prefabs under this object,
        /// and tells each of them to initialize.
        /// </summary>
        private void InitializeManagers()
        {
            SceneManager = Instantiate(SceneManagerObject).
                GetComponent<SceneManager>();
            SceneManager.name = SceneManager.name.Substring(0, SceneManager.name.Length - 7);
            SceneManager.transform.SetParent(transform);
            m_runtimeManagers.Add(SceneManager);

            Save = Instantiate(SaveManagerObject).
                    GetComponent<SaveDataManager>();
            Save.name = Save.name.Substring(0, Save.name.Length - 7);
            Save.transform.SetParent(transform);
            m_runtimeManagers.Add(Save);

            Music = Instantiate(MusicManagerObject);
            Music.name = Music.name.Substring(0, Music.name.Length - 7);
            Music.transform.SetParent(transform);
            m_runtimeManagers.Add(Music);

            Demo = Instantiate(DemoManagerObject);
            Demo.name = Demo.name.Substring(0, Demo.name.Length - 7);
            Demo.transform.SetParent(transform);
            m_runtimeManagers.Add(Demo);

            Overlay = Instantiate(OverlayManagerObject);
            Overlay.name = Overlay.name.Substring(0, Overlay.name.Length - 7);
            Overlay.transform.SetParent(transform);
            m_runtimeManagers.Add(Overlay);

            Date = Instantiate(DateManagerObject);
            Date.name = Date.name.Substring(0, Date.name.Length - 7);
            Date.transform.SetParent(transform);
            m_runtimeManagers.Add(Date);

            Analytics = Instantiate(AnalyticsManagerObject);
            Analytics.name = Analytics.name.Substring(0, Analytics.name.Length - 7);
            Analytics.transform.SetParent(transform);
            m_runtimeManagers.Add(Analytics);

            Platform = Instantiate(PlatformManagerObject);
            Platform.name = Platform.name.Substring(0, Platform.name.Length - 7);
            Platform.transform.SetParent(transform);
            m_runtimeManagers.Add(Platform);

            SteamManager steam = Instantiate(SteamManagerObject);
            steam.name = steam.name.Substring(0, steam.name.Length - 7);

            Orientation = Instantiate(DeviceOrientationManagerObject);
            Orientation.name = Orientation.name.Substring(0, Orientation.name.Length - 7);
            Orientation.transform.SetParent(transform);
            m_runtimeManagers.Add(Orientation);

            Logger = Overlay.GetComponentInChildren<ScreenLogger>();

            RuntimePlatformHelper.Initialize();

            m_numManagersToInformOfInitialization = m_runtimeManagers.Count;
            if (m_numManagersToInformOfInitialization > 0)
            {
                for (int idx = 0; idx < m_runtimeManagers.Count; ++idx)
                {
                    m_runtimeManagers[idx].Initialize(OnManagerInitializationComplete);
                }
            }
            else
            {
                OnManagerInitializationComplete();
            }
        }

        /// <summary>
        /// Called when a manager has finished its initialization. When all
        /// managers are initialized an event is triggered.
        /// </summary>
        private void OnManagerInitializationComplete()
        {
            --m_numManagersToInformOfInitialization;

            String debugStr = String.Empty;

            for(int managerIdx = 0; managerIdx < m_runtimeManagers.Count; ++managerIdx)
            {
                debugStr += String.Format("{0}: {1}{2}", (m_runtimeManagers[managerIdx] as MonoBehaviour).name,
                                                          m_runtimeManagers[managerIdx].IsInitialized,
                                                          Environment.NewLine);
            }

            Debug.Log(debugStr);

            if (m_numManagersToInformOfInitialization <= 0)
            {
                InvokeManagersInitializedEvent();
            }
        }

        /// <summary>
        /// Unloads the initialization scene and triggers any event listeners of the
        /// all managers intialized event.
        /// </summary>
        private void InvokeManagersInitializedEvent()
        {
            UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(Scenes.GetSceneNameFromEnum(Scenes.Scene.Initialization));
            
            if (ManagersInitializedEvent != null)
            {
                ManagersInitializedEvent.Invoke();
            }

            sm_sceneToLoad = null;
        }
    }
}
