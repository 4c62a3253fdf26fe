/*
 * Moves GameState to a fixed Day and Part and completes immediately. Outside scenes whose name
 * contains "Cremation", it first reports the end of the old day and part to analytics.
 */
using SoldeNix;
using UnityEngine.SceneManagement;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

public class SetDayAndPartSequence : SequenceableAction
{
    public int Day;
    public int Part;

    public override void OnStartAction()
    {
        if(SceneManager.GetActiveScene().name.Contains("Cremation") == false)
        {
            ManagerLocator.Analytics.EndStation(GameState.Day, GameState.Part);
        }

        GameState.SetDayAndPart(Day, Part, false);

        ActionComplete();
    }
}
