// Stand-in for Unity's 3D physics queries: Collider, BoxCollider, CapsuleCollider, RaycastHit and Physics.Raycast/CapsuleCast against enabled colliders' oriented boxes on a layer mask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public abstract class Collider : Component
	{
		private bool m_enabled = true;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

		/// <summary>The collider's box in its own (unscaled) space: centre and half extents.</summary>
		internal abstract void LocalBox(out Vector3 center, out Vector3 halfExtents);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void LocalBox(out Vector3 center, out Vector3 halfExtents)
		{
			center = this.center;
			halfExtents = size * 0.5f;
		}
	}

	/// <summary>A capsule standing along its Y axis, taken as its bounding box.</summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;

		internal override void LocalBox(out Vector3 center, out Vector3 halfExtents)
		{
			center = this.center;
			halfExtents = new Vector3(radius, Math.Max(height * 0.5f, radius), radius);
		}
	}

	public static class Physics
	{
		public const int AllLayers = -1;
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		/// <summary>Nearest collider whose box the ray enters within maxDistance; a ray starting inside a box does not hit it.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = Sweep(ray.origin, Vector3.zero, ray.direction, maxDistance, layerMask, false);
			hitInfo = Nearest(hits);
			return hits.Count > 0;
		}

		/// <summary>First collider the capsule (taken as its bounding box) meets when swept along direction.</summary>
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			Vector3 center, halfExtents;
			CapsuleBox(point1, point2, radius, out center, out halfExtents);
			List<RaycastHit> hits = Sweep(center, halfExtents, direction.normalized, maxDistance, layerMask, false);
			hitInfo = Nearest(hits);
			return hits.Count > 0;
		}

		/// <summary>Every collider the swept capsule meets, up to the buffer's length; colliders it starts in report distance 0 and point zero.</summary>
		public static int CapsuleCastNonAlloc(Vector3 point1, Vector3 point2, float radius, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
		{
			Vector3 center, halfExtents;
			CapsuleBox(point1, point2, radius, out center, out halfExtents);
			List<RaycastHit> hits = Sweep(center, halfExtents, direction.normalized, maxDistance, layerMask, true);
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			int count = Math.Min(hits.Count, results.Length);
			for (int i = 0; i < count; i++)
			{
				results[i] = hits[i];
			}
			return count;
		}

		private static void CapsuleBox(Vector3 point1, Vector3 point2, float radius, out Vector3 center, out Vector3 halfExtents)
		{
			center = (point1 + point2) * 0.5f;
			Vector3 half = (point2 - point1) * 0.5f;
			halfExtents = new Vector3(Math.Abs(half.x) + radius, Math.Abs(half.y) + radius, Math.Abs(half.z) + radius);
		}

		private static RaycastHit Nearest(List<RaycastHit> hits)
		{
			RaycastHit nearest = default;
			for (int i = 0; i < hits.Count; i++)
			{
				if (i == 0 || hits[i].distance < nearest.distance) nearest = hits[i];
			}
			return nearest;
		}

		/// <summary>
		/// Sweeps a world-axis box (half extents zero for a ray) along a unit direction against each enabled
		/// collider's oriented box on the mask (Unity hits triggers by default). The target box is grown by the
		/// swept box's extents seen in the target's frame, and the ray through the centre is slab-tested.
		/// </summary>
		private static List<RaycastHit> Sweep(Vector3 origin, Vector3 halfExtents, Vector3 direction, float maxDistance, int layerMask, bool keepStartOverlaps)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider collider in Engine.ActiveComponents<Collider>())
			{
				if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0) continue;

				Transform transform = collider.transform;
				Vector3 localCenter, localHalf;
				collider.LocalBox(out localCenter, out localHalf);
				Vector3 scale = transform.lossyScale;
				Vector3 boxHalf = new Vector3(Math.Abs(localHalf.x * scale.x), Math.Abs(localHalf.y * scale.y), Math.Abs(localHalf.z * scale.z));
				Vector3 boxCenter = transform.TransformPoint(localCenter);
				Quaternion toLocal = Quaternion.Inverse(transform.rotation);

				// The swept box's extents along the target's axes.
				Vector3 ax = toLocal * Vector3.right, ay = toLocal * Vector3.up, az = toLocal * Vector3.forward;
				Vector3 grown = boxHalf + new Vector3(
					Math.Abs(ax.x) * halfExtents.x + Math.Abs(ay.x) * halfExtents.y + Math.Abs(az.x) * halfExtents.z,
					Math.Abs(ax.y) * halfExtents.x + Math.Abs(ay.y) * halfExtents.y + Math.Abs(az.y) * halfExtents.z,
					Math.Abs(ax.z) * halfExtents.x + Math.Abs(ay.z) * halfExtents.y + Math.Abs(az.z) * halfExtents.z);

				Vector3 o = toLocal * (origin - boxCenter);
				Vector3 d = toLocal * direction;
				float enter, exit;
				if (!Slab(o, d, grown, out enter, out exit) || exit < 0f) continue;

				if (enter < 0f)
				{
					// Starts inside: Unity's casts skip these, the "All"/NonAlloc sweeps report them at distance 0.
					if (keepStartOverlaps) hits.Add(new RaycastHit { collider = collider, distance = 0f, point = Vector3.zero });
					continue;
				}
				if (enter > maxDistance) continue;

				// Contact point: the target box point nearest the swept centre at the time of contact.
				Vector3 at = o + d * enter;
				Vector3 clamped = new Vector3(Clamp(at.x, boxHalf.x), Clamp(at.y, boxHalf.y), Clamp(at.z, boxHalf.z));
				hits.Add(new RaycastHit { collider = collider, distance = enter, point = boxCenter + transform.rotation * clamped });
			}
			return hits;
		}

		private static float Clamp(float value, float half)
		{
			return Math.Max(-half, Math.Min(half, value));
		}

		private static bool Slab(Vector3 o, Vector3 d, Vector3 half, out float enter, out float exit)
		{
			enter = float.NegativeInfinity;
			exit = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float origin = o[axis], dir = d[axis], h = half[axis];
				if (Math.Abs(dir) < 1e-8f)
				{
					if (origin < -h || origin > h) return false;
					continue;
				}
				float t1 = (-h - origin) / dir, t2 = (h - origin) / dir;
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
				if (enter > exit) return false;
			}
			return true;
		}
	}
}
