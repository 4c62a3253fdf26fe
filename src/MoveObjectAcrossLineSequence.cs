using UnityEngine;
using SoldeNix;
using FMODUnity;

/// <summary>
/// Moves a gameobject along an axis.  Enforces the movement only happens in one dimension while performing
/// an action that is limited to not travelling in curves.
/// </summary>
public class MoveObjectAcrossLineSequence : SequenceableAction 
{
	/// <summary>
	/// Object to slide across the imaginary line.
	/// </summary>
	public GameObject MovedObject;

	/// <summary>
	/// The end point of the imaginary slide line.
	/// </summary>
	public Transform End;

	/// <summary>
	/// Cursor type that acts on the item.
	/// </summary>
	public StationCursor.StationButtonType RequiredCursor;

	/// <summary>
	/// The start of the imaginary slide.
	/// </summary>
	private Vector3 m_start;

	/// <summary>
	/// The target of the imaginary slide.
	/// </summary>
	private Vector3 m_end;

	/// <summary>
	/// The audio on pickup.
	/// </summary>
	[EventRef]
	public string AudioOnPickup;

	/// <summary>
	/// The looping audio while the object is held.
	/// </summary>
	[EventRef]
	public string AudioLoop;

	/// <summary>
	/// The audio on drop.
	/// </summary>
	[EventRef]
	public string AudioOnDrop;

	/// <summary>
	/// Audio instance for looping audio.
	/// </summary>
	private FMOD.Studio.EventInstance m_loopAudioEvent;

	/// <summary>
	/// Flag for being pressed down
	/// </summary>
	private bool m_holding;

	/// <summary>
	/// The objects collider.
	/// </summary>
	private Collider2D m_objectCollider;

	/// <summary>
	/// The touch radius, a larger value for mobile devices to make the cursor sticky when grabbing.
	/// </summary>
	private float m_touchRadius = RuntimePlatformHelper.IsPhone ? 0.5f : 0.2f;

	/// <summary>
	/// Holds up to 12 colliders found by the touch overlap query.
	/// </summary>
	private Collider2D[] m_colliderResults = new Collider2D[12];

	public override void OnStartAction()
	{
		ManagerLocator.Overlay.Cursor.StationCursorDownEvent += OnMouseDown;
		m_objectCollider = MovedObject.GetComponent<Collider2D>();
		if (m_objectCollider == null)
		{
			m_objectCollider = MovedObject.AddComponent<BoxCollider2D>();
		}
		m_objectCollider.isTrigger = true;
		m_start = MovedObject.transform.position;
		m_end = End.position;
		StationController.Instance.StationCursor.EnableCollider(false);
	}

	public override void OnEndAction()
	{
		ManagerLocator.Overlay.Cursor.StationCursorDownEvent -= OnMouseDown;
		StationController.Instance.StationCursor.EnableCollider(true);
	}

	public void Update()
	{
		if(m_holding)
		{
			MovedObject.transform.position = PhysicsUtils.GetClosestPointOnLine(m_start, m_end, StationController.Instance.StationCursor.transform.position);
			if(MovedObject.transform.position == m_end)
			{
				if (!string.IsNullOrEmpty(AudioOnDrop))
				{
					RuntimeManager.PlayOneShot(AudioOnDrop, StationController.Instance.StationCursor.transform.position);
				}

				if (null != m_loopAudioEvent)
				{
					m_loopAudioEvent.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
					m_loopAudioEvent.release();
					m_loopAudioEvent = null;
				}

				ActionComplete();
			}
		}
	}

	/// <summary>
	/// Raises the mouse down event.
	/// </summary>
	/// <param name="position">Position.</param>
	private void OnMouseDown(Vector2 position)
	{
		Vector3 worldPos = StationController.Instance.Camera.ScreenToWorldPoint(position);
		worldPos.z = 0.0f;


		bool colliderHit = false;
		if (RuntimePlatformHelper.IsMobile)
		{
			int resultsCount = Physics2D.OverlapCircleNonAlloc(worldPos, m_touchRadius, m_colliderResults);
			colliderHit = ColliderExtensions.IsCollider2DInResults(m_objectCollider, m_colliderResults, resultsCount);
		}
		else
		{
			colliderHit = m_objectCollider.OverlapPoint(worldPos);
		}

		if (StationController.Instance.StationCursor.CurrentCursorType == RequiredCursor && colliderHit)
		{
			m_holding = true;
			if (!string.IsNullOrEmpty(AudioOnPickup))
			{
				RuntimeManager.PlayOneShot(AudioOnPickup, StationController.Instance.StationCursor.transform.position);
			}

			if (!string.IsNullOrEmpty(AudioLoop) && null == m_loopAudioEvent)
			{
				m_loopAudioEvent = RuntimeManager.CreateInstance(AudioLoop);
				UpdateAudioPosition();
				m_loopAudioEvent.start();
			}
		}
	}

	private void UpdateAudioPosition()
	{
		if (null != m_loopAudioEvent)
		{
			m_loopAudioEvent.set3DAttributes(new FMOD.ATTRIBUTES_3D { position = RuntimeUtils.ToFMODVector(StationController.Instance.StationCursor.transform.position) });
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawLine(m_start, m_end);
	}
}
