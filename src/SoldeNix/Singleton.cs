using UnityEngine;

namespace SoldeNix
{
    /// <summary>
    /// A MonoBehaviour with one live instance, reachable through Instance.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        /// <summary>
        /// Whether the instance is kept across scene loads.
        /// </summary>
        private bool m_isPersistent = true;

        /// <summary>
        /// The live instance, or null when there is none.
        /// </summary>
        public static T Instance { get; private set; }

        /// <summary>
        /// Whether there is a live instance. A destroyed instance does not count.
        /// </summary>
        public static bool HasInstance
        {
            get { return Instance != null; }
        }

        /// <summary>
        /// True unless a subclass sets it false in Awake, before calling base.Awake().
        /// </summary>
        public bool IsPersistent
        {
            get { return m_isPersistent; }
            set { m_isPersistent = value; }
        }

        /// <summary>
        /// Takes the instance when none is alive, and keeps a persistent one
        /// with DontDestroyOnLoad. A second object is left for the subclass to deal with.
        /// </summary>
        public virtual void Awake()
        {
            if (HasInstance)
            {
                return;
            }

            Instance = (T)this;
            if (IsPersistent)
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        /// <summary>
        /// Lets go of the instance, so that the next one to wake takes it.
        /// </summary>
        protected static void ClearInstance()
        {
            Instance = null;
        }
    }
}
