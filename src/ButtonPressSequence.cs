/*
 * Sequence step that waits for the station button of type ButtonRequired to turn on, then
 * unsubscribes and reports completion.
 */
using UnityEngine;
using SoldeNix;

public class ButtonPressSequence : SequenceableAction
{
    public StationCursor.StationButtonType ButtonRequired;

    public override void OnStartAction()
    {
        Singleton<StationController>.Instance.GetStationButton(ButtonRequired).GetComponent<StationButton>().OnButtonOn.AddListener(ButtonClicked);
    }

    private void ButtonClicked()
    {
        // Removing the listener first keeps later presses from completing the action again.
        Singleton<StationController>.Instance.GetStationButton(ButtonRequired).GetComponent<StationButton>().OnButtonOn.RemoveListener(ButtonClicked);
        ActionComplete();
    }
}
