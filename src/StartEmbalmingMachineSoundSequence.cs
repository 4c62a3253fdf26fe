/*
 * Starts the machine sound on the station's embalming button and completes at once; the registered
 * button must be an EmbalmingButton.
 */
using SoldeNix;

public class StartEmbalmingMachineSoundSequence : SequenceableAction
{
    public override void OnStartAction()
    {
        EmbalmingButton embalmingButton = Singleton<StationController>.Instance.GetStationButton(StationCursor.StationButtonType.EmbalmingMachine) as EmbalmingButton;
        embalmingButton.StartMachine();
        ActionComplete();
    }
}
