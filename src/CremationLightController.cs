/*
 * Starts the room's cremation sound at this position while enabled and stops it when disabled.
 * Each frame it sets the child renderer material's alpha from Perlin noise, kept between
 * MinimumAlpha and MaximumAlpha.
 */
using SoldeNix;
using UnityEngine;

public class CremationLightController : MonoBehaviour
{
    public float MaximumAlpha;
    public float MinimumAlpha;
    public float Frequency = 1f;

    private Material m_material;
    private Color m_colour;

    private void Start()
    {
        m_material = GetComponentInChildren<Renderer>().material;
        m_colour = m_material.color;
    }

    private void OnEnable()
    {
        Singleton<RoomController>.Instance.StartCremationSound(transform.position);
    }

    private void OnDisable()
    {
        Singleton<RoomController>.Instance.StopCremationSound();
    }

    private void Update()
    {
        // PerlinNoise gives roughly 0..1, so with Min 0.2 and Max 0.8 a noise of 0.5 yields alpha
        // 0.5; Frequency sets how fast the sample point moves.
        m_colour.a = Mathf.PerlinNoise(Time.timeSinceLevelLoad * Frequency, 0f) * (MaximumAlpha - MinimumAlpha) + MinimumAlpha;
        m_material.color = m_colour;
    }
}
