/*
 * Static geometry helpers: screen-point raycasts along an orthographic camera's view direction,
 * capsule sweeps sized from a CapsuleCollider standing on a floor point, and closest-point and
 * circle tests. None keep state. Each result comes straight from Unity's Physics calls or from
 * vector math on the arguments.
 */
using UnityEngine;

namespace SoldeNix
{
	public static class PhysicsUtils
	{
		/// <summary>
		/// An orthographic camera's rays are parallel, so the ray starts at the screen point's
		/// world position and runs along camera forward; screenPoint.z sets how far in front of the
		/// camera it begins.
		/// </summary>
		public static bool CastFromOrthographicCamera(Camera camera, Vector3 screenPoint, out RaycastHit hit)
		{
			Vector3 normal = camera.transform.forward;

			Vector3 worldPosition = camera.ScreenToWorldPoint(screenPoint);
			// Draws 20 units of the ray in the scene view for debugging only.
			Debug.DrawRay(worldPosition, normal * 20);

			Ray ray = new Ray(worldPosition, normal);
			return Physics.Raycast(ray, out hit);
		}

		public static bool CastFromOrthographicCamera(Camera camera, Vector3 screenPoint, out RaycastHit hit, int mask)
		{
			Vector3 normal = camera.transform.forward;

			Vector3 worldPosition = camera.ScreenToWorldPoint(screenPoint);
			Debug.DrawRay(worldPosition, normal * 20);

			Ray ray = new Ray(worldPosition, normal);
			// Same cast, limited to the layers in mask and with no distance limit.
			return Physics.Raycast(ray, out hit, float.MaxValue, mask);
		}

		public static bool CastFromPerspectiveCamera(Camera camera, Vector3 screenPoint, out RaycastHit hit)
		{
			throw new System.NotImplementedException("Perspective camera raycast helper not yes implemented in PhysicsUtils");
		}

		/// <summary>
		/// Sweeps the capsule all.
		/// </summary>
		/// <returns>Returns the number of hits</returns>
		/// <param name="floorPosition">Floor position.</param>
		/// <param name="collider">Collider.</param>
		/// <param name="hitBuffer">Hit buffer.</param>
		/// <param name="maxDistance">Max distance.</param>
		/// <param name="layermask">Layermask.</param>
		public static int SweepCapsuleAll(Vector3 floorPosition, CapsuleCollider collider, Vector3 direction, RaycastHit[] hitBuffer, float maxDistance = float.MaxValue, int layermask = Physics.AllLayers)
		{
			// The capsule's sphere centres sit one radius above the floor and one radius below the
			// top, e.g. height 2 and radius 0.5 give centres 0.5 and 1.5 above floorPosition; the
			// collider's own center and scale are not used. Hits go into hitBuffer, and the count
			// returned never exceeds its length.
			return Physics.CapsuleCastNonAlloc(floorPosition + Vector3.up * collider.radius, floorPosition + Vector3.up * (collider.height - collider.radius), collider.radius, direction, hitBuffer, maxDistance, layermask);
		}

		public static bool SweepCapsule(Vector3 floorPosition, CapsuleCollider collider, Vector3 direction, out RaycastHit hit, float maxDistance = float.MaxValue, int layermask = Physics.AllLayers)
		{
			// Same capsule shape as SweepCapsuleAll, but reports only the first hit.
			return Physics.CapsuleCast(floorPosition + Vector3.up * collider.radius, floorPosition + Vector3.up * (collider.height - collider.radius), collider.radius, direction, out hit, maxDistance, layermask);
		}

		/// <summary>
		/// Gets the closest point on line
		/// - Taken from http://wiki.unity3d.com/index.php/3d_Math_functions#Shortest_Distance_Between_a_Point_and_a_Line_Segment
		/// </summary>
		/// <returns>The cloest point on line.</returns>
		/// <param name="lineStart">Line start.</param>
		/// <param name="lineEnd">Line end.</param>
		/// <param name="point">Point.</param>
		public static Vector3 GetClosestPointOnLine(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
		{
			Vector3 closestPoint = Vector2.zero;

			// dots is the point's projection onto the segment scaled by the segment's squared
			// length: below zero the point lies before lineStart, above the squared length it lies
			// past lineEnd. Example: start (0,0,0), end (2,0,0) and point (3,1,0) give dots 6 > 4,
			// so lineEnd is returned.
			float dots = Vector3.Dot(lineEnd - lineStart, point - lineStart);
			if (dots < 0.0f)
			{
				closestPoint = lineStart;
			}
			else if (dots > (lineEnd - lineStart).sqrMagnitude)
			{
				closestPoint = lineEnd;
			}
			else
			{
				closestPoint = Vector3.Project(point - lineStart, lineEnd - lineStart) + lineStart;
			}

			return closestPoint;
		}

		public static bool IsPointInCircle(Vector2 centre, float radius, Vector2 point)
		{
			// Squared distances avoid a square root; a point exactly on the edge counts as
			// outside.
			return (point - centre).sqrMagnitude < (radius * radius);
		}

	}
}
