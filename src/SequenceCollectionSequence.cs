/*
 * Runs several actions at once and completes once all of them have reported completion. Each child
 * gets its own handler, which unsubscribes itself, disables the child component and lowers the
 * counter. When the counter reaches zero, OnCollectionComplete fires before this action completes.
 */
using System.Collections.Generic;
using UnityEngine;
using SoldeNix;

[System.Serializable]
public class CollectionCompleteEvent : UnityEngine.Events.UnityEvent { }

public class SequenceCollectionSequence : SequenceableAction
{
    public List<SequenceableAction> m_actionsList = new List<SequenceableAction>();
    public CollectionCompleteEvent OnCollectionComplete = new CollectionCompleteEvent();
    private int m_remainingActions;
    private OnActionCompleted[] m_actions;

    public override void OnStartAction()
    {
        m_actions = new OnActionCompleted[m_actionsList.Count];
        // The counter is set before any child starts, so children that finish synchronously inside
        // the loop still count down correctly.
        m_remainingActions = m_actionsList.Count;
        for (int i = 0; i < m_actionsList.Count; i++ )
        {
            // The copy gives each lambda its own index; capturing i would make every handler see
            // the final loop value.
            int index = i;
            m_actions[i] = () => {
                    m_actionsList[index].ActionCompleteEvent -= m_actions[index];
                    m_actionsList[index].enabled = false;
                    DecrementActionCounter(); };
            // The handler is kept in m_actions so the very same delegate can remove itself later.
            m_actionsList[i].ActionCompleteEvent += m_actions[i];
            m_actionsList[i].StartAction();
        }
    }

    public override void OnEndAction()
    {
        foreach(SequenceableAction action in m_actionsList)
        {
            action.ActionCompleteEvent -= DecrementActionCounter;
        }
    }

    private void DecrementActionCounter()
    {
        m_remainingActions--;

        if(m_remainingActions <= 0)
        {
            OnCollectionComplete.Invoke();
            ActionComplete();
        }
    }

    /// <summary>
    /// Removes the spring joint from the station cursor's object; Destroy takes effect at the end
    /// of the frame.
    /// </summary>
    public void DestroyCursorHinge()
    {
        SpringJoint2D hinge = Singleton<StationController>.Instance.StationCursor.GetComponent<SpringJoint2D>();
        Destroy(hinge);
    }
}
