using System.Collections;
using SoldeNix;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class RoomCamera : MonoBehaviour
{
    #region Events

    /// <summary>
    /// Called when the alpha changes. Expects a value from 0.0f to 1.0f.
    /// </summary>
    public event System.Action<float> AlphaChangeEvent;

    #endregion

    #region Members

    /// <summary>
    /// The alpha channel. 0.0f is invisible and 1.0 is fully opaque.
    /// </summary>
    public float Alpha
    {
        get { return m_alpha; }
        set
        {
            if (AlphaChangeEvent != null)
            {
                AlphaChangeEvent(value);
            }

            if (value == 0.0f && m_alpha != 0.0f)
            {
                gameObject.SetActive(false);
            }
            else if (value != 0.0f && m_alpha == 0.0f)
            {
                gameObject.SetActive(true);
            }
            m_alpha = value;
        }
    }

    /// <summary>
    /// Reference to our camera.
    /// </summary>
    public Camera Camera { get; private set; }

    /// <summary>
    /// Returns true when the character can be controlled, otherwise false.
    /// </summary>
    public bool CanControlCharacter { get; set; }

    /// <summary>
    /// The material whose alpha follows the camera's alpha.
    /// </summary>
    public Material PrepRoomMaterial;

    /// <summary>
    /// Reference to our render texture's original writing buffer.
    /// </summary>
    private RenderTexture m_renderTexture;

    /// <summary>
    /// The value of our alpha to start the game with.
    /// </summary>
    public int StartingAlpha = 1;

    /// <summary>
    /// The value of our alpha.
    /// </summary>
    [Range(0.0f, 1.0f)]
    [SerializeField]
    private float m_alpha = 1.0f;

    #endregion

    public void Awake()
    {
        Camera = GetComponent<Camera>();
        CanControlCharacter = true;
    }

    private void Start()
    {
        Alpha = StartingAlpha;
    }

    private void OnEnable()
    {
        AlphaChangeEvent += HandleAlpha;
    }

    private void OnDisable()
    {
        AlphaChangeEvent -= HandleAlpha;
    }

    /// <summary>
    /// Sets the rendertarget for our camera.
    /// </summary>
    /// <param name="renderTexture"> The rendertexture target of our render. </param>
    public void SetRenderTarget(RenderTexture renderTexture)
    {
        m_renderTexture = renderTexture;
        Camera.targetTexture = m_renderTexture;
    }

    /// <summary>
    /// Moves the camera transform from its position to a target over time.
    /// </summary>
    /// <param name="targetPosition"> Final position the camera target will lerp to. </param>
    /// <param name="time"> Time in seconds the lerp will go on for. </param>
    public void SetTargetTransform(Vector3 targetPosition, float time)
    {
        Vector3 startPosition = transform.position;
        this.ExecuteOverTime(time, (percent) =>
        {
            transform.position = Vector3.Lerp(startPosition, targetPosition, percent);
        });
    }

    private void HandleAlpha(float alpha)
    {
        PrepRoomMaterial.SetFloat("_Alpha", alpha);
    }

    /// <summary>
    /// Takes a screenshot from the current render target of the camera.
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="renderTexture"></param>
    public void TakeScreenShot(string fileName, RenderTexture renderTexture = null)
    {
        if (renderTexture == null)
        {
            renderTexture = m_renderTexture;
        }

        if (string.IsNullOrEmpty(fileName))
        {
            fileName = "Screenshot";
        }
        fileName += ".png";

        RenderTexture.active = renderTexture;
        Texture2D screenshotTexture = new Texture2D(renderTexture.width, renderTexture.height);
        screenshotTexture.ReadPixels(new Rect(0, 0, screenshotTexture.width, screenshotTexture.height), 0, 0);
        string filepathWithDir = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures), "A Morticians Tale");

        // This makes a directory for our files if one hasn't already been made.
        if (!System.IO.Directory.Exists(filepathWithDir))
        {
            System.IO.Directory.CreateDirectory(filepathWithDir);
        }

        // Write to disk and clear the current render target.
        System.IO.File.WriteAllBytes(System.IO.Path.Combine(filepathWithDir, fileName), screenshotTexture.EncodeToPNG());
        Destroy(screenshotTexture);
        RenderTexture.active = null;
        Debug.Log("Screenshot " + fileName + " saved as " + filepathWithDir);
    }

    private IEnumerator ExecuteAfterFrame(System.Action onFrameEnd)
    {
        yield return new WaitForEndOfFrame();
        onFrameEnd();
    }

    /// <summary>
    /// Set our camera orthogonal heights for any children cameras.
    /// </summary>
    /// <param name="cameraHeight"></param>
    public void SetCameraHeights(float cameraHeight)
    {
        Camera[] childCameras = GetComponentsInChildren<Camera>();

        for(int cameraIndex = 0; cameraIndex < childCameras.Length; cameraIndex++)
        {
            childCameras[cameraIndex].orthographicSize = cameraHeight;
        }
    }
}
