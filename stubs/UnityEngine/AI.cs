// Stand-in for Unity's UnityEngine.AI NavMeshAgent and OffMeshLink: an agent that walks a straight path to its destination each frame (no navmesh, no obstacles).
using System;
using System.Linq;

namespace UnityEngine.AI
{
	/// <summary>
	/// The agent keeps its own position (nextPosition), placed where its transform is when it is enabled.
	/// Setting destination starts a straight path; each frame nextPosition moves toward it at speed and stops
	/// once within stoppingDistance. The transform follows only while updatePosition is true (and moving
	/// that transform then moves the agent), and turns toward the velocity while updateRotation is true.
	/// </summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float stoppingDistance;
		public bool updatePosition = true;
		public bool updateRotation = true;
		public bool autoTraverseOffMeshLink = true;

		[NonSerialized] private bool m_placed;
		[NonSerialized] private Vector3 m_nextPosition;
		[NonSerialized] private Vector3 m_lastTransformPosition;
		[NonSerialized] private Vector3 m_destination;
		[NonSerialized] private bool m_hasPath;
		[NonSerialized] private Vector3 m_velocity;

		static NavMeshAgent()
		{
			Engine.EngineUpdate += StepAll;
		}

		public Vector3 destination
		{
			get { Sync(); return m_hasPath ? m_destination : m_nextPosition; }
			set
			{
				Sync();
				m_destination = value;
				m_hasPath = true;
			}
		}

		public Vector3 nextPosition
		{
			get { Sync(); return m_nextPosition; }
			set
			{
				Sync();
				m_nextPosition = value;
				if (updatePosition) transform.position = value;
				m_lastTransformPosition = transform.position;
			}
		}

		public bool isOnNavMesh { get { return isActiveAndEnabled; } }
		/// <summary>Paths are straight lines, ready at once.</summary>
		public bool pathPending { get { return false; } }
		public bool hasPath { get { return m_hasPath; } }
		public Vector3 velocity { get { return m_velocity; } }
		public float remainingDistance { get { Sync(); return m_hasPath ? (m_destination - m_nextPosition).magnitude : 0f; } }

		/// <summary>A straight path never reaches an off-mesh link, so there is nothing to complete.</summary>
		public void CompleteOffMeshLink() { }

		private void OnEnable()
		{
			m_placed = false;
			m_velocity = Vector3.zero;
		}

		/// <summary>Places the agent on first use; with updatePosition, a transform moved by others moves the agent.</summary>
		private void Sync()
		{
			Vector3 position = transform.position;
			if (!m_placed || (updatePosition && position != m_lastTransformPosition))
			{
				m_nextPosition = position;
				m_placed = true;
			}
			m_lastTransformPosition = position;
		}

		private static void StepAll()
		{
			foreach (NavMeshAgent agent in Engine.ActiveComponents<NavMeshAgent>().ToList())
			{
				if (agent.enabled) agent.Move(Time.deltaTime);
			}
		}

		private void Move(float deltaTime)
		{
			Sync();
			m_velocity = Vector3.zero;
			if (m_hasPath)
			{
				Vector3 toDestination = m_destination - m_nextPosition;
				float distance = toDestination.magnitude;
				if (distance > stoppingDistance && distance > 0f && deltaTime > 0f)
				{
					float step = speed * deltaTime;
					Vector3 moved = step >= distance ? toDestination : toDestination * (step / distance);
					m_nextPosition = step >= distance ? m_destination : m_nextPosition + moved;
					// Reaching the stopping distance ends the walk this frame.
					if (distance - step > stoppingDistance) m_velocity = moved / deltaTime;
					if (updateRotation) Face(moved, deltaTime);
				}
			}
			if (updatePosition) transform.position = m_nextPosition;
			m_lastTransformPosition = transform.position;
		}

		private void Face(Vector3 moved, float deltaTime)
		{
			Vector3 flat = new Vector3(moved.x, 0f, moved.z);
			if (flat.sqrMagnitude < 1e-10f) return;
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * deltaTime);
		}
	}

	public class OffMeshLink : Behaviour
	{
		public bool activated = true;
	}
}
