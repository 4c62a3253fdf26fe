/*
 * Provides a physics cursor for the station scenes. Initialize adds a kinematic Rigidbody2D and a
 * CircleCollider2D on the Cursor layer, and hooks the overlay cursor's down, hold and up events.
 * The body follows the pointer through the station camera, and the collider is disabled on release
 * and re-enabled during holds, so triggers only react while dragging. ChangeCursorType swaps the
 * held tool, its cursor image and an FMOD use-sound instance. The sound starts on press, stops on
 * release if it loops, and follows the body each frame. OnDestroy unhooks the events and stops the
 * sound.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using SoldeNix;

public class StationCursor : MonoBehaviour
{
    // The type of tool that is being held by this cursor
    public enum StationButtonType
    {
        /// <summary>
        /// None is the value CurrentCursorType has until ChangeCursorType is first called.
        /// </summary>
        None,
        Sponge,
        Razor,
        Glue,
        CottonBall,
        Thread,
        Lotion,
        Scalpel,
        Tubing,
        Cannula,
        Eyecap,
        Trocar,
        EmbalmingMachine,
        Forceps
    }

    /// <summary>
    /// Collider radius in world units. On mobile the collider is three times larger, so 0.1 becomes
    /// 0.3.
    /// </summary>
    public float Radius = .1f;

    private Rigidbody2D m_rigidbody;
    private CircleCollider2D m_collider;
    public CircleCollider2D Collider
    {
        get { return m_collider; }
    }

    public StationButtonType CurrentCursorType { get; private set; }

    // Sound to play when depressed
    private bool m_hasUseSound;
    private bool m_useSoundLoops;
    /// <summary>
    /// Set through EnableCollider. When false, holds no longer enable the collider, though a
    /// release still disables it.
    /// </summary>
    private bool m_colliderAllowed = true;

    /// <summary>
    /// The current tool's use-sound instance. It only refers to a live instance while m_hasUseSound
    /// is true.
    /// </summary>
    private FMOD.Studio.EventInstance m_lastAudioInstance;
    private FMOD.ATTRIBUTES_3D m_audioInstanceAttributes = new FMOD.ATTRIBUTES_3D();

    // On mobile, instead of having the cursor at the position, move it offscreen. 
    protected bool m_moveCursorOnRelease;

    public void Initialize(bool moveCursorOnRelease = false)
    {
        gameObject.layer = LayerMask.NameToLayer("Cursor");

        // Kinematic with zero gravity, so the body moves only through MovePosition. Continuous
        // detection keeps fast pointer moves from skipping over small triggers.
        m_rigidbody = gameObject.AddComponent<Rigidbody2D>();
        m_rigidbody.bodyType = RigidbodyType2D.Kinematic;
        m_rigidbody.gravityScale = 0;
        m_rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        
        m_collider = gameObject.AddComponent<CircleCollider2D>();

        m_collider.radius = RuntimePlatformHelper.IsMobile ? 3 * Radius : Radius;
        m_moveCursorOnRelease = moveCursorOnRelease;
        ManagerLocator.Overlay.Cursor.StationCursorUpEvent += HandleClickUp;
        ManagerLocator.Overlay.Cursor.StationCursorHoldEvent += HandleClickHold;
        ManagerLocator.Overlay.Cursor.StationCursorDownEvent += HandleClickDown;
    }

    private void OnDestroy()
    {
        ManagerLocator.Overlay.Cursor.StationCursorUpEvent -= HandleClickUp;
        ManagerLocator.Overlay.Cursor.StationCursorHoldEvent -= HandleClickHold;
        ManagerLocator.Overlay.Cursor.StationCursorDownEvent -= HandleClickDown;
        ManagerLocator.Overlay.Cursor.SetCursorImage(null, Vector2.zero);

        if (m_hasUseSound)
        {
            m_lastAudioInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            m_lastAudioInstance.release();
        }
    }

    private void Update()
    {
        if (ManagerLocator.Overlay.IsPaused)
        {
            return;
        }

        // On mobile the body only follows while pressed. After release it stays where
        // HandleClickUp left it: off screen, or at the last touch.
        if (!RuntimePlatformHelper.IsMobile || ManagerLocator.Overlay.Cursor.IsMouseDown)
        {
            m_rigidbody.MovePosition(Singleton<StationController>.Instance.Camera.ScreenToWorldPoint(ManagerLocator.Overlay.Cursor.Position));

            if (null != m_lastAudioInstance)
            {
                m_audioInstanceAttributes.position = m_rigidbody.position.ToFMODVector();
                m_lastAudioInstance.set3DAttributes(m_audioInstanceAttributes);
            }
        }
    }

    private void HandleClickDown(Vector2 cursorPosition)
    {
        if (ManagerLocator.Overlay.IsPaused)
        {
            return;
        }

        // The instance restarts on every press. A looping sound runs until release; a non-looping
        // one is never stopped on release and plays to its end.
        if (m_hasUseSound)
        {
            m_lastAudioInstance.start();
        }

        // Snaps the body to the press point at once, instead of waiting for the next Update.
        m_rigidbody.MovePosition(Singleton<StationController>.Instance.Camera.ScreenToWorldPoint(cursorPosition));
    }

    /// <summary>
    /// Handles the click hold.
    ///  If we are mobile - we need to enable the collider based on movement not press
    /// </summary>
    /// <param name="cursorPosition">Cursor position.</param>
    private void HandleClickHold(Vector2 cursorPosition)
    {
        if (ManagerLocator.Overlay.IsPaused)
        {
            return;
        }

        // m_colliderAllowed only gates turning the collider back on after the last release
        // disabled it.
        if (m_colliderAllowed && !m_collider.enabled)
        {
             m_collider.enabled = true;
        }
        m_rigidbody.MovePosition( Singleton<StationController>.Instance.Camera.ScreenToWorldPoint(cursorPosition));
    }

    private void HandleClickUp (Vector2 cursorPosition)
    {
        if (ManagerLocator.Overlay.IsPaused)
        {
            return;
        }

        // Disabling on release means no trigger sees the cursor while the pointer is up.
        m_collider.enabled = false;

        if (m_hasUseSound && m_useSoundLoops)
        {
            m_lastAudioInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
        if (m_moveCursorOnRelease && RuntimePlatformHelper.IsMobile)
        {
            // Parks the body far from the station at (-100, -100), so it is not left lying on a
            // point between touches.
            m_rigidbody.MovePosition(new Vector2(-100, -100));
        }
    }

    public void ChangeCursorType(StationButtonType type, Texture2D image, Vector2 offset, string useSoundFmodEventPath, bool useSoundLoops)
    {
        CurrentCursorType = type;

        // The previous tool's instance is stopped if it loops, then released, before a new one can
        // be made.
        if (m_hasUseSound)
        {
            if (m_useSoundLoops)
            {
                m_lastAudioInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            }
            m_lastAudioInstance.release();
            m_lastAudioInstance = null;
        }

        // A null or empty path means the new tool has no use sound and no instance is created.
        m_hasUseSound = !string.IsNullOrEmpty(useSoundFmodEventPath);
        m_useSoundLoops = useSoundLoops;

        if (m_hasUseSound)
        {
            m_lastAudioInstance = RuntimeManager.CreateInstance(useSoundFmodEventPath);
            // Positioned at the body right away, so a press before the next Update already plays
            // from the right place.
            m_audioInstanceAttributes.position = m_rigidbody.position.ToFMODVector();
            m_lastAudioInstance.set3DAttributes(m_audioInstanceAttributes);
        }

        ManagerLocator.Overlay.Cursor.SetCursorImage(image, offset);
    }

    public void EnableCollider(bool value)
    {
        m_colliderAllowed = value;
    }
}
