/*
 * Extends the agent controller for a strafing character whose movement comes from animation root
 * motion. The agent's own position updates are turned off. Each root-motion step moves the
 * transform and writes the result back to the agent. Update sets the animator's idle flag and its
 * sideways and forward velocity from AgentDelta in the character's local frame, then runs the base
 * arrival logic.
 */
using UnityEngine;
using UnityEngine.AI;

namespace SoldeNix
{
	public class NavMeshAgentStrafeSetController : NavMeshAgentController
	{
		public string StrafeSetXVariable = "VelocityX";
		public string StrafeSetZVariable = "VelocityZ";
		public string StrafeSetIdleVariable = "Idle";

		private RootMotionController m_rootMotionController;
		private Animator m_animator;

		public void Awake()
		{
			base.Awake();

			m_rootMotionController = GetComponentInChildren<RootMotionController>();
			if (null == m_rootMotionController)
			{
				Debug.LogError("The game object " + name + " must have a child with a Root Motion Controller.");
			}

			m_rootMotionController.RootMotionAnimatorMoveEvent += OnRootMotionAnimatorMove;
			m_animator = GetComponentInChildren<Animator>();
			// With position updates off the agent only plans, and OnRootMotionAnimatorMove is what
			// moves the transform.
			Agent.updatePosition = false;
		}

		protected override void Update()
		{
			if (!CanControl)
			{
				m_animator.SetBool(StrafeSetIdleVariable, true);
				Agent.updateRotation = false;
				return;
			}

			// While turning in place after arrival, the animator is kept out of idle with zero
			// velocities.
			if (Idle && Rotating)
			{
				m_animator.SetBool(StrafeSetIdleVariable, false);
				m_animator.SetFloat(StrafeSetXVariable, 0);
				m_animator.SetFloat(StrafeSetZVariable, 0);
			}
			else if (Idle)
			{
				m_animator.SetBool(StrafeSetIdleVariable, true);
				Agent.updateRotation = false;
			}
			else
			{
				Agent.updateRotation = true;
				m_animator.SetBool(StrafeSetIdleVariable, false);
				m_animator.SetFloat(StrafeSetXVariable, Vector3.Dot(transform.right, AgentDelta));
				m_animator.SetFloat(StrafeSetZVariable, Vector3.Dot(transform.forward, AgentDelta));
			}

			base.Update();
		}

		public void OnRootMotionAnimatorMove()
		{
			Vector3 movePosition = transform.position + m_rootMotionController.MoveDelta;
			// Height comes from the agent's next position, so the character follows the navmesh
			// surface rather than the vertical part of the root motion.
			movePosition.y = Agent.nextPosition.y;

			transform.position = movePosition;
			Agent.nextPosition = movePosition;
		}

	}
}
