/*
 * Replaces shaders on this camera with the highlight shader, matched by the Highlightable tag,
 * each time it is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class RoomHighlightCamera : MonoBehaviour
{
    private Camera m_camera;

    private void OnEnable()
    {
        Shader highlightShader = Shader.Find("MorticiansTale/HighlightShader");
        m_camera = GetComponent<Camera>();
        m_camera.SetReplacementShader(highlightShader, "Highlightable");
    }
}
