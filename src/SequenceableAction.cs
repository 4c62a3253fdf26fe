/*
 * Base class for steps run by Sequence and SequenceCollectionSequence. StartAction activates the
 * object and runs OnStartAction, and a subclass calls ActionComplete to run OnEndAction,
 * deactivate the object and notify subscribers.
 */
using UnityEngine;

public abstract class SequenceableAction : MonoBehaviour
{
    public delegate void OnActionCompleted();
    public event OnActionCompleted ActionCompleteEvent;

    public virtual void OnStartAction() 
    {
    }

    public virtual void OnEndAction()
    {
    }

    public void StartAction()
    {
        this.gameObject.SetActive(true);
        OnStartAction();
    }

    protected void ActionComplete()
    {
        OnEndAction();
        this.gameObject.SetActive(false);

        if(ActionCompleteEvent != null)
        {
            ActionCompleteEvent();
        }
    }
}
