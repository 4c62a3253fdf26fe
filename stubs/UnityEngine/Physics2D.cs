// Stand-in for Unity's 2D physics: circle and box colliders in the XY plane, Rigidbody2D.MovePosition, SpringJoint2D, overlap queries and trigger/collision messages at the physics step (no gravity, no solver).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1 }

	public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }

	public struct ContactFilter2D
	{
		public bool useTriggers;
	}

	public class Collision2D
	{
		/// <summary>The other object's collider.</summary>
		public Collider2D collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
	}

	public class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
		public float gravityScale = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float mass = 1f;
		public CollisionDetectionMode2D collisionDetectionMode = CollisionDetectionMode2D.Discrete;

		[NonSerialized] internal Vector2? m_pendingMove;

		static Rigidbody2D() { Physics2D.Hook(); }

		public Vector2 position { get { return transform.position; } }

		/// <summary>Moves the body there at the next physics step.</summary>
		public void MovePosition(Vector2 position) { m_pendingMove = position; }
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset = Vector2.zero;

		static Collider2D() { Physics2D.Hook(); }

		/// <summary>The Rigidbody2D on this object or its nearest parent.</summary>
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		internal bool Live { get { return !m_destroyed && isActiveAndEnabled && Engine.IsLive(gameObject); } }

		internal Vector2 WorldCenter { get { return transform.TransformPoint(new Vector3(offset.x, offset.y, 0f)); } }

		/// <summary>Whether this shape reaches within radius of the point (radius 0: contains it).</summary>
		internal abstract bool OverlapsCircle(Vector2 center, float radius);

		public bool OverlapPoint(Vector2 point) { return Live && OverlapsCircle(point, 0f); }

		/// <summary>The other live colliders overlapping this one, filtered as the ContactFilter2D asks.</summary>
		public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
		{
			if (!Live) return 0;
			int count = 0;
			foreach (Collider2D other in Physics2D.LiveColliders())
			{
				if (count >= results.Length) break;
				if (other == this || (!contactFilter.useTriggers && (isTrigger || other.isTrigger))) continue;
				if (Physics2D.Overlap(this, other)) results[count++] = other;
			}
			return count;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
			}
		}

		internal override bool OverlapsCircle(Vector2 center, float radius)
		{
			float reach = WorldRadius + radius;
			return (center - WorldCenter).sqrMagnitude <= reach * reach;
		}
	}

	/// <summary>A box kept axis-aligned (rotation ignored). Added to a sprite, it takes the sprite's size, as in Unity.</summary>
	public class BoxCollider2D : Collider2D
	{
		private Vector2 m_size = new Vector2(1f, 1f);
		private bool m_sized;

		public Vector2 size
		{
			get { return m_size; }
			set { m_size = value; m_sized = true; }
		}

		private void Awake()
		{
			if (m_sized) return;
			m_sized = true;
			SpriteRenderer renderer = GetComponent<SpriteRenderer>();
			if (renderer != null && renderer.sprite != null && renderer.sprite.pixelsPerUnit > 0f)
			{
				m_size = new Vector2(renderer.sprite.rect.width, renderer.sprite.rect.height) / renderer.sprite.pixelsPerUnit;
			}
		}

		internal Vector2 WorldHalfSize
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Vector2(Math.Abs(m_size.x * scale.x), Math.Abs(m_size.y * scale.y)) * 0.5f;
			}
		}

		internal override bool OverlapsCircle(Vector2 center, float radius)
		{
			Vector2 c = WorldCenter, half = WorldHalfSize;
			Vector2 nearest = new Vector2(Math.Max(c.x - half.x, Math.Min(c.x + half.x, center.x)), Math.Max(c.y - half.y, Math.Min(c.y + half.y, center.y)));
			return (center - nearest).sqrMagnitude <= radius * radius;
		}
	}

	/// <summary>Only looked up and destroyed by the game; it joins nothing here.</summary>
	public class HingeJoint2D : Behaviour
	{
	}

	/// <summary>Holds its connected body so that the body's connected anchor sits on this object's anchor.</summary>
	[RequireComponent(typeof(Rigidbody2D))]
	public class SpringJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public Vector2 anchor = Vector2.zero;
		public Vector2 connectedAnchor = Vector2.zero;
		public bool autoConfigureConnectedAnchor;
		public float dampingRatio;
		public float frequency = 1f;

		[NonSerialized] private Rigidbody2D m_configuredBody;

		/// <summary>Auto-configures the connected anchor when a body is newly connected: the body keeps the offset it has from the anchor.</summary>
		internal void Configure()
		{
			if (connectedBody == null)
			{
				m_configuredBody = null;
				return;
			}
			if (autoConfigureConnectedAnchor && m_configuredBody != connectedBody)
			{
				Transform body = connectedBody.transform;
				Vector3 worldAnchor = transform.TransformPoint(new Vector3(anchor.x, anchor.y, 0f));
				Vector3 local = body.InverseTransformPoint(new Vector3(worldAnchor.x, worldAnchor.y, body.position.z));
				connectedAnchor = new Vector2(local.x, local.y);
			}
			m_configuredBody = connectedBody;
		}

		/// <summary>Moves the connected body so that its connected anchor sits on this object's anchor.</summary>
		internal void Apply()
		{
			if (connectedBody == null) return;
			Transform body = connectedBody.transform;
			Vector3 worldAnchor = transform.TransformPoint(new Vector3(anchor.x, anchor.y, 0f));
			Vector3 bodyAnchor = body.TransformPoint(new Vector3(connectedAnchor.x, connectedAnchor.y, 0f));
			Vector3 position = body.position;
			body.position = new Vector3(position.x + worldAnchor.x - bodyAnchor.x, position.y + worldAnchor.y - bodyAnchor.y, position.z);
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		private struct Contact
		{
			public Collider2D a, b;
			public bool trigger;
		}

		private static List<Contact> sm_contacts = new List<Contact>();

		static Physics2D()
		{
			Engine.PhysicsStep += Step;
			Engine.Reset += () => sm_contacts = new List<Contact>();
		}

		/// <summary>Touching this class subscribes the physics step (called from the colliders' and bodies' static constructors).</summary>
		internal static void Hook() { }

		/// <summary>The collider at the point (the lowest z when several are, as in Unity), or null.</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			return LiveColliders()
				.Where(c => (DefaultRaycastLayers & (1 << c.gameObject.layer)) != 0 && c.OverlapsCircle(point, 0f))
				.OrderBy(c => c.transform.position.z)
				.FirstOrDefault();
		}

		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results)
		{
			int count = 0;
			foreach (Collider2D collider in LiveColliders())
			{
				if (count >= results.Length) break;
				if ((DefaultRaycastLayers & (1 << collider.gameObject.layer)) != 0 && collider.OverlapsCircle(point, radius)) results[count++] = collider;
			}
			return count;
		}

		internal static List<Collider2D> LiveColliders()
		{
			return Engine.ActiveComponents<Collider2D>().Where(c => c.enabled).ToList();
		}

		internal static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D circleA) return b.OverlapsCircle(circleA.WorldCenter, circleA.WorldRadius);
			if (b is CircleCollider2D circleB) return a.OverlapsCircle(circleB.WorldCenter, circleB.WorldRadius);
			BoxCollider2D boxA = (BoxCollider2D)a, boxB = (BoxCollider2D)b;
			Vector2 d = boxA.WorldCenter - boxB.WorldCenter, reach = boxA.WorldHalfSize + boxB.WorldHalfSize;
			return Math.Abs(d.x) <= reach.x && Math.Abs(d.y) <= reach.y;
		}

		/// <summary>
		/// The physics step: spring joints take newly connected bodies' anchors, pending MovePositions apply, joints pull
		/// their bodies, then contacts. A pair counts while one side
		/// has a Rigidbody2D (two colliders of one body never); a trigger on either side makes it a trigger pair,
		/// otherwise it is a collision, which needs a Dynamic body as in Unity.
		/// </summary>
		private static void Step()
		{
			List<SpringJoint2D> joints = Engine.ActiveComponents<SpringJoint2D>().Where(j => j.enabled).ToList();
			foreach (SpringJoint2D joint in joints)
			{
				joint.Configure();
			}

			foreach (Rigidbody2D body in Engine.ActiveComponents<Rigidbody2D>().ToList())
			{
				if (!body.m_pendingMove.HasValue) continue;
				Vector2 target = body.m_pendingMove.Value;
				body.m_pendingMove = null;
				body.transform.position = new Vector3(target.x, target.y, body.transform.position.z);
			}

			foreach (SpringJoint2D joint in joints)
			{
				joint.Apply();
			}

			List<Collider2D> colliders = LiveColliders();
			List<Contact> current = new List<Contact>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
					if ((bodyA == null && bodyB == null) || (bodyA != null && bodyA == bodyB)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool dynamic = (bodyA != null && bodyA.bodyType == RigidbodyType2D.Dynamic) || (bodyB != null && bodyB.bodyType == RigidbodyType2D.Dynamic);
					if (!trigger && !dynamic) continue;
					if (Overlap(a, b)) current.Add(new Contact { a = a, b = b, trigger = trigger });
				}
			}

			List<Contact> previous = sm_contacts;
			sm_contacts = current;
			foreach (Contact contact in current)
			{
				Send(contact, previous.Any(p => Same(p, contact)) ? "Stay2D" : "Enter2D");
			}
			foreach (Contact contact in previous)
			{
				if (!current.Any(c => Same(c, contact))) Send(contact, "Exit2D");
			}
		}

		/// <summary>The same pair, in either order (hierarchy changes can reorder the colliders).</summary>
		private static bool Same(Contact p, Contact q)
		{
			bool samePair = (ReferenceEquals(p.a, q.a) && ReferenceEquals(p.b, q.b)) || (ReferenceEquals(p.a, q.b) && ReferenceEquals(p.b, q.a));
			return samePair && p.trigger == q.trigger;
		}

		/// <summary>Sends OnTrigger/OnCollision + suffix to each side's object (and its body's object when that differs); destroyed objects are skipped.</summary>
		private static void Send(Contact contact, string suffix)
		{
			SendTo(contact.a, contact.b, contact.trigger, suffix);
			SendTo(contact.b, contact.a, contact.trigger, suffix);
		}

		private static void SendTo(Collider2D self, Collider2D other, bool trigger, string suffix)
		{
			if (ReferenceEquals(self, null) || self.gameObject == null) return;
			object arg = trigger ? (object)other : new Collision2D { collider = other };
			string message = (trigger ? "OnTrigger" : "OnCollision") + suffix;
			Engine.SendMessage(self.gameObject, message, arg);
			Rigidbody2D body = self.m_destroyed ? null : self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) Engine.SendMessage(body.gameObject, message, arg);
		}
	}
}
