/*
 * On player arrival, asks the room controller to open the desktop scene with this object's email
 * list.
 */
using SoldeNix;

public class InteractiveComputer : InteractiveDestination
{
    public EmailList Emails;

    public override void OnPlayerArrival()
    {
        Singleton<RoomController>.Instance.GoToDesktopScene(Emails);
    }
}
