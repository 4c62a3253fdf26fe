/*
 * Initializes the TraceablePath on the same object and completes when it reports the path done,
 * unsubscribing first so a repeated event cannot complete it twice.
 */
using UnityEngine;

[RequireComponent (typeof(TraceablePath))]
public class TraceSequence : SequenceableAction
{
    private TraceablePath m_path;

    public override void OnStartAction()
    {
        m_path = GetComponent<TraceablePath>();
        m_path.Initialize();
        m_path.PathCompleteEvent += OnPathComplete;
    }

    private void OnPathComplete()
    {
        m_path.PathCompleteEvent -= OnPathComplete;

        ActionComplete();
    }
}
