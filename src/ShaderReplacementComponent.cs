using UnityEngine;

/// <summary>
/// The Shader Replacement Component is meant to switch a cameras
/// rendering pipeline to a new shader, it is just a simple way to
/// switch a cameras rendering.
/// </summary>
public class ShaderReplacementComponent : MonoBehaviour
    {
        /// <summary>
        /// The shader that will be the camera's new rendering.
        /// </summary>
        public Shader ReplacementShader;

        /// <summary>
        /// The tag of the new replacement shader.
        /// </summary>
        public string ShaderTag;

        /// <summary>
        /// The method called when this is enabled, which replaces the shader.
        /// </summary>
        private void OnEnable()
        {
            GetComponent<Camera>().SetReplacementShader(ReplacementShader, ShaderTag);
        }

    /// <summary>
    /// Sets the current camera's render target.
    /// </summary>
    /// <param name="renderTexture">The new render target.</param>
    public void SetRenderTarget(RenderTexture renderTexture)
    {
        GetComponent<Camera>().targetTexture = renderTexture;
    }
}
