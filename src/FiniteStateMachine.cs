using UnityEngine;

/// <summary>
/// A finite state machine whose states are State assets of the same enums and owner.
/// </summary>
public class FiniteStateMachine<TStateEnum, TTransitionEnum, TOwner>
	where TOwner : Object
{
}
