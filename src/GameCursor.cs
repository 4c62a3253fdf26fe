/*
 * Draws a software cursor: hides the system cursor, moves this UI image to the mouse in each
 * LateUpdate and raises down, hold and up events for the left button. On mobile the image follows
 * only while pressed, is parked away otherwise, and SetCursorImage does nothing. The scene
 * manager's SceneLoadedEvent is forwarded to this object's SceneLoadedEvent, subscribed in
 * OnEnable and removed in OnDisable.
 */
using SoldeNix;
using UnityEngine;
using UnityEngine.UI;

public class GameCursor : MonoBehaviour
{
    public delegate void OnStationCursorUp(Vector2 position);

    public delegate void OnStationCursorHold(Vector2 position);

    public delegate void OnStationCursorDown(Vector2 position);

    public delegate void OnSceneLoaded(SceneData sceneData);

    public Texture2D DefaultCursor;
    private Image m_cursorImage;

    public bool IsMouseDown { get; private set; }

    public event OnStationCursorUp StationCursorUpEvent;

    public event OnStationCursorHold StationCursorHoldEvent;

    public event OnStationCursorDown StationCursorDownEvent;

    public event OnSceneLoaded SceneLoadedEvent;

    public Vector2 Position
    {
        get { return Input.mousePosition; }
    }

    public void Start()
    {
        Cursor.visible = false;

        m_cursorImage = GetComponent<Image>();

        if (null != DefaultCursor)
        {
            SetCursorImage(DefaultCursor, new Vector2(0f, 0f));
        }
    }

    private void OnEnable()
    {
        ManagerLocator.SceneManager.SceneLoadedEvent += SceneLoadedHandler;
    }

    private void OnDisable()
    {
        ManagerLocator.SceneManager.SceneLoadedEvent -= SceneLoadedHandler;
    }

    /// <summary>
    /// At most one event fires per frame: down on the press frame, up on the release frame, and
    /// hold on the frames between while the button stays down.
    /// </summary>
    protected virtual void LateUpdate()
    {
        // Set before the events fire so handlers read the current button state through
        // IsMouseDown.
        IsMouseDown = Input.GetMouseButton(0);

        if (Input.GetMouseButtonDown(0))
        {
            if (StationCursorDownEvent != null)
            {
                StationCursorDownEvent(Input.mousePosition);
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (StationCursorUpEvent != null)
            {
                StationCursorUpEvent(Input.mousePosition);
            }
        }
        else if (IsMouseDown)
        {
            if (StationCursorHoldEvent != null)
            {
                StationCursorHoldEvent(Input.mousePosition);
            }
        }

        if (RuntimePlatformHelper.IsMobile)
        {
            if (IsMouseDown)
            {
                transform.position = Input.mousePosition;
            }
            else
            {
                // With no touch held the image is parked at x -500, left of the screen origin.
                transform.position = new Vector3(-500f, 0f, -500f);
            }
        }
        else
        {
            transform.position = Input.mousePosition;
        }
    }

    public void SetCursorImage(Texture2D image, Vector2 offset)
    {
        if (RuntimePlatformHelper.IsMobile)
        {
            return;
        }

        if (null != image)
        {
            // The sprite covers the whole texture, and SetNativeSize sizes the image to its pixel
            // dimensions.
            m_cursorImage.sprite = Sprite.Create(image, new Rect(0f, 0f, image.width, image.height), Vector2.zero);
            m_cursorImage.SetNativeSize();
            // Offset is the hotspot in pixels from the top-left, so y is flipped; e.g. a 32x32
            // image with offset (11, 7) gets pivot (0.34375, 0.78125), putting that pixel at the
            // mouse.
            m_cursorImage.rectTransform.pivot = new Vector2(offset.x / image.width, (image.height - offset.y) / image.height);
        }
        else if (null != DefaultCursor)
        {
            // A null image falls back to DefaultCursor with hotspot (11, 7), whereas Start uses
            // (0, 0).
            SetCursorImage(DefaultCursor, new Vector2(11f, 7f));
        }
        else
        {
            m_cursorImage.sprite = null;
        }
    }

    private void SceneLoadedHandler(SceneData sceneData)
    {
        if (SceneLoadedEvent != null)
        {
            SceneLoadedEvent(sceneData);
        }
    }
}
