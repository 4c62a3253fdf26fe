/*
 * Handles room-scene pointer input by raycasting from the active room camera, through the overlay
 * cursor, against one interactive layer. Update tracks hover: it keeps the InteractiveDestination
 * under the cursor and sends it enter and exit calls as the hit changes. HandleClick is hooked to
 * the overlay cursor's down event in Initialize and unhooked in OnDestroy. It either walks the
 * player to the clicked point or hands the click to the interactable found there.
 */
using UnityEngine;
using FMOD;
using FMODUnity;
using SoldeNix;

public class RoomCursor : MonoBehaviour
{
    /// <summary>
    /// True exactly while m_currentInteractor holds a hovered destination; every path below sets or
    /// clears the two together.
    /// </summary>
    private bool m_isInteracting;
    private InteractiveDestination m_currentInteractor;
    private int m_currentMask;
    /// <summary>
    /// Whether the previous unpaused frame raycast. This detects the frame a mobile touch lifts off
    /// a hovered destination.
    /// </summary>
    private bool m_updatedLastFrame;

    /// <summary>
    /// When false, both hover tracking and clicks are ignored. The spoken dialog popup clears it
    /// while it is open.
    /// </summary>
    public bool CanControlCharacter = true;

    /// <summary>
    /// Only this layer is hit afterwards, so prep-room interactables stop responding to hover and
    /// clicks.
    /// </summary>
    public void ChangeMaskToViewingRoom()
    {
        m_currentMask = LayerMask.GetMask(new string[] { "ViewingRoomInteractive" });
    }

    public void ChangeMaskToPrepRoom()
    {
        m_currentMask = LayerMask.GetMask(new string[] { "PrepRoomInteractive" });
    }

    /// <summary>
    /// Starts on the prep-room layer before hooking clicks, so the first click already uses a mask.
    /// </summary>
    public void Initialize()
    {
        ChangeMaskToPrepRoom();

        ManagerLocator.Overlay.Cursor.StationCursorDownEvent += HandleClick;
    }

    private void Update()
    {
        // While paused or locked, hover state is left as it is and no exit call is sent.
        if ( ManagerLocator.Overlay.IsPaused || !CanControlCharacter)
        {
            return;
        }

        // On mobile, with no touch held, a hovered destination gets its exit call once, on the
        // first such frame.
        if (!ShouldRaycast())
        {
            //We have been updated last frame but now we are not, we exited the collider trigger.
            if (m_updatedLastFrame && m_currentInteractor != null)
            {
                m_currentInteractor.OnCursorExitCollider();
                m_isInteracting = false;
                m_currentInteractor = null;
            }
            m_updatedLastFrame = false;
            return;
        }

        m_updatedLastFrame = true;

        RaycastHit hit;
        if (PhysicsUtils.CastFromOrthographicCamera(Singleton<RoomController>.Instance.ActiveRoomCamera, ManagerLocator.Overlay.Cursor.Position,
            out hit, m_currentMask))
        {
            // GetComponentInParent lets a hit on a child collider find the interactable on an
            // ancestor.
            var interactable = hit.transform.GetComponentInParent<IInteractable>();
            if (interactable != null)
            {
                // Only destinations take part in hover. A hit on another interactable changes
                // nothing, so a destination hovered before stays hovered.
                var destination = interactable as InteractiveDestination;
                if (destination != null)
                {
                    if (m_isInteracting)
                    {
                        // Moving straight between two destinations sends exit to the old one
                        // before enter to the new one.
                        if (m_currentInteractor != destination)
                        {
                            m_currentInteractor.OnCursorExitCollider();
                            m_currentInteractor = destination;
                            m_currentInteractor.OnCursorEnterCollider();
                        }
                    }
                    else
                    {
                        m_isInteracting = true;
                        m_currentInteractor = destination;
                        m_currentInteractor.OnCursorEnterCollider();
                    }
                }

                // Otherwise we don't care
            }
            else
            {
                // A hit on non-interactive geometry ends any hover.
                if (m_isInteracting)
                {
                    // Exit even if we are destination or other interactible
                    m_isInteracting = false;
                    m_currentInteractor.OnCursorExitCollider();
                    m_currentInteractor = null;
                }
            }

        }
        else
        {
            if (m_isInteracting)
            {
                // Not focusing on anything
                m_isInteracting = false;
                m_currentInteractor.OnCursorExitCollider();
                m_currentInteractor = null;
            }
        }

    }

    private void OnDestroy()
    {
        ManagerLocator.Overlay.Cursor.StationCursorDownEvent -= HandleClick;
    }

    private void HandleClick(Vector2 cursorPosition)
    {
        if (!CanControlCharacter || ManagerLocator.Overlay.IsPaused)
        {
            return;
        }

        if (!Singleton<RoomController>.Instance.Player.AgentController.CanControl)
        {
            // The player is not in a position to be controlled
            return;
        }

        RaycastHit hit;
        if (PhysicsUtils.CastFromOrthographicCamera(
                Singleton<RoomController>.Instance.ActiveRoomCamera, 
                cursorPosition, 
                out hit, 
                m_currentMask)
            )
        {
            var interactable = hit.transform.GetComponentInParent<IInteractable>();
            if (interactable == null)
            {
                // Nothing interactible found, we move to the click. 

                if (Singleton<RoomController>.Instance.Player.AgentController.SetAgentDestination(hit.point))
                {
                    // The pulse marker is shown only when the agent accepted the destination.
                    Singleton<RoomController>.Instance.MoveProjector.Pulse(hit.point);
                }
            }
            else
            {
                // Interactibles could have multiple destinations - this lets them specify which for the pulse display
                if (interactable is InteractiveDestination)
                {
                    var target = interactable as InteractiveDestination;
                    // For destinations, the pulse marks the destination's TargetPoint rather than
                    // the clicked spot.
                    Singleton<RoomController>.Instance.MoveProjector.Pulse(target.TargetPoint.position);
                }

                // The click is passed on for every interactable, destination or not.
                interactable.OnObjectInteracted();
            }
        }
    }

    // If we are on mobile, only raycast are a click is happening, not hovering
    private bool ShouldRaycast()
    {
        bool isClicking = Input.GetMouseButton(0);
        // Desktop always raycasts for hover; mobile raycasts only while the primary button or
        // touch is held.
        return (!RuntimePlatformHelper.IsMobile || (RuntimePlatformHelper.IsMobile && isClicking));
    }
}
