/*
 * Re-raises this object's 2D trigger enter, stay and exit callbacks as events that carry both its
 * own Collider2D and the other collider. Other objects can then react to the trigger without
 * scripts of their own on it. Collider is looked up once in Start.
 */
using UnityEngine;

/// <summary>
/// Subscribe to events sent by the 2D trigger on the subscribed to object
/// </summary>
public class SubscribableTrigger2D : MonoBehaviour
{
	/// <summary>
	/// myCollider is this object's own collider, and otherCollider is the one that touched it.
	/// </summary>
	public delegate void OnTriggerEvent(Collider2D myCollider, Collider2D otherCollider);
	
	public event OnTriggerEvent TriggerEnterEvent;
	public event OnTriggerEvent TriggerStayEvent;
	public event OnTriggerEvent TriggerExitEvent;

	public Collider2D Collider { get; private set; }
	
	private void Start()
	{
		Collider = GetComponent<Collider2D>();
	}

	public void OnTriggerEnter2D(Collider2D collision)
	{
		if (TriggerEnterEvent != null)
		{
			TriggerEnterEvent(Collider, collision);
		}
	}

	public void OnTriggerStay2D(Collider2D collision)
	{
		if (TriggerStayEvent != null)
		{
			TriggerStayEvent(Collider, collision);
		}
	}

	public void OnTriggerExit2D(Collider2D collision)
	{
		if (TriggerExitEvent != null)
		{
			TriggerExitEvent(Collider, collision);
		}
	}
}
