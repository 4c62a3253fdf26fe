/*
 * On arrival, switches cursor raycasts to the viewing room, moves there, and turns off this
 * doorway's collider.
 */
using SoldeNix;
using UnityEngine;

public class InteractivePrepRoomDoorway : InteractiveDestination
{
    public override void OnPlayerArrival()
    {
        Singleton<RoomController>.Instance.Cursor.ChangeMaskToViewingRoom();
        Singleton<RoomController>.Instance.TransitionToViewingRoom();
        GetComponent<Collider>().enabled = false;
    }

}
