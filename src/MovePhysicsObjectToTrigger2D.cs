using UnityEngine;
using System.Collections;
using SoldeNix;
using FMODUnity;
using System;
using UnityEngine.Events;

/// <summary>
/// Moves the specified object to a target trigger location.
/// This is useful for things that don't need a user to clip them into some place.
/// Monitors when the object has entered the trigger and ends the action.
/// </summary>
public class MovePhysicsObjectToTrigger2D : SequenceableAction 
{
	/// <summary>
	/// The physics enabled game object.
	/// </summary>
	public GameObject PhysicsObject;

	/// <summary>
	/// Trigger to alert sequence to the object being moved there.
	/// </summary>
	public Collider2D TargetTrigger;

	/// <summary>
	/// Object to pickup to interact
	/// </summary>
	public StationCursor.StationButtonType RequiredCursor;

	/// <summary>
	/// The on complete sound.
	/// </summary>
	[EventRef]
	public string AudioOnComplete;

	/// <summary>
	/// Rigidbody to monitor on held and release states.
	/// </summary>
	private Rigidbody2D m_objectRigidbody;

	/// <summary>
	/// Spring joint that ties the object to the cursor.
	/// </summary>
	private SpringJoint2D m_joint;

	/// <summary>
	/// Event manager for the trigger to bracket the moving object in.
	/// </summary>
	private SubscribableTrigger2D m_subscribeTrigger;

	/// <summary>
	/// Stores the collider that is the moving object for comparison when the moving object
	/// enters the target trigger.
	/// </summary>
	private Collider2D m_movingCollider;

	/// <summary>
	/// Notifies of completion of the action.
	/// </summary>
	public SequenceCompleteUnityEvent OnSequenceComplete = new SequenceCompleteUnityEvent();

	private float m_touchRadius = RuntimePlatformHelper.IsPhone ? 0.5f : 0.2f;
	private Collider2D[] m_colliderResults = new Collider2D[12];


	public override void OnStartAction()
	{
		// Remain as a trigger so that the subscribe trigger can catch events to bracket
		// it in the target zone.
		TargetTrigger.GetComponent<Collider2D>().isTrigger = true;
		m_subscribeTrigger = TargetTrigger.gameObject.AddComponent<SubscribableTrigger2D>();
		m_subscribeTrigger.TriggerEnterEvent += OnSubscribableTriggerEnter;

		PhysicsObject.layer = LayerMask.NameToLayer("StationObject");
		m_movingCollider = PhysicsObject.GetComponent<Collider2D>();
		if (null == m_movingCollider)
		{
			m_movingCollider = PhysicsObject.AddComponent<BoxCollider2D>();
		}

		m_objectRigidbody = PhysicsObject.GetComponent<Rigidbody2D>();
		if (null == m_objectRigidbody)
		{
			m_objectRigidbody = PhysicsObject.AddComponent<Rigidbody2D>();
		}

		// Setup rigidbody physics values.
		m_objectRigidbody.bodyType = RigidbodyType2D.Kinematic;
		m_objectRigidbody.gravityScale = 2.0f;
		m_objectRigidbody.drag = 3.0f;
		m_objectRigidbody.angularDrag = 3.0f;
		m_objectRigidbody.mass = 1.0f;

		ManagerLocator.Overlay.Cursor.StationCursorDownEvent += OnCursorDown;
		ManagerLocator.Overlay.Cursor.StationCursorUpEvent += OnCursorUp;		
	}

	public override void OnEndAction()
	{
		if (!string.IsNullOrEmpty(AudioOnComplete))
		{
			RuntimeManager.PlayOneShot(AudioOnComplete, PhysicsObject.transform.position);
		}

		m_subscribeTrigger.TriggerEnterEvent -= OnSubscribableTriggerEnter;
		ManagerLocator.Overlay.Cursor.StationCursorDownEvent -= OnCursorDown;
		ManagerLocator.Overlay.Cursor.StationCursorUpEvent -= OnCursorUp;
	}

	/// <summary>
	/// Click point detection to grab the object at the current cursor position.
	/// </summary>
	/// <param name="point">Screen point of the cursor, will be translated into world space</param>
	private void OnCursorDown(Vector2 point)
	{
		Vector3 worldPos = StationController.Instance.Camera.ScreenToWorldPoint(point);
		worldPos.z = 0.0f;
		if (StationController.Instance.StationCursor.CurrentCursorType == RequiredCursor)
		{
			bool colliderHit = false;
			if (RuntimePlatformHelper.IsMobile)
			{
				int resultsCount = Physics2D.OverlapCircleNonAlloc(worldPos, m_touchRadius, m_colliderResults);
				colliderHit = ColliderExtensions.IsCollider2DInResults(PhysicsObject.GetComponent<Collider2D>(), m_colliderResults, resultsCount);
			}
			else
			{
				colliderHit = PhysicsObject.GetComponent<Collider2D>().OverlapPoint(worldPos);
			}

			if (colliderHit)
			{
				StartCoroutine(WaitOneFixedUpdateAndCreateHinge());
			}
		}
	}

	/// <summary>
	/// Release the grab joint.
	/// </summary>
	/// <param name="point">Screen point of the release, though we don't care really.</param>
	private void OnCursorUp(Vector2 point)
	{
		GetHinge().connectedBody = null;	
	}

	/// <summary>
	/// If the object that moves into the target trigger is the object that we are keeping track of
	/// then we alert the action to notify of completeness.
	/// </summary>
	/// <param name="colliderOne">Collider one.</param>
	/// <param name="colliderTwo">Collider two.</param>
	private void OnSubscribableTriggerEnter(Collider2D colliderOne, Collider2D colliderTwo)
	{
		if (colliderTwo == m_movingCollider)
		{
			PhysicsObject.transform.parent = null;

			// Blocking action on sequence.
			OnSequenceComplete.Invoke();
			ActionComplete();
		}
	}

	/// <summary>
	/// Gets the hinge controller.
	/// </summary>
	/// <returns>The hinge.</returns>
	private SpringJoint2D GetHinge()
	{
		if (null == m_joint)
		{
			m_joint = StationController.Instance.StationCursor.gameObject.GetComponent<SpringJoint2D>();
			if (null == m_joint)
			{
				m_joint = StationController.Instance.StationCursor.gameObject.AddComponent<SpringJoint2D>();
				m_joint.dampingRatio = 1.0f;
				m_joint.frequency = 2.0f;
			}
		}
		return m_joint;
	}

	/// <summary>
	/// Waits one fixed update then create the hinge between the cursor and the moving object.
	/// This prevents the hinge from happening and if applied directly will pull the object
	/// close and pop it to the position.
	/// </summary>
	/// <returns>The one fixed update and create hinge.</returns>
	private IEnumerator WaitOneFixedUpdateAndCreateHinge()
	{
		yield return new WaitForFixedUpdate();

		// Set the object to the appropriate settings to be able to interact, this layer is 
		// ignored by the cursor to prevent it from pushing.
		m_objectRigidbody.gameObject.layer = LayerMask.NameToLayer("Cursor");
		m_objectRigidbody.bodyType = RigidbodyType2D.Dynamic;

		// Stops fast objects from leaving the designated collider boundaries.
		m_objectRigidbody.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

		GetHinge().connectedBody = m_objectRigidbody;		

		// Uses hinge to away the error distance, this causes the object to jump a bit when this is
		// enabled.
		GetHinge().autoConfigureConnectedAnchor = true;

		m_objectRigidbody.GetComponent<SpriteRenderer>().sortingOrder = 1;
	}
}

/// <summary>
/// Sequence complete unity event.
/// </summary>
[Serializable]
public class SequenceCompleteUnityEvent : UnityEvent
{
}
