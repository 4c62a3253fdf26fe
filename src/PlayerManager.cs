using FMODUnity;
using SoldeNix;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public static PlayerOutfit LastOutfit { get; set; }

    /// <summary>
    /// Custom enumeration for changing player model during cutscenes.
    /// </summary>
    public enum PlayerOutfit
    {
        None,
        Normal,
        Embalming,
        Funeral,
        Green
    }

    /// <summary>
    /// Reference to the NavMeshAgentController.
    /// </summary>
    public NavMeshAgentController AgentController { get; private set; }

    /// <summary>
    /// Reference to our character's model for the prep room.
    /// </summary>
    public GameObject PrepRoomMesh;

    /// <summary>
    /// Reference to our character's model for the funeral room.
    /// </summary>
    public GameObject ViewingRoomMesh;

    /// <summary>
    /// Reference to our character's model for the embalming room.
    /// </summary>
    public GameObject EmbalmingMesh;

    /// <summary>
    /// Reference to our character's model for the end scene.
    /// </summary>
    public GameObject GreenMesh;

    public void Start()
    {
        AgentController = GetComponent<NavMeshAgentController>();
        AgentController.Agent.autoTraverseOffMeshLink = false;
    }

    private void DisableMeshes()
    {
        ViewingRoomMesh.SetActive(false);
        EmbalmingMesh.SetActive(false);
        PrepRoomMesh.SetActive(false);
        GreenMesh.SetActive(false);
    }

    /// <summary>
    /// Sets the correct model of the player based on the outfit enum.
    /// </summary>
    /// <param name="outfit"></param>
    public void ChangeOutfit(PlayerOutfit outfit)
    {
        DisableMeshes();
        switch (outfit)
        {
            case PlayerOutfit.Normal:
                PrepRoomMesh.SetActive(true);
                break;
            case PlayerOutfit.Embalming:
                EmbalmingMesh.SetActive(true);
                break;
            case PlayerOutfit.Funeral:
                ViewingRoomMesh.SetActive(true);
                break;
            case PlayerOutfit.Green:
                GreenMesh.SetActive(true);
                break;
            default:
                PrepRoomMesh.SetActive(true);
                break;
        }

        LastOutfit = outfit;
    }

    //The player might have been moved using animation, so just set the NavMeshAgent position to ignore current velocity.
    public void SetNavPosition()
    {
        AgentController.SetAgentToCurrentPosition();
    }

    /// <summary>
    /// Animation event to play on step.
    /// </summary>
    public void PlayFootstepSound()
    {
        FMODUnity.RuntimeManager.PlayOneShot(FMODConstants.Events.SFX.Charlie.FootstepsGuid, transform.position);
    }

    private void OnDestroy()
    {
        GameState.LastPosition = transform.position;
        GameState.LastRotation = transform.rotation;
    }
}
