/*
 * Implements a traceable path. Initialize samples the Line component into PathResolution evenly
 * spaced points, gives each a trigger collider and an optional sprite, and rewrites the line as
 * that polyline drawn by per-segment LineRenderers. A point counts when something enters its
 * trigger while the mouse is down and the station cursor holds RequireCursor. Tracing starts at
 * either end and must then reach each next point in that direction. Reaching the far end raises
 * PathCompleteEvent and resets progress.
 */
using UnityEngine;
using System.Collections.Generic;
using SoldeNix;

[RequireComponent(typeof(Line))]
public class TraceablePath : MonoBehaviour
{
    public delegate void OnPathBroken();
    public delegate void OnPathComplete();

    public event OnPathComplete PathCompleteEvent;

    public bool InitializeOnStart = true;
    /// <summary>
    /// Number of sampled points, both ends included. Initialize raises values under 2 to 2.
    /// </summary>
    public int PathResolution = 2;
    /// <summary>
    /// Point trigger diameter when there is no UntouchedPoint sprite or OverrideColliderSize is
    /// set; it also sets the line width when there is no sprite.
    /// </summary>
    public float AccuracySize = 1f;
    public bool OverrideColliderSize;
    public Sprite UntouchedPoint;
    public Sprite TouchedPoint;
    public Color TouchedColour = Color.white;
    public Color UntouchedColour = Color.white / 2f;
    public Material LineMaterial;


    public StationCursor.StationButtonType RequireCursor;

    private enum TraceDirection
    {
        Forward,
        Backward
    }

    private Line m_line;
    private List<Vector3> m_points = new List<Vector3>();
    /// <summary>
    /// -1 means no trace is in progress; otherwise it is the index of the furthest point reached so
    /// far.
    /// </summary>
    private int m_lastTouchedIndex = -1;
    private List<SpriteRenderer> m_pointRenderers;
    private LineRenderer m_lineRenderer;
    private TraceDirection m_traceDirection;
    private bool m_isInitialized;


    /// <summary>
    /// Initialize may already have been called directly, so Start skips it when the flag is set.
    /// </summary>
    public void Start()
    {
        if (InitializeOnStart && !m_isInitialized)
        {
            Initialize();
        }
    }


    public void Initialize()
    {
        m_line = GetComponent<Line>();
        LineRenderer lineRenderer = GetComponent<LineRenderer>();
        if (lineRenderer)
        {
            // A LineRenderer on this object is removed; segments are drawn by child renderers
            // instead.
            Destroy(lineRenderer);
        }

        // A line with no segments returns early and leaves the path uninitialised, with no points.
        if (m_line.Segments.Count < 1)
        {
            return;
        }

        if (PathResolution < 2)
        {
            PathResolution = 2;
        }

        float length = m_line.GetLength();
        // For example, a length of 6 with PathResolution 4 gives an increment of 2 and points at
        // distances 0, 2, 4 and 6.
        float increment = length / (PathResolution - 1);

        // The renderer list exists only with an UntouchedPoint sprite, matching when
        // CreatePointAtPosition adds a renderer.
        if (null != UntouchedPoint)
        {
            m_pointRenderers = new List<SpriteRenderer>();
        }

        Vector3 position = m_line.GetPositionAtDistance(0, Space.World);
        m_points.Add(position);
        // Index i of m_points, of the point objects and of m_pointRenderers all refer to the same
        // point, which UpdatePoints relies on.
        CreatePointAtPosition(0, position);

        for (int i = 1; i < PathResolution; ++i)
        {
            position = m_line.GetPositionAtDistance(i * increment, Space.World);
            CreatePointAtPosition(i, position);
            m_points.Add(position);
        }

        m_line.SetSegments(m_points.ToArray());
        UpdateLineRenderer();
        m_isInitialized = true;
    }

    private void CreatePointAtPosition(int index, Vector3 position)
    {
        GameObject point = new GameObject();
        point.transform.SetParent(transform);
        point.transform.position = position;

        CircleCollider2D collider = point.AddComponent<CircleCollider2D>();
        // With a sprite, the radius is half its height in world units: 64 px at 100 pixels per
        // unit gives 0.32. Otherwise it is half of AccuracySize.
        collider.radius = (null != UntouchedPoint && !OverrideColliderSize) ? UntouchedPoint.rect.height / (UntouchedPoint.pixelsPerUnit * 2f) : AccuracySize / 2f;
        collider.isTrigger = true;

        if (null != UntouchedPoint)
        {
            SpriteRenderer renderer = point.AddComponent<SpriteRenderer>();
            renderer.sprite = UntouchedPoint;
            m_pointRenderers.Add(renderer);
        }

        // The lambda captures index, so each point's trigger reports its own place along the path.
        SubscribableTrigger2D trigger = point.AddComponent<SubscribableTrigger2D>();
        // Points only count while the cursor is held down
        trigger.TriggerEnterEvent += (Collider2D pointCollider, Collider2D otherCollider) =>
        {
            if (ManagerLocator.Overlay.Cursor.IsMouseDown)
            {
                OnTouchPointTriggered(index);
            }
        };
    }

    private void UpdateLineRenderer()
    {
        // Full sprite height in world units, or half of AccuracySize; each segment is drawn one
        // third of that wide.
        float width = (null != UntouchedPoint) ? UntouchedPoint.rect.height / UntouchedPoint.pixelsPerUnit : AccuracySize / 2f;

        // One child renderer per consecutive pair of points, so N points give N-1 segments.
        for (int i = 0; i < m_points.Count - 1; ++i)
        {
            GameObject child = new GameObject("Line Renderer " + i);
            child.transform.SetParent(transform, false);

            LineRenderer renderer = child.AddComponent<LineRenderer>();
            renderer.material = LineMaterial;
            renderer.startWidth = width / 3f;
            renderer.endWidth = width / 3f;
            renderer.positionCount = 2;
            renderer.SetPosition(0, m_points[i]);
            renderer.SetPosition(1, m_points[i + 1]);
        }
    }

    private void OnTouchPointTriggered(int index)
    {
        // Touches made with the wrong tool are ignored and do not reset progress.
        if (RequireCursor != Singleton<StationController>.Instance.StationCursor.CurrentCursorType)
        {
            // Dont allow any clicking
            return;
        }

        // A trace can only begin at an end point, and the end touched first fixes the direction.
        // Middle points are ignored until then.
        if (m_lastTouchedIndex == -1)
        {
            if (index == 0)
            {
                m_lastTouchedIndex = index;
                m_traceDirection = TraceDirection.Forward;
                UpdatePoints();
            }
            else if (PathResolution - 1 == index)
            {
                m_lastTouchedIndex = index;
                m_traceDirection = TraceDirection.Backward;
                UpdatePoints();
            }
        }
        else
        {
            switch (m_traceDirection)
            {
                case TraceDirection.Forward:
                    // Only the next point in order advances the trace. Repeats, skips and
                    // backtracks are ignored without breaking it: going forward from 2, touching 4
                    // does nothing and 3 is still needed.
                    if (index == m_lastTouchedIndex + 1)
                    {
                        m_lastTouchedIndex = index;
                        UpdatePoints();

                        if (m_lastTouchedIndex == PathResolution - 1)
                        {
                            PathComplete();
                        }
                    }
                    break;
                case TraceDirection.Backward:
                    if (index == m_lastTouchedIndex - 1)
                    {
                        m_lastTouchedIndex = index;
                        UpdatePoints();

                        if (m_lastTouchedIndex == 0)
                        {
                            PathComplete();
                        }
                    }
                    break;
            }
        }
    }


    public void Update()
    {
    }

    private void OnMouseRaised()
    {
    }

    /// <summary>
    /// Recolours every point from the direction and m_lastTouchedIndex, and only when both sprites
    /// are set. With 5 points going backward and last index 3, points 4 and 3 are touched and
    /// points 2, 1 and 0 are not.
    /// </summary>
    private void UpdatePoints()
    {
        if (null != UntouchedPoint && null != TouchedPoint)
        {
            switch (m_traceDirection)
            {
                case TraceDirection.Forward:
                    for (int i = 0; i <= m_lastTouchedIndex; ++i)
                    {
                        m_pointRenderers[i].sprite = TouchedPoint;
                        m_pointRenderers[i].color = TouchedColour;
                    }

                    for (int i = m_lastTouchedIndex + 1; i < PathResolution; ++i)
                    {
                        m_pointRenderers[i].sprite = UntouchedPoint;
                        m_pointRenderers[i].color = UntouchedColour;
                    }
                    break;
                case TraceDirection.Backward:
                    for (int i = PathResolution - 1; i >= m_lastTouchedIndex; --i)
                    {
                        m_pointRenderers[i].sprite = TouchedPoint;
                        m_pointRenderers[i].color = TouchedColour;
                    }

                    for (int i = m_lastTouchedIndex - 1; -1 < i; --i)
                    {
                        m_pointRenderers[i].sprite = UntouchedPoint;
                        m_pointRenderers[i].color = UntouchedColour;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Only the index is reset. Touched sprites stay as they are until the next trace starts, from
    /// either end.
    /// </summary>
    private void PathComplete()
    {
        if (null != PathCompleteEvent)
        {
            PathCompleteEvent();
        }

        m_lastTouchedIndex = -1;
    }
}
