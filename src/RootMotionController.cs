using UnityEngine;

/// <summary>
/// Sits on the animated child of a character and passes on the animator's root motion
/// instead of applying it, so that the character's controller can move itself.
/// </summary>
public class RootMotionController : MonoBehaviour
{
	public delegate void OnRootMotionAnimatorMove();
	public event OnRootMotionAnimatorMove RootMotionAnimatorMoveEvent;

	private Animator m_animator;

	/// <summary>
	/// The root motion of the animator's last step.
	/// </summary>
	public Vector3 MoveDelta { get; private set; }

	private void Awake()
	{
		m_animator = GetComponent<Animator>();
	}

	private void OnAnimatorMove()
	{
		MoveDelta = m_animator.deltaPosition;

		if (RootMotionAnimatorMoveEvent != null)
		{
			RootMotionAnimatorMoveEvent();
		}
	}
}
