/*
 * Runs its list of actions one after another, starting each only after the previous one reports
 * completion, and raises SequenceCompleteEvent after the last.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sequence : MonoBehaviour
{
    public SequenceCompleteUnityEvent SequenceCompleteEvent = new SequenceCompleteUnityEvent();

    public bool BeginSequenceOnStart;
    public List<SequenceableAction> m_actions;
    private int m_currentActionIndex = -1;

    private void Start()
    {
        if(BeginSequenceOnStart)
        {
            StartActionSequence();
        }
    }

    public void StartActionSequence()
    {
        m_currentActionIndex = -1;
        StartNextAction();
    }

    private void StartNextAction()
    {
        // Pre-increment moves to the next slot, so the list needs at least one action before
        // starting.
        m_actions[++m_currentActionIndex].gameObject.SetActive(true);
        // Subscribing before StartAction lets an action that completes immediately still reach
        // OnActionComplete, which then starts the next action recursively.
        m_actions[m_currentActionIndex].ActionCompleteEvent += OnActionComplete;
        Debug.Log("Starting action " + m_actions[m_currentActionIndex].name);
        m_actions[m_currentActionIndex].StartAction();
    }

    private void OnActionComplete()
    {
        m_actions[m_currentActionIndex].ActionCompleteEvent -= OnActionComplete;
        m_actions[m_currentActionIndex].gameObject.SetActive(false);

        if(m_currentActionIndex < m_actions.Count - 1)
        {
            StartNextAction();
        }
        else
        {
            SequenceCompleteEvent.Invoke();
        }
    }
}
