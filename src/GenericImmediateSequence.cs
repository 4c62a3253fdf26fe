using UnityEngine;
using System;
using UnityEngine.Events;

public class GenericImmediateSequence : SequenceableAction
{
	/// <summary>
	/// On action event.
	/// </summary>
	public SequenceEvent OnAction = new SequenceEvent();

	/// <summary>
	/// Invoke the event and complete the action.
	/// </summary>
	public override void OnStartAction()
	{
		OnAction.Invoke();
		ActionComplete();
	}
}

/// <summary>
/// Sequence event.
/// </summary>
[Serializable]
public class SequenceEvent : UnityEvent
{
}
