using SoldeNix;

/// <summary>
/// End embalming machine sound sequence.
/// </summary>
public class EndEmbalmingMachineSoundSequence : SequenceableAction {

	public override void OnStartAction()
	{
		(StationController.Instance.GetStationButton(StationCursor.StationButtonType.EmbalmingMachine) as EmbalmingButton).StopMachine();
		ActionComplete();
	}
}
