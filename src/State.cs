/*
 * Base for a state asset in a finite state machine. Each state names its enum, decides which
 * transitions it accepts and where they lead, and has enter, exit and update hooks.
 */
using UnityEngine;

public abstract class State<TStateEnum, TTransitionEnum, TOwner> : ScriptableObject
	where TOwner : Object 
{
	public TOwner Owner { get; private set; }

	public void Initialize(FiniteStateMachine<TStateEnum, TTransitionEnum, TOwner> machine, TOwner owner)
	{
		Owner = owner;
	}
	public abstract TStateEnum GetEnum();
	public virtual void UpdateState()
	{
	}

	public abstract bool CanTransition(TTransitionEnum transition);
	public abstract TStateEnum HandleTransition(TTransitionEnum transition);
	public virtual void OnStateEnter(TStateEnum previousState)
	{
	}

	public virtual void OnStateExit()
	{
	}
}
