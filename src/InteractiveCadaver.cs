/*
 * On player arrival, asks the room controller to go to NextScene, the embalming scene by default,
 * and passes whether to increment the part.
 */
using SoldeNix;

public class InteractiveCadaver : InteractiveDestination
{
    public bool ShouldIncrementPart;
    public Scenes.Scene NextScene = Scenes.Scene.Embalming;

    public override void OnPlayerArrival()
    {
        Singleton<RoomController>.Instance.GoToStationScene(NextScene, ShouldIncrementPart);
    }
}
