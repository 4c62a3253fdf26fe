/*
 * Lets the player pick up TargetObject with the required cursor and drag it until it is dropped
 * inside TargetTrigger, which completes the action. OnStartAction subscribes to the cursor down
 * and up events and makes sure the object has a trigger collider. While m_holding is set, Update
 * keeps the object under the cursor. Releasing or pressing again over the trigger completes the
 * action, while releasing elsewhere snaps the object back to where it was picked up. OnEndAction
 * and OnDisable remove both handlers.
 */
using FMODUnity;
using SoldeNix;
using UnityEngine;

public class DragItemToTriggerSequence : SequenceableAction
{
	/// <summary>
	/// Item to pick up and drag
	/// </summary>
	public GameObject TargetObject;

	/// <summary>
	/// The location to drop the item.
	/// </summary>
	public Collider2D TargetTrigger;

	/// <summary>
	/// Cursor to use the item with.
	/// </summary>
	public StationCursor.StationButtonType RequiredCursor;

	/// <summary>
	/// The audio on pickup.
	/// </summary>
	[EventRef]
	public string AudioOnPickup;

	/// <summary>
	/// The audio on drop.
	/// </summary>
	[EventRef]
	public string AudioOnDrop;

	private Vector3 m_originalPosition = Vector3.zero;
	private Collider2D m_objectCollider;
	private bool m_holding;

	/// <summary>
	/// Whether the object that is dragged remains in the scene once it's dropped.
	/// Used to unparent the object from the scene
	/// </summary>
	public bool ItemRemainsAfterAction = true;

	private void Update()
	{
		if (m_holding)
		{
			Vector3 cursorPosition = StationController.Instance.StationCursor.transform.position;
			// Only x and y follow the cursor; the object keeps its own z so its depth is unchanged
			// while dragged.
			TargetObject.transform.position = new Vector3(cursorPosition.x, cursorPosition.y, TargetObject.transform.position.z);
		}
	}

	public override void OnStartAction()
	{
		StationController.Instance.StationCursor.EnableCollider(true);
		ManagerLocator.Overlay.Cursor.StationCursorDownEvent += OnMouseDown;
		ManagerLocator.Overlay.Cursor.StationCursorUpEvent += OnMouseUp;
		m_objectCollider = TargetObject.GetComponent<Collider2D>();
		if (m_objectCollider == null)
		{
			m_objectCollider = TargetObject.AddComponent<BoxCollider2D>();
		}
		// Being a trigger keeps the object from pushing physics bodies, and it lets the
		// OverlapCollider query in OnMouseUp find it, since that query includes triggers.
		m_objectCollider.isTrigger = true;
	}

	public override void OnEndAction()
	{
		StationController.Instance.StationCursor.EnableCollider(false);
		ManagerLocator.Overlay.Cursor.StationCursorDownEvent -= OnMouseDown;
		ManagerLocator.Overlay.Cursor.StationCursorUpEvent -= OnMouseUp;
	}

	/// <summary>
	/// Removes the handlers even if the object is disabled before OnEndAction runs.
	/// </summary>
	private void OnDisable()
	{
		ManagerLocator.Overlay.Cursor.StationCursorDownEvent -= OnMouseDown;
		ManagerLocator.Overlay.Cursor.StationCursorUpEvent -= OnMouseUp;
	}

	private void OnMouseDown(Vector2 position)
	{
		Vector3 worldPos = StationController.Instance.Camera.ScreenToWorldPoint(position);
		// ScreenToWorldPoint returns a point at the camera's depth, so z is cleared before the 2D
		// point tests.
		worldPos.z = 0.0f;
		if (m_holding)
		{
			// A second press while holding completes the action only inside the trigger; anywhere
			// else the item simply stays held.
			if (TargetTrigger.OverlapPoint(worldPos))
			{
				if (ItemRemainsAfterAction)
				{
					TargetObject.transform.parent = TargetObject.transform.root;
				}
				if (!string.IsNullOrEmpty(AudioOnDrop))
				{
					RuntimeManager.PlayOneShot(AudioOnDrop, worldPos);
				}
				ActionComplete();
			}
		}
		else
		{
			if (StationController.Instance.StationCursor.CurrentCursorType == RequiredCursor)
			{
				if (m_objectCollider.OverlapPoint(worldPos))
				{
					m_holding = true;
					m_originalPosition = TargetObject.transform.position;  // remember original position if we don't drop it on the target.
					if (!string.IsNullOrEmpty(AudioOnPickup))
					{
						RuntimeManager.PlayOneShot(AudioOnPickup, worldPos);
					}
				}
			}
		}
	}

	private void OnMouseUp(Vector2 position)
	{
		Collider2D[] colliderResults = new Collider2D[12];
		// Only the first 12 colliders overlapping the trigger are written to the buffer and
		// checked.
		int resultsCount = TargetTrigger.OverlapCollider(new ContactFilter2D { useTriggers = true }, colliderResults);
		// Unlike OnMouseDown, this tests whether the object's own collider overlaps the trigger,
		// not the cursor point.
		bool isDroppedOnTrigger = ColliderExtensions.IsCollider2DInResults(TargetObject.GetComponent<Collider2D>(), colliderResults, resultsCount);
		if (m_holding && isDroppedOnTrigger)
		{
			if (ItemRemainsAfterAction)
			{
				TargetObject.transform.parent = TargetObject.transform.root;
			}
			if (!string.IsNullOrEmpty(AudioOnDrop))
			{
				RuntimeManager.PlayOneShot(AudioOnDrop, StationController.Instance.StationCursor.transform.position);
			}
			ActionComplete();
		}
		else if(m_holding)
		{
			// A release outside the trigger puts the item back at the position stored on pickup.
			TargetObject.transform.position = m_originalPosition;
			m_holding = false;

			if (!string.IsNullOrEmpty(AudioOnDrop))
			{
				RuntimeManager.PlayOneShot(AudioOnDrop, StationController.Instance.StationCursor.transform.position);
			}
		}
	}
}
