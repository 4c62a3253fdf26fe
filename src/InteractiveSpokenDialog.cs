/*
 * On arrival, records the NPC by its root object's name in save data and analytics, blocks cursor
 * control and shows Popup. FinishedPopup hides the popup and restores control.
 */
using UnityEngine;
using SoldeNix;

public class InteractiveSpokenDialog : InteractiveDestination
{
    public GameObject Popup;

    public override void OnPlayerArrival()
    {
        ManagerLocator.Save.AddNpcToList(this.transform.root.gameObject.name);
        ManagerLocator.Analytics.SpeakWithNPC(this.transform.root.gameObject.name);
        Singleton<RoomController>.Instance.Cursor.CanControlCharacter = false;
        Popup.SetActive(true);
    }

    public virtual void FinishedPopup()
    {
        Popup.SetActive(false);
        Singleton<RoomController>.Instance.Cursor.CanControlCharacter = true;
    }
}
