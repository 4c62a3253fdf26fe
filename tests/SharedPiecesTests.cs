/*
 * Builds small scenes through SharedScenes.LoadAdditive, whose callback creates the objects, and
 * checks the geometry of Line and LineSegment, camera ray casts and point tests in PhysicsUtils,
 * the control points of MeshDistortion, the JSON round trip of SerializableSystemType, and timed
 * eased moves. Most tests boot TestGame first and assert that the load returned true before they
 * use the objects the callback captured. Expected values are worked out from the positions each
 * test sets.
 */
using System.Linq;
using SoldeNix;
using UnityEngine;
using Xunit;

/// <summary>J33: the shared pieces the jobs stand on, in a scene as the game has them.</summary>
public class SharedPiecesTests
{
	[Fact]
	public void ALineMeasuresFindsAndStepsAlongItsSegments()
	{
		TestGame.Boot();
		Line line = null;
		Assert.True(SharedScenes.LoadAdditive("Lines", () =>
		{
			// The line sits at (10, 0, 0) and starts with one segment; SetSegments then gives it
			// its shape.
			line = new GameObject("Path").AddComponent<Line>();
			line.transform.position = new Vector3(10f, 0f, 0f);
			line.AddSegment();
		}));
		Vector3[] points = { Vector3.zero, new Vector3(3f, 0f, 0f), new Vector3(3f, 4f, 0f) };
		// Three points make two segments, each a child of the line, and they are in place after
		// one step.
		line.SetSegments(points);
		Host.Step();
		Assert.Equal(2, line.transform.childCount);

		// The length is 3 along x plus 4 along y, which is 7. Vertices come back as the local
		// points, or as the same points moved by (10, 0, 0) in world space.
		Assert.Equal(7f, line.GetLength());
		Assert.Equal(points, line.GetVertices(Space.Self));
		Assert.Equal(points.Select(p => p + line.transform.position), line.GetVertices());
		// A distance of 5 is 3 along the first segment and 2 up the second, which gives (13, 2,
		// 0); a distance past the length clamps to the end, (13, 4, 0).
		TestGame.Near(new Vector3(13f, 2f, 0f), line.GetPositionAtDistance(5f));
		TestGame.Near(new Vector3(13f, 4f, 0f), line.GetPositionAtDistance(100f));
		LineSegment closest;
		// The nearest point to (20, 1, 0) lies straight across on the second, vertical segment at
		// (13, 1, 0), and that segment is handed back.
		TestGame.Near(new Vector3(13f, 1f, 0f), line.GetClosestPointOnLine(new Vector3(20f, 1f, 0f), out closest));
		Assert.Same(line.Segments[1], closest);
		// AtEndOfLine judges the whole line, not the segment given: (13, 0, 0) ends the first
		// segment but is only the middle of the line.
		Assert.Equal(Line.LinePosition.Start, line.AtEndOfLine(new Vector3(10f, 0f, 0f), line.Segments[0]));
		Assert.Equal(Line.LinePosition.Middle, line.AtEndOfLine(new Vector3(13f, 0f, 0f), line.Segments[0]));
		Assert.Equal(Line.LinePosition.End, line.AtEndOfLine(new Vector3(13f, 4f, 0f), line.Segments[1]));

		LineSegment segment = line.Segments[0];
		// Moving 1 from (11, 0, 0) stays on the first segment. Moving 2.5 from (12, 0, 0) stops at
		// the corner (13, 0, 0) and moves the segment ref on to the second segment, without
		// spending the remaining 1.5.
		TestGame.Near(new Vector3(12f, 0f, 0f), line.MoveAlongLine(new Vector3(11f, 0f, 0f), 1f, ref segment));
		TestGame.Near(new Vector3(13f, 0f, 0f), line.MoveAlongLine(new Vector3(12f, 0f, 0f), 2.5f, ref segment));
		Assert.Same(line.Segments[1], segment);
		// Without looping, a move past the end stops at (13, 4, 0).
		TestGame.Near(new Vector3(13f, 4f, 0f), line.MoveAlongLine(new Vector3(13f, 3f, 0f), 2f, ref segment));
		Assert.Same(line.Segments[1], segment);
		// With Loop set, a step of 1 forward from the end wraps to the start on the first segment,
		// and a step of -1 back from the start wraps to the end.
		line.Loop = true;
		TestGame.Near(new Vector3(10f, 0f, 0f), line.MoveAlongLine(new Vector3(13f, 4f, 0f), 1f, ref segment));
		Assert.Same(line.Segments[0], segment);
		TestGame.Near(new Vector3(13f, 4f, 0f), line.MoveAlongLine(new Vector3(10f, 0f, 0f), -1f, ref segment));
		Assert.Same(line.Segments[1], segment);
	}

	[Fact]
	public void ASegmentOnATurnedScaledParentAnswersItsProjectionsInWorldSpace()
	{
		TestGame.Boot();
		LineSegment segment = null;
		Assert.True(SharedScenes.LoadAdditive("Segment", () =>
		{
			// The rail at (1, 2, 0) is turned 90 degrees about z and scaled by 2. Scaling and
			// turning take the local end point (2, 0, 0) to (0, 4, 0), which is (1, 6, 0) in the
			// world, so the segment runs from (1, 2, 0) to (1, 6, 0).
			Transform rail = new GameObject("Rail").transform;
			rail.position = new Vector3(1f, 2f, 0f);
			rail.rotation = Quaternion.Euler(0f, 0f, 90f);
			rail.localScale = new Vector3(2f, 2f, 2f);
			segment = new GameObject("Segment").AddComponent<LineSegment>();
			segment.transform.SetParent(rail, false);
			segment.EndPoint = new Vector3(2f, 0f, 0f);
		}));
		TestGame.Near(new Vector3(1f, 6f, 0f), segment.EndPointWorld);

		Vector3 beside = new Vector3(3f, 4f, 0f), past = new Vector3(0f, 7f, 0f), before = new Vector3(5f, 1f, 0f);
		Vector3 result;
		// (3, 4, 0) lies beside the segment and its perpendicular foot (1, 4, 0) falls within it,
		// so the perpendicular query succeeds.
		Assert.True(segment.GetClosestPointPerpendicularOnLine(beside, out result));
		TestGame.Near(new Vector3(1f, 4f, 0f), result);
		// (0, 7, 0) is past the end, so it has no perpendicular foot on the segment. The plain
		// query clamps it to the end: (1, 6, 0) in world space, or (2, 0, 0) in the segment's own
		// space.
		Assert.False(segment.GetClosestPointPerpendicularOnLine(past, out result));
		TestGame.Near(new Vector3(1f, 6f, 0f), segment.GetClosestPointOnLine(past));
		TestGame.Near(new Vector3(2f, 0f, 0f), segment.GetClosestPointOnLine(past, Space.Self));
		// The bool overload returns true for (5, 1, 0), whose nearest point is clamped to the
		// start (1, 2, 0), and false for the point beside, whose foot lies inside the segment.
		Assert.True(segment.GetClosestPointOnLine(before, out result));
		TestGame.Near(new Vector3(1f, 2f, 0f), result);
		Assert.False(segment.GetClosestPointOnLine(beside, out result));
		Assert.True(segment.IsClosestPointVectorPerpendicularToLineSegment(beside));
		Assert.False(segment.IsClosestPointVectorPerpendicularToLineSegment(before));
	}

	[Fact]
	public void AnOrthographicCameraCastHitsTheColliderUnderTheScreenPointOnTheMask()
	{
		TestGame.Boot();
		Camera camera = null;
		Transform table = null;
		Assert.True(SharedScenes.LoadAdditive("Cast", () =>
		{
			// The camera is 10 above the origin and looks down the y axis. The table box is on the
			// default layer and the wall box on layer 9.
			camera = new GameObject("Camera").AddComponent<Camera>();
			camera.transform.position = new Vector3(0f, 10f, 0f);
			camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			table = new GameObject("Table").AddComponent<BoxCollider>().transform;
			table.position = new Vector3(2f, 0f, 1f);
			GameObject wall = new GameObject("Wall");
			wall.AddComponent<BoxCollider>();
			wall.transform.position = new Vector3(-3f, 0f, -2f);
			wall.layer = 9;
		}));
		RaycastHit hit;
		// The hit lands on the top face of the unit box at (2, 0, 1), so its y is 0.5.
		Assert.True(PhysicsUtils.CastFromOrthographicCamera(camera, new Vector3(1176f, 648f, 0f), out hit));
		Assert.Same(table, hit.transform);
		TestGame.Near(new Vector3(2f, 0.5f, 1f), hit.point);
		// With mask 1 << 9 the cast hits only the layer 9 wall; with mask 1, which is layer 0
		// alone, the same screen point hits nothing.
		Assert.True(PhysicsUtils.CastFromOrthographicCamera(camera, new Vector3(636f, 324f, 0f), out hit, 1 << 9));
		Assert.Equal("Wall", hit.transform.name);
		Assert.False(PhysicsUtils.CastFromOrthographicCamera(camera, new Vector3(636f, 324f, 0f), out hit, 1));

		// These take the closest point on the segment from the origin to (2, 0, 0): (3, 1, 0)
		// clamps to the end, and (1, 5, 0) drops straight down to (1, 0, 0).
		TestGame.Near(new Vector3(2f, 0f, 0f), PhysicsUtils.GetClosestPointOnLine(Vector3.zero, new Vector3(2f, 0f, 0f), new Vector3(3f, 1f, 0f)));
		TestGame.Near(new Vector3(1f, 0f, 0f), PhysicsUtils.GetClosestPointOnLine(Vector3.zero, new Vector3(2f, 0f, 0f), new Vector3(1f, 5f, 0f)));
		// (0.6, 0.6) is about 0.85 from the centre and counts as inside; (1, 0) lies exactly on
		// the radius and counts as outside.
		Assert.True(PhysicsUtils.IsPointInCircle(Vector2.zero, 1f, new Vector2(0.6f, 0.6f)));
		Assert.False(PhysicsUtils.IsPointInCircle(Vector2.zero, 1f, new Vector2(1f, 0f)));
	}

	[Fact]
	public void MovingAControlPointMovesTheVerticesByTheirWeights()
	{
		TestGame.Boot();
		Mesh box = null;
		MeshDistortion distortion = null, flat = null;
		Assert.True(SharedScenes.LoadAdditive("Distortion", () =>
		{
			box = new Mesh { vertices = new[] { new Vector3(-1f, 0f, 0f), new Vector3(3f, 2f, 2f), new Vector3(1f, 1f, 1f), new Vector3(3f, 0f, 0f) } };
			GameObject body = new GameObject("Body");
			body.AddComponent<MeshFilter>().sharedMesh = box;
			distortion = body.AddComponent<MeshDistortion>();
			GameObject sheet = new GameObject("Sheet");
			sheet.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(2f, 2f, 0f) } };
			flat = sheet.AddComponent<MeshDistortion>();
		}));
		// UpdateMesh rebuilds the filter's mesh from OriginalMesh, and each vertex moves by its
		// own share of each control point's shift.
		distortion.ControlPoint7.Position += new Vector3(0f, 2f, 0f);
		distortion.ControlPoint4.Position += new Vector3(1f, 0f, 0f);
		distortion.UpdateMesh(distortion.OriginalMesh);

		Vector3[] moved = distortion.GetComponent<MeshFilter>().sharedMesh.vertices;
		// (-1, 0, 0) does not move; (3, 2, 2) takes the full y shift of 2; (3, 0, 0) takes the
		// full x shift of 1; (1, 1, 1), between them, takes 0.125 in x and 0.25 in y.
		TestGame.Near(new Vector3(-1f, 0f, 0f), moved[0]);
		TestGame.Near(new Vector3(3f, 4f, 2f), moved[1]);
		TestGame.Near(new Vector3(1.125f, 1.25f, 1f), moved[2]);
		TestGame.Near(new Vector3(4f, 0f, 0f), moved[3]);
		// The mesh first given to the filter keeps its vertices; the distorted ones live in
		// another mesh.
		Assert.Equal(new Vector3(3f, 2f, 2f), box.vertices[1]);

		// A copy made with Instantiate, once stepped, rebuilds the same vertices from its own
		// OriginalMesh, so the moved control points come with it.
		MeshDistortion copy = Object.Instantiate(distortion);
		Host.Step();
		copy.UpdateMesh(copy.OriginalMesh);
		Assert.Equal(moved, copy.GetComponent<MeshFilter>().sharedMesh.vertices);

		// The sheet mesh is flat in z and still distorts: its (2, 2, 0) vertex takes the full y
		// shift and becomes (2, 3, 0).
		flat.ControlPoint8.Position += new Vector3(0f, 1f, 0f);
		flat.UpdateMesh(flat.OriginalMesh);
		Assert.Equal(new Vector3(2f, 3f, 0f), flat.GetComponent<MeshFilter>().sharedMesh.vertices[1]);
	}

	[Fact]
	public void ASerializedTypeComesBackAsTheSameType()
	{
		SerializableSystemType stored = new SerializableSystemType(typeof(RoomCamera));
		// A round trip through JsonUtility gives back the same System.Type. == compares the types
		// held, and a comparison with null is false.
		SerializableSystemType read = JsonUtility.FromJson<SerializableSystemType>(JsonUtility.ToJson(stored));
		Assert.Equal(typeof(RoomCamera), read.SystemType);
		Assert.True(read == stored);
		Assert.True(read != new SerializableSystemType(typeof(Line)));
		Assert.False(read == null);
	}

	[Fact]
	public void TimedMovesEaseAndEndExactlyOnTheirTargets()
	{
		TestGame.Boot();
		RoomCamera camera = null;
		RectTransformSlider slider = null;
		Assert.True(SharedScenes.LoadAdditive("Moves", () =>
		{
			camera = new GameObject("RoomCamera").AddComponent<RoomCamera>();
			camera.PrepRoomMaterial = new Material(Shader.Find("PrepRoom"));
			slider = Host.UIObject("Emails").AddComponent<RectTransformSlider>();
		}));
		// Both moves last 0.5 s. After 0.1 s each is only part way, and the ranges are wide enough
		// for the easing each one uses.
		camera.SetTargetTransform(new Vector3(4f, 2f, -3f), 0.5f);
		slider.SlideHorizontal(-300f, 0.5f);
		Host.Step(0.1f);
		RectTransform emails = (RectTransform)slider.transform;
		Assert.InRange(emails.anchoredPosition.x, -299f, -200f);
		Assert.InRange(camera.transform.position.x, 0.8f, 1.2f);

		// Running past the duration leaves both moves exactly on their targets, which the exact
		// equality checks.
		Host.Run(0.6f, 0.3f);
		Assert.Equal(new Vector3(4f, 2f, -3f), camera.transform.position);
		Assert.Equal(-300f, emails.anchoredPosition.x);
	}
}
