/*
 * Sequence step that deselects the station button matching the current cursor type, puts the
 * cursor back to None and completes at once.
 */
using UnityEngine;
using SoldeNix;

public class ClearCursorSequence : SequenceableAction
{
    public override void OnStartAction()
    {
        // A deselect is only attempted while the cursor holds a type other than None.
        if (Singleton<StationController>.Instance.StationCursor.CurrentCursorType != StationCursor.StationButtonType.None)
        {
            Singleton<StationController>.Instance.GetStationButton(Singleton<StationController>.Instance.StationCursor.CurrentCursorType).DeselectButton();
        }

        // Make sure the cursor is put away.
        Singleton<StationController>.Instance.StationCursor.ChangeCursorType(StationCursor.StationButtonType.None, null, Vector2.zero, null, false);
        ActionComplete();
    }
}
