/*
 * Drives a NavMeshAgent toward chosen points and raises events when a new destination is set and
 * when the agent has settled there. Update checks the agent each frame. Once the agent is within
 * stopping distance and stopped, Update first turns the transform toward an optional target
 * facing, then fires the arrival event once. Both SetAgentDestination overloads ignore requests
 * while CanControl is false or the overlay reports a loading scene, and they arm the arrival check
 * through MovingToDestination.
 */
using UnityEngine;
using UnityEngine.AI;

namespace SoldeNix
{
	[RequireComponent(typeof(NavMeshAgent))]
	public class NavMeshAgentController : MonoBehaviour
	{
		/// <summary>
		/// AgentArrivalEvent is cleared after it fires, so arrival subscribers are one-shot and
		/// must subscribe again for each new destination.
		/// </summary>
		public delegate void OnAgentArrival();
		public event OnAgentArrival AgentArrivalEvent;
		public event OnAgentArrival AgentDestinationChangedEvent;
		
		public bool CanControl { get; set; }
		public NavMeshAgent Agent { get; private set; }

		public bool Rotating
		{
			get
			{
				return m_targetRotation.HasValue;
			}
		}

		/// <summary>
		/// Offset from the transform to the agent's next position, divided by the distance covered
		/// in one frame at full speed, so a magnitude near 1 means moving at Agent.speed; e.g.
		/// speed 2, deltaTime 0.05 and a 0.1 offset give 1.
		/// </summary>
		public Vector3 AgentDelta
		{
			get
			{
				Vector3 agentDelta = Agent.nextPosition - transform.position;
				agentDelta /= Agent.speed * Time.deltaTime;

				return agentDelta;
			}
		}

		public bool Idle
		{
			get
			{
				return AgentDelta.sqrMagnitude < Mathf.Pow(Agent.stoppingDistance, 2);
			}
		}

		public void Awake()
		{
			Agent = GetComponent<NavMeshAgent>();
			CanControl = true;
		}

		protected virtual void Update()
		{
			if (Agent.isOnNavMesh &&
				!Agent.pathPending &&
				Agent.remainingDistance <= Agent.stoppingDistance)
			{
				// Rotation and arrival only run once the agent has no path or has stopped moving,
				// so still sliding inside the stopping distance does not count.
				if (!Agent.hasPath || Agent.velocity.sqrMagnitude == 0.0f)
				{
					if (m_targetRotation.HasValue)
					{
						transform.rotation = Quaternion.RotateTowards(transform.rotation, m_targetRotation.Value, Agent.angularSpeed * Time.deltaTime);

						// RotateTowards lands exactly on the target when the remaining angle fits
						// in one step, so this equality ends the turn.
						if (transform.rotation == m_targetRotation)
						{
							m_targetRotation = null;
						}
					}
					else
					{
						if (AgentArrivalEvent != null && MovingToDestination)
						{
							AgentArrivalEvent();
							AgentArrivalEvent = null;
							MovingToDestination = false;
						}
					}
				}
			}
		}

		public bool SetAgentDestination(Vector3 position)
		{
			bool isAccepted = CanControl && !ManagerLocator.Overlay.IsOnLoadingScene();
			if (isAccepted)
			{
				m_targetRotation = null;

				Agent.destination = position;
				MovingToDestination = true;
				if (AgentDestinationChangedEvent != null)
				{
					AgentDestinationChangedEvent();
				}
			}

			return isAccepted;
		}

		public bool SetAgentDestination(Vector3 position, Vector3 forward)
		{
			bool isAccepted = CanControl && !ManagerLocator.Overlay.IsOnLoadingScene();
			if (isAccepted)
			{
				m_targetRotation = Quaternion.LookRotation(forward);

				Agent.destination = position;
				MovingToDestination = true;
				if (AgentDestinationChangedEvent != null)
				{
					AgentDestinationChangedEvent();
				}
			}

			return isAccepted;
		}

		/// <summary>
		/// Points both the destination and the simulated position at the transform, so the agent
		/// stops where it stands with no leftover offset.
		/// </summary>
		public void SetAgentToCurrentPosition()
		{
			Agent.destination = transform.position;
			Agent.nextPosition = transform.position;

			if (AgentDestinationChangedEvent != null)
			{
				AgentDestinationChangedEvent();
			}
		}

		/// <summary>
		/// Facing to turn to after arrival; null means no turn is pending, which Rotating reports.
		/// </summary>
		private Quaternion? m_targetRotation;
		/// <summary>
		/// Set by SetAgentDestination and cleared when the arrival event fires, so arrival is
		/// raised at most once per destination.
		/// </summary>
		private bool MovingToDestination;
	}
}
