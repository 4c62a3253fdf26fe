/*
 * Base for clickable room objects the player walks to. A click sends the player's agent to
 * TargetPoint and subscribes OnPlayerArrival to the arrival event, and both subscriptions are
 * dropped if the destination changes; subclasses override OnPlayerArrival. Hovering drives
 * _HighlightColour on every material under the parent: on desktop it eases toward the highlight on
 * enter and back to black on exit, while on mobile one flash rises and falls. The room camera's
 * alpha is relayed to _Alpha, with the camera picked from the first material's name.
 */
using System.Collections;
using System.Collections.Generic;
using SoldeNix;
using UnityEngine;

public abstract class InteractiveDestination : MonoBehaviour, IInteractable
{
    public Transform TargetPoint;

    /// <summary>
    /// Colour last written to the materials; the coroutines move it toward m_targetColour.
    /// </summary>
    protected Color m_currentHighlightColour = Color.black;
    protected Color m_targetColour = Color.black;

    /// <summary>
    /// True once a renderer was found under the parent; it gates the alpha subscription and the
    /// colour writes.
    /// </summary>
    private bool m_hasMaterial;

    private List<Material> m_materials = new List<Material>();

    /// <summary>
    /// Lerp rate for the desktop ease; with 10 and a 0.016 s frame each step covers about 16% of
    /// the remaining gap.
    /// </summary>
    private float TransitionFactor = RuntimePlatformHelper.IsMobile ? 1.2f : 10f;

    private float Alpha
    {
        get
        {
            return Singleton<RoomController>.Instance.PrepRoomCamera.Alpha;
        }
    }

    private void OnEnable()
    {
        UpdateCachedMaterials();

        if (m_hasMaterial)
        {
            // A first material whose name contains "View" follows the viewing-room camera; any
            // other name follows the prep-room camera.
            if (m_materials[0].name.Contains("View"))
            {
                Singleton<RoomController>.Instance.ViewingRoomCamera.AlphaChangeEvent += UpdateAlpha;
            }
            else
            {
                Singleton<RoomController>.Instance.PrepRoomCamera.AlphaChangeEvent += UpdateAlpha;
            }
        }
    }

    private void OnDisable()
    {
        if (m_hasMaterial)
        {
            // Same name check as OnEnable, so the handler is removed from the camera event it was
            // added to.
            if (m_materials[0].name.Contains("View"))
            {
                Singleton<RoomController>.Instance.ViewingRoomCamera.AlphaChangeEvent -= UpdateAlpha;
            }
            else
            {
                Singleton<RoomController>.Instance.PrepRoomCamera.AlphaChangeEvent -= UpdateAlpha;
            }
        }
    }

    public virtual void OnObjectInteracted()
    {
        // SetAgentDestination reports whether the target could be used; the arrival handlers are
        // wired only when it returns true.
        bool hasValidDestination = Singleton<RoomController>.Instance.Player.AgentController.SetAgentDestination(TargetPoint.position, TargetPoint.forward);

        if (hasValidDestination)
        {
            // Removed again in OnDestinationChanged, so sending the agent elsewhere before arrival
            // stops this object from reacting.
            Singleton<RoomController>.Instance.Player.AgentController.AgentArrivalEvent += OnPlayerArrival;

            Singleton<RoomController>.Instance.Player.AgentController.AgentDestinationChangedEvent += OnDestinationChanged;
        }
    }

    private void OnDestinationChanged()
    {
        Singleton<RoomController>.Instance.Player.AgentController.AgentArrivalEvent -= OnPlayerArrival;
        Singleton<RoomController>.Instance.Player.AgentController.AgentDestinationChangedEvent -= OnDestinationChanged;
    }

    public virtual void OnCursorEnterCollider()
    {
        m_targetColour = Singleton<RoomController>.Instance.HighlightColour;

        // No coroutine starts when the colour already equals the target, e.g. entering again while
        // fully highlighted.
        if (false == m_currentHighlightColour.Equals(m_targetColour))
        {
            if (false == RuntimePlatformHelper.IsMobile)
            {
                StartCoroutine(LerpToTargetColour());
            }
            else
            {
                StartCoroutine(FlashToTargetColour());
            }
        }
    }

    public virtual void OnCursorExitCollider()
    {
        // Mobile has no hover, so exit is ignored; the flash coroutine returns to black on its
        // own.
        if (RuntimePlatformHelper.IsMobile)
        {
            return;
        }
        m_targetColour = Color.black;
        if (false == m_currentHighlightColour.Equals(m_targetColour))
        {
            StartCoroutine(LerpToTargetColour());
        }
    }

    public virtual void OnPlayerArrival()
    {
    }

    protected void UpdateCachedMaterials()
    {
        m_materials.Clear();

        // Renderers come from the parent's whole hierarchy, including this object's siblings;
        // renderer.materials gives per-renderer instances, so colour changes don't alter shared
        // material assets.
        if (null != transform.parent)
        {
            Renderer[] renderers = transform.parent.GetComponentsInChildren<Renderer>();

            foreach (Renderer renderer in renderers)
            {
                m_hasMaterial = true;
                m_materials.AddRange(renderer.materials);
            }
        }
    }

    private void UpdateAlpha(float alpha)
    {
        foreach (Material material in m_materials)
        {
            material.SetFloat("_Alpha", alpha);
        }
    }

    private IEnumerator LerpToTargetColour()
    {
        // Unity's Color equality is approximate, so the ease ends once the colour is close enough
        // to the target.
        while (m_currentHighlightColour != m_targetColour)
        {
            // Each frame covers deltaTime × TransitionFactor of the remaining distance, which
            // gives an exponential ease.
            m_currentHighlightColour = Color.Lerp(m_currentHighlightColour, m_targetColour, Time.deltaTime * TransitionFactor);

            if (m_hasMaterial)
            {
                foreach (Material material in m_materials)
                {
                    material.SetColor("_HighlightColour", m_currentHighlightColour);
                }
            }

            yield return null;
        }
    }

    private IEnumerator FlashToTargetColour()
    {
        // The flash lasts 1.2 s, with the target switching to black once timer passes 0.27 s.
        const float length = 1.2f;
        float timer = 0f;
        const float midpoint = 0.27f;

        while(timer < length)
        {
            timer = Mathf.Clamp(timer + Time.deltaTime, 0f, length);

            float percent = timer / length;

            if (timer > midpoint)
            {
                // Switching the target to black turns the flash back down for the rest of its
                // length.
                m_targetColour = Color.black;
                // Trace: timer 0.6 gives percent 0.5, then (0.5 - 0.27) / 0.73 ≈ 0.32; at timer
                // 1.2 it reaches exactly 1.
                percent = (percent - midpoint) / (1f - midpoint);
            }
            else
            {
                percent = percent / midpoint;
            }

            // Lerping from the current colour makes each frame build on the last; percent 1 on the
            // final frame lands exactly on black.
            m_currentHighlightColour = Color.Lerp(m_currentHighlightColour, m_targetColour, percent);

            if (m_hasMaterial)
            {
                foreach (Material material in m_materials)
                {
                    material.SetColor("_HighlightColour", m_currentHighlightColour);
                }
            }

            yield return null;
        }
    }
}
