using SoldeNix;
using UnityEngine;

/// <summary>
/// Toggles the on or off state of the embalming machine button.
/// </summary>
public class EmbalmingMachineToggleButton : SequenceableAction {

	/// <summary>
	/// Enables or disables the button.
	/// </summary>
	public bool Enabled = true;

	/// <summary>
	/// Shows or hides the machine's on button and completes the action.
	/// </summary>
	public override void OnStartAction()
	{
		(StationController.Instance.GetStationButton(StationCursor.StationButtonType.EmbalmingMachine) as EmbalmingButton).ButtonOn.gameObject.SetActive(Enabled);
		ActionComplete();
	}
}
