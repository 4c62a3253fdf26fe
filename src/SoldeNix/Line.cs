/*
 * Holds a polyline as an ordered list of LineSegment components on hidden child objects. It
 * answers queries over that list: total length, vertex list, point at a distance, closest point,
 * and stepping a position along the segments, with wrap-around when Loop is set. Segment points
 * are local to each segment's transform, and the World variants convert through that transform.
 * SetSegments and AddSegment build consecutive segments that share an end and a start point, and
 * several methods read only one end of each segment, relying on that. Methods that index the first
 * or last segment need at least one segment.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SoldeNix
{
    /// <summary> Line behaviour. Stores all line segments. </summary>
    public class Line : MonoBehaviour
    {
        /// <summary> A linear line segment component. </summary>
        [HideInInspector]
        public List<LineSegment> Segments = new List<LineSegment>();
        /// <summary>
        /// When set, MoveAlongLine wraps from the end of the last segment to the first segment and
        /// back instead of stopping.
        /// </summary>
        public bool Loop;

        /// <summary> Gets the length. </summary>
        /// <returns> The length of the line, sums all of the segments. </returns>
        public float GetLength()
        {
            // Sums local lengths, so transform scale plays no part. For example, segments of 3 and
            // 4 give 7.
            float length = 0.0f;
            for (int i = 0; i < Segments.Count; i++)
            {
                length += Segments[i].Length;
            }
            return length;
        }

        /// <summary>   Gets the vertices.  </summary>
        /// <param name="space">    (Optional) the space.</param>
        /// <returns>   The vertices.   </returns>
        public Vector3[] GetVertices(Space space = Space.World)
        {
            // Count + 1 entries: the first segment's start, then each segment's end. With no
            // segments the array holds a single Vector3.zero.
            Vector3[] vertices = new Vector3[Segments.Count + 1];

            if (Segments.Count > 0)
            {
                vertices[0] = space == Space.World ? Segments[0].StartPointWorld
                                                   : Segments[0].StartPoint;

                // Grab the first segment's end
                vertices[1] = space == Space.World ? Segments[0].EndPointWorld
                                                   : Segments[0].EndPoint;

                // Then grab the rest
                for (int i = 1; i < Segments.Count; i++)
                {
                    // Only end points are read past the first segment, because each start equals
                    // the previous end.
                    vertices[i + 1] = space == Space.World ? Segments[i].EndPointWorld
                                                           : Segments[i].EndPoint;
                }
            }

            return vertices;
        }

        /// <summary> Gets the position at distance. </summary>
        /// <remarks> Note distance should be in the local space. </remarks>
        /// <returns> A position at the specified distance in the specified space. </returns>
        public Vector3 GetPositionAtDistance(float length, Space space = Space.World)
        {
            if (Segments.Count == 0)
            {
                return Vector3.zero;
            }

            // We can't get a position beyond the max edge of the line.
            length = Mathf.Clamp(length, 0, GetLength());
            int i = 0;
            // Whole segment lengths are subtracted until the remainder fits the current segment,
            // and the last segment takes whatever is left. For example, with segments of 3 and 4
            // and a length of 5, the walk passes the first segment (5 > 3) and leaves 2 on the
            // second.
            while (i < Segments.Count - 1 && length > 0.0f)
            {
                float segmentLength = Segments[i].Length;
                if (length > segmentLength)
                {
                    length -= segmentLength;
                    ++i;
                }
                else
                {
                    break;
                }
            }

            LineSegment segment = Segments[i];
            // The step runs along the segment's local direction from its local start. World adds
            // only the segment transform's position, with no rotation or scale.
            return (segment.EndPoint - segment.StartPoint).normalized * length
                   + segment.StartPoint
                   + (space == Space.World ? segment.transform.position : Vector3.zero);
        }

        public Vector3 GetMidpoint(Space space = Space.World)
        {
            // Half of the summed length, walked from the start like any other distance.
            return GetPositionAtDistance(GetLength() / 2.0f, space);
        }


        /// <summary> Gets closest point on line. </summary>
        /// <param name="point">    The point. </param>
        /// <param name="space">    (Optional) the space. </param>
        /// <returns> The closest point on line. </returns>
        public Vector3 GetClosestPointOnLine(Vector3 point, Space space = Space.World)
        {
            // The huge start value makes the first segment's candidate win. With no segments,
            // (MaxValue, MaxValue, 0) is returned.
            Vector3 minPoint = new Vector3(float.MaxValue, float.MaxValue);
            for (int i = 0; i < Segments.Count; i++)
            {
                Vector3 tempPoint = Segments[i].GetClosestPointOnLine(point, space);
                // Squared distances keep the same order as distances. On a tie the earlier segment
                // is kept, because the test is strict.
                if ((tempPoint - point).sqrMagnitude < (minPoint - point).sqrMagnitude)
                {
                    minPoint = tempPoint;
                }
            }

            return minPoint;
        }

        /// <summary> Gets closest point on line. </summary>
        /// <param name="point">    The point. </param>
        /// <param name="segment">  The segment. </param>
        /// <param name="space">    (Optional) the space. </param>
        /// <returns> The closest point on line. </returns>
        public Vector3 GetClosestPointOnLine(Vector3 point, out LineSegment segment, Space space = Space.World)
        {
            // With no segments the loop never runs, and reading Segments[0] below throws.
            Vector3 minPoint = new Vector3(float.MaxValue, float.MaxValue);
            int minIndex = 0;
            for (int i = 0; i < Segments.Count; i++)
            {
                Vector3 tempPoint = Segments[i].GetClosestPointOnLine(point, space);
                if ((tempPoint - point).sqrMagnitude < (minPoint - point).sqrMagnitude)
                {
                    minPoint = tempPoint;
                    minIndex = i;
                }
            }

            segment = Segments[minIndex];
            return minPoint;
        }

        /// <summary> At end of line. </summary>
        /// <param name="point">          The point. </param>
        /// <param name="currentSegment"> The line segment. </param>
        /// <returns> The line position. </returns>
        public LinePosition AtEndOfLine(Vector3 point, LineSegment currentSegment)
        {
            // Unity's Vector3 == allows a tiny tolerance, so the point must sit essentially on the
            // line's outer end, not merely on the end segment.
            if (currentSegment == Segments[0] && point == currentSegment.StartPointWorld)
            {
                return LinePosition.Start;
            }

            if (currentSegment == Segments[Segments.Count - 1] && point == currentSegment.EndPointWorld)
            {
                return LinePosition.End;
            }

            return LinePosition.Middle;
        }

        /// <summary> Move along line. </summary>
        /// <param name="startingPosition"> The starting position. </param>
        /// <param name="distance">         The distance. </param>
        /// <returns> The along line. </returns>
        public Vector3 MoveAlongLine(Vector3 startingPosition, float distance, ref LineSegment currentSegment)
        {
            // This is an offset, not a position: the segment's local direction scaled by distance.
            // A negative distance points back toward StartPoint.
            Vector3 end = (currentSegment.EndPoint - currentSegment.StartPoint).normalized * distance;
            int index = Segments.IndexOf(currentSegment);
            Vector3 intersection;
            // Projects the stepped position onto the current segment in world space. The returned
            // flag is true when the projection had to be clamped to an end, which is taken as
            // having passed that end. Any distance beyond the end is dropped, and the next call
            // continues from the joint.
            bool didIntersect = currentSegment.GetClosestPointOnLine(end + startingPosition, out intersection, Space.World);

            // check if we moved along to a new segment
            if (distance < 0 && didIntersect)
            {
                // Passing the first segment's start wraps to the last segment's end (local end
                // plus transform position) only with Loop. Without Loop, index 0 stays and the
                // position rests at the start.
                if (index == 0 && Loop)
                {
                    currentSegment = Segments[Segments.Count - 1];
                    intersection = Segments[Segments.Count - 1].EndPoint +
                                   Segments[Segments.Count - 1].transform.position;
                }
                else if (index > 0)
                {
                    // Steps back one segment. The clamped point is already the joint shared with
                    // that segment.
                    currentSegment = Segments[index - 1];
                }
            }
            else if (distance > 0 && didIntersect)
            {
                // Passing the last segment's end wraps to the first segment's start only with
                // Loop. Otherwise the position rests at the end.
                if (index == Segments.Count - 1 && Loop)
                {
                    currentSegment = Segments[0];
                    intersection = Segments[0].StartPoint + Segments[0].transform.position;
                }
                else if (index + 1 < Segments.Count)
                {
                    // Steps forward one segment, starting from the shared joint returned as
                    // intersection.
                    currentSegment = Segments[index + 1];
                }
            }

            return intersection;
        }

        /// <summary> Position of a point along the line. </summary>
        public enum LinePosition
        {
            Start,
            Middle,
            End
        }

        #region Segment Management

        /// <summary> Destroy all of the segments and clear the line. </summary>
        public void ClearSegments()
        {
            // Destroy takes effect at the end of the frame, so the list is cleared directly rather
            // than waiting for the objects to go.
            for (int i = 0; i < Segments.Count; i++)
            {
                Destroy(Segments[i].gameObject);
            }
            Segments.Clear();
        }

        /// <summary> Sets the segments based on the given points. </summary>
        /// <param name="points"> The vertices. </param>
        public void SetSegments(Vector3[] points)
        {
            ClearSegments();

            // n points make n - 1 segments, and fewer than two points leave the line empty. The
            // default points AddSegment assigns are overwritten here.
            for (int i = 0; i < points.Length - 1; i++)
            {
                LineSegment segment = AddSegment();
                segment.StartPoint = points[i];
                segment.EndPoint = points[i + 1];
            }
        }

        /// <summary> Adds a segment. </summary>
        public LineSegment AddSegment()
        {
            // A hidden child at the line's origin, so the segment's local points are measured from
            // the line's transform.
            GameObject segmentObject = new GameObject();
            segmentObject.hideFlags = HideFlags.HideInHierarchy;
            segmentObject.transform.parent = transform;
            segmentObject.transform.localPosition = Vector3.zero;
            LineSegment segment = segmentObject.AddComponent<LineSegment>();

            // By default, if this is the first segment, make it go between [-0.5, 0.0, 0.0] -> [0.5, 0.0, 0.0]
            if (Segments.Count == 0)
            {
                segment.StartPoint = Vector3.left / 2.0f;
                segment.EndPoint = Vector3.right / 2.0f;
            }
            else
            {
                // Add a straight segment that is just a continuation of the the last segment.
                segment.StartPoint = Segments[Segments.Count - 1].EndPoint;
                // Reflects the previous start through its end, repeating the last direction and
                // length. For example, a previous segment (0,0,0) → (1,0,0) gives a new segment
                // (1,0,0) → (2,0,0).
                segment.EndPoint = 2.0f * Segments[Segments.Count - 1].EndPoint - Segments[Segments.Count - 1].StartPoint;
            }

            Segments.Add(segment);
            return segment;
        }

        /// <summary> Removes the last segment. </summary>
        public void RemoveSegment()
        {
            if (Segments.Count > 0)
            {
                LineSegment last = Segments[Segments.Count - 1];
                Segments.RemoveAt(Segments.Count - 1);
                // The list entry goes first, then the whole child object is removed at once
                // instead of at frame end.
                DestroyImmediate(last.gameObject);
            }
        }
        #endregion // Segment Management
    }
}
