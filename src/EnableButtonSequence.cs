using SoldeNix;

/// <summary>
/// Enable or disable a button.
/// </summary>
public class EnableButtonSequence : SequenceableAction 
{
	/// <summary>
	/// The button to enable.
	/// </summary>
	public StationCursor.StationButtonType ButtonToEnable;

	/// <summary>
	/// Enable or disable the button.
	/// </summary>
	public bool Enabled;

	/// <summary>
	/// Action to setup the button.
	/// </summary>
	public override void OnStartAction()
	{
		StationController.Instance.GetStationButton(ButtonToEnable).GetComponent<StationButton>().enabled = Enabled;
		ActionComplete();
	}
}
