/*
 * Stores one straight segment as two points in the space of its own transform, and offers
 * world-space conversions, length, midpoint and three projection queries. Each query maps the
 * input point from world into local space. It then computes d, the dot product of the segment
 * direction with the offset from StartPoint, and compares d with the squared length to tell
 * whether the projection falls before, on or past the segment. The queries differ only in what
 * they do outside the segment: fail, clamp to an end, or report which case applies.
 */
using UnityEngine;

namespace SoldeNix
{
    /// <summary> Line segment component.   </summary>
    /// <remarks> 
    /// Local position RELATIVE TO THE PARENT LINE. WILL BE SCALED BY PARENT LINE SCALE. If you need world space, change the translation matrix first for BOTH this and parent line to identity. 
    /// More Memory. 
    /// Less calculation overhead. 
    /// </remarks>
    public class LineSegment : MonoBehaviour
    {
        /// <summary> The start point. </summary>
        public Vector3 StartPoint;
        /// <summary> The end point. </summary>
        public Vector3 EndPoint;

        /// <summary> Gets the start point world. </summary>
        /// <value> The start point world. </value>
        public Vector3 StartPointWorld
        {
            get
            {
                // MultiplyPoint3x4 applies the transform's full position, rotation and scale.
                return transform.localToWorldMatrix.MultiplyPoint3x4(StartPoint);
            }
        }
        /// <summary> Gets the end point world. </summary>
        /// <value> The end point world. </value>
        public Vector3 EndPointWorld
        {
            get
            {
                return transform.localToWorldMatrix.MultiplyPoint3x4(EndPoint);
            }
        }
        /// <summary> Gets the length. </summary>
        /// <value> The length. </value>
        public float Length
        {
            get
            {
                // Measured in local units, so transform scale does not change it.
                return (EndPoint - StartPoint).magnitude;
            }
        }

        /// <summary> Gets the midpoint. </summary>
        /// <value> The midpoint. </value>
        public Vector3 Midpoint
        {
            get
            {
                // Local-space midpoint; it is not converted to world space.
                return (EndPoint + StartPoint) / 2.0f;
            }
        }

        /// <summary> Gets the closest point perpendicular on line segment. </summary>
        /// <param name="point">    The point. </param>
        /// <param name="result">   The result. </param>
        /// <param name="space">    (Optional) the space. </param>
        /// <returns> True if the point projects onto the segment, false otherwise. </returns>
        public bool GetClosestPointPerpendicularOnLine(Vector3 point, out Vector3 result, Space space = Space.World)
        {
            // Move our point to be relative to our transform
            Vector3 localPoint = transform.worldToLocalMatrix.MultiplyPoint3x4(point);

            // Project prior to computing the point since point may not be on the line
            float d = Vector3.Dot(EndPoint - StartPoint, localPoint - StartPoint);
            // d lies in [0, |AB|²] exactly when the projection falls between the ends. For
            // example, with A = (0,0,0), B = (2,0,0) and point (3,1,0), d = 6 > 4, so the method
            // returns false.
            if (d < 0 || d > (EndPoint - StartPoint).sqrMagnitude)
            {
                // Zeroed only because an out parameter must be assigned before returning.
                result = Vector3.zero;
                return false;
            }

            // line = line.start + d(line.end - line.start)
            result = Vector3.Project(localPoint - StartPoint, EndPoint - StartPoint) + StartPoint;

            // Move our point back to world space
            if (space == Space.World)
            {
                // Space.Self keeps the local result unconverted.
                result = transform.localToWorldMatrix.MultiplyPoint3x4(result);
            }

            return true;
        }

        /// <summary> Gets the closest point on line. </summary>
        /// <param name="point">    The point. </param>
        /// <param name="space">    (Optional) the space. </param>
        /// <returns> The closest point on the line segment. </returns>
        public Vector3 GetClosestPointOnLine(Vector3 point, Space space = Space.World)
        {
            Vector3 result = Vector2.zero;

            // Move our point to be relative to our transform
            Vector3 localPoint = transform.worldToLocalMatrix.MultiplyPoint3x4(point);

            // Project and clamp to the line segment
            float d = Vector3.Dot(EndPoint - StartPoint, localPoint - StartPoint);
            // A point before the start clamps to StartPoint and one past the end clamps to
            // EndPoint. For example, with A = (0,0,0), B = (2,0,0) and point (-1,5,0), d = -2, so
            // the result is StartPoint.
            if (d < 0)
            {
                result = StartPoint;
            }
            else if (d > (EndPoint - StartPoint).sqrMagnitude)
            {
                result = EndPoint;
            }
            else
            // line = line.start + d(line.end - line.start)
            {
                // Keeps only the part of the offset along the segment: (1,5,0) against A =
                // (0,0,0), B = (2,0,0) gives (1,0,0). A zero-length segment gives d = 0, which
                // reaches this branch, and Unity projects onto a zero vector as zero, so the
                // result is StartPoint.
                result = Vector3.Project(localPoint - StartPoint, EndPoint - StartPoint) + StartPoint;
            }

            // Any space other than Self is treated as World.
            return space == Space.Self ? result : transform.localToWorldMatrix.MultiplyPoint3x4(result);
        }

        /// <summary> Gets the closest point on line. </summary>
        /// <param name="point">    The point. </param>
        /// <param name="result">   The result. </param>
        /// <param name="space">    (Optional) the space. </param>
        /// <returns> True if the value is clamped, and false otherwise. </returns>
        public bool GetClosestPointOnLine(Vector3 point, out Vector3 result, Space space = Space.World)
        {
            // MoveAlongLine reads true as having stepped past an end of this segment.
            bool clamped = false;

            // Move our point to be relative to our transform
            Vector3 localPoint = transform.worldToLocalMatrix.MultiplyPoint3x4(point);

            // Project and clamp to the line segment
            float d = Vector3.Dot(EndPoint - StartPoint, localPoint - StartPoint);
            if (d < 0)
            {
                result = StartPoint;
                clamped = true;
            }
            else if (d > (EndPoint - StartPoint).sqrMagnitude)
            {
                result = EndPoint;
                clamped = true;
            }
            else
            // line = line.start + d(line.end - line.start)
            {
                result = Vector3.Project(localPoint - StartPoint, EndPoint - StartPoint) + StartPoint;
            }

            // The clamped flag is computed in local space, so it does not depend on the requested
            // output space.
            result = space == Space.Self ? result : transform.localToWorldMatrix.MultiplyPoint3x4(result);
            return clamped;
        }

        /// <summary> Query if the closest point on line is at the perpendicular to the line segment. </summary>
        /// <param name="point">    The point. </param>
        /// <param name="space">    (Optional) the space. </param>
        /// <returns> True if the given point is closest to the line segment on a perpendicular connecting segment. </returns>
        public bool IsClosestPointVectorPerpendicularToLineSegment(Vector3 point, Space space = Space.World)
        {
            // The same range test as the projection queries, without computing a point. Both ends
            // are inclusive, so a point that projects exactly onto an end counts as perpendicular.
            bool perpendicular = true;

            // Move our point to be relative to our transform
            Vector3 localPoint = transform.worldToLocalMatrix.MultiplyPoint3x4(point);

            // Project and clamp to the line segment
            float d = Vector3.Dot(EndPoint - StartPoint, localPoint - StartPoint);
            if (d < 0)
            {
                perpendicular = false;
            }
            else if (d > (EndPoint - StartPoint).sqrMagnitude)
            {
                perpendicular = false;
            }

            return perpendicular;
        }
    }
}
