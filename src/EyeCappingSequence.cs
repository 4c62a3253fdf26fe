using UnityEngine;
using SoldeNix;

/// <summary>
/// Moves over and closes the eyelids of the target object.
/// </summary>
public class EyeCappingSequence : SequenceableAction {

	/// <summary>
	/// Left eye trigger object
	/// </summary>
	public GameObject LeftEye;

	/// <summary>
	/// Right eye trigger object
	/// </summary>
	public GameObject RightEye;

	/// <summary>
	/// The texture with open eyelids.
	/// </summary>
	public MeshRenderer BodyRenderer;

	/// <summary>
	/// Index in the texture offset for eyes closed
	/// </summary>
	public int LeftEyeClosedIndex;

	/// <summary>
	/// Index in the texture offset for eyes closed
	/// </summary>
	public int RightEyeClosedIndex;

	/// <summary>
	/// Index in the texture offset for eyes closed
	/// </summary>
	public int BothEyesClosedIndex;

	/// <summary>
	/// Columns in the texture to lookup offset.
	/// </summary>
	public int Columns;

	/// <summary>
	/// Rows in the texture to lookup offset.
	/// </summary>
	public int Rows;

	/// <summary>
	/// The required cursor to interact with.
	/// </summary>
	public StationCursor.StationButtonType RequiredCursor = StationCursor.StationButtonType.CottonBall;

	/// <summary>
	/// Radius of the circle collider on the eye.
	/// </summary>
	public float ColliderRadius = 0.4f;

	/// <summary>
	/// Tracks eye completion state.
	/// </summary>
	private bool[] m_eyeCompletion = new bool[2];

	/// <summary>
	/// Start job.
	/// </summary>
	public override void OnStartAction()
	{
		StationController.Instance.StationCursor.EnableCollider(false);
		ManagerLocator.Overlay.Cursor.StationCursorDownEvent += OnClick;

		CircleCollider2D circleCollider = LeftEye.AddComponent<CircleCollider2D>();
		circleCollider.radius = ColliderRadius;
		circleCollider.isTrigger = true;
		SubscribableTrigger2D trigger = LeftEye.AddComponent<SubscribableTrigger2D>();
		trigger.TriggerEnterEvent += (c, o) => OnEyeComplete(EmbalmingEyes.Left);

		circleCollider = RightEye.AddComponent<CircleCollider2D>();
		circleCollider.radius = ColliderRadius;
		circleCollider.isTrigger = true;
		trigger = RightEye.AddComponent<SubscribableTrigger2D>();
		trigger.TriggerEnterEvent += (c, o) => OnEyeComplete(EmbalmingEyes.Right);
	}

	/// <summary>
	/// Teardown all events for this game object.
	/// </summary>
	public override void OnEndAction()
	{
		StationController.Instance.StationCursor.EnableCollider(true);
		ManagerLocator.Overlay.Cursor.StationCursorDownEvent -= OnClick;
	}

	/// <summary>
	/// Will perform a physics overlap point when the user clicks.
	/// 
	/// Then see if the overlapped x is the subscribeable collider.
	/// </summary>
	/// <param name="mousePosition">Position of the mouse click.</param>
	private void OnClick(Vector2 mousePosition)
	{
		if (StationController.Instance.StationCursor.CurrentCursorType == RequiredCursor)
		{
			Vector3 mouseWorldPosition3D = (Vector2)StationController.Instance.Camera.ScreenToWorldPoint(mousePosition);
			Collider2D collider = Physics2D.OverlapPoint(mouseWorldPosition3D);
			if (collider != null)
			{
				SubscribableTrigger2D trigger = collider.GetComponent<SubscribableTrigger2D>();
				if (trigger != null)
				{
					trigger.OnTriggerEnter2D(null);
				}
			}
		}
	}

	/// <summary>
	/// Event handler for when an eye has done one complete arch.
	/// </summary>
	/// <param name="eye">The eye that completed it's task.</param>
	private void OnEyeComplete(EmbalmingEyes eye)
	{
		m_eyeCompletion[(int)eye] = true;

		switch (eye)
		{
			case EmbalmingEyes.Left:
				Destroy(LeftEye);
				break;
			case EmbalmingEyes.Right:
				Destroy(RightEye);
				break;
		}

		UpdateTexture();

		if (m_eyeCompletion[0] && m_eyeCompletion[1])
		{
			ManagerLocator.Overlay.Cursor.StationCursorDownEvent -= OnClick;
			ActionComplete();
		}
	}

	/// <summary>
	/// Updates the texture offset to reflect the
	/// open or closed state of the two eyes.
	/// </summary>
	private void UpdateTexture()
	{
		if (m_eyeCompletion[0] && m_eyeCompletion[1])
		{
			BodyRenderer.material.mainTextureOffset = new Vector2((float)(BothEyesClosedIndex % Columns) / Columns, (float)(-(BothEyesClosedIndex / Columns)) / Rows);
		}
		else if (m_eyeCompletion[0])
		{
			BodyRenderer.material.mainTextureOffset = new Vector2((float)(LeftEyeClosedIndex % Columns) / Columns, (float)(-(LeftEyeClosedIndex / Columns)) / Rows);
		}
		else if (m_eyeCompletion[1])
		{
			BodyRenderer.material.mainTextureOffset = new Vector2((float)(RightEyeClosedIndex % Columns) / Columns, (float)(-(RightEyeClosedIndex / Columns)) / Rows);
		}
	}

	/// <summary>
	/// Tracking enum for left && right eye.
	/// </summary>
	public enum EmbalmingEyes
	{
		Left,
		Right
	}
}
