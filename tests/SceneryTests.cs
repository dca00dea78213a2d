using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 32: scenery and procedural effects (wall mesh following its doors, branching tubes, jittery letter lines).
public class SceneryTests : World
{
	[Fact]
	public void WallMeshFollowsItsDoors()
	{
		// A levelWall2 wall: the mesh object first, then its two doors, each moved from where the mesh was modelled.
		GameObject wall = new GameObject("levelWall2 (1)");
		MeshFilter mf = Make<MeshFilter>("wallMesh", wall.transform);
		GameObject door1 = new GameObject("door1"), door2 = new GameObject("door2");
		door1.transform.SetParent(wall.transform, false);
		door2.transform.SetParent(wall.transform, false);
		door1.transform.localPosition = new Vector3(15f, 0f, 0f);
		door2.transform.localPosition = new Vector3(0f, 0f, -10f);
		// 64 distinct corners, then second copies of corners 8 (door 1), 38 (door 2) and 5 (no door).
		Vector3[] verts = new Vector3[67];
		for (int i = 0; i < 64; i++)
			verts[i] = new Vector3(i, 1f, -i);
		verts[64] = verts[8];
		verts[65] = verts[38];
		verts[66] = verts[5];
		mf.sharedMesh = new Mesh { vertices = verts };
		mf.gameObject.AddComponent<MeshRenderer>();
		mf.gameObject.AddComponent<Procedural_mesh>();
		EngineHost.Step();

		Vector3[] result = mf.mesh.vertices;
		Vector3 door1Shift = new Vector3(2f, 0f, 0f), door2Shift = new Vector3(0f, 0f, 3f);
		Assert.Equal(verts[8] + door1Shift, result[8]);
		Assert.Equal(verts[8] + door1Shift, result[64]);
		Assert.Equal(verts[63] + door1Shift, result[63]);
		Assert.Equal(verts[38] + door2Shift, result[38]);
		Assert.Equal(verts[38] + door2Shift, result[65]);
		Assert.Equal(verts[61] + door2Shift, result[61]);
		Assert.Equal(verts[5], result[5]);
		Assert.Equal(verts[5], result[66]);
		Assert.Equal("Wall", mf.tag);
		Assert.Equal(13, mf.gameObject.layer);
		Assert.NotNull(mf.GetComponent<MeshCollider>());
		Assert.True(wall.isStatic);
		Assert.Empty(EngineHost.Exceptions);
	}

	// A Proc_tube clones itself at its head as it grows; each clone grows its own rings from where it starts.
	[Fact]
	public void ProcTubeBranchesGrowRingsOfTheirOwn()
	{
		Random.InitState(1);
		GameObject tubes = new GameObject("Tubes");
		Child("Tube", tubes.transform, typeof(TubeRenderer), typeof(Proc_tube));
		EngineHost.Step(600);

		Proc_tube[] grown = tubes.GetComponentsInChildren<Proc_tube>();
		Assert.True(grown.Length > 1, "no branch");
		Assert.All(grown, t => Assert.NotEqual(t.GetComponent<TubeRenderer>().vertices[0].point, t.GetComponent<TubeRenderer>().vertices[1].point));
	}

	[Fact]
	public void LetterLinesLinkNeighbourNodesInTheParentsLook()
	{
		// A letter: a first plain node, then line nodes a, b and the last one named "end".
		Letter_Line_Parent letter = Make<Letter_Line_Parent>("letterA");
		letter.col = Color.red;
		letter.startWidth = 0.3f;
		letter.endWidth = 0.2f;
		letter.randomAmount = 0.01f;
		new GameObject("node0").transform.SetParent(letter.transform, false);
		Vector3[] spots = { new Vector3(0f, 0f, 0f), new Vector3(1f, 0f, 0f), new Vector3(1f, 2f, 0f) };
		string[] names = { "a", "b", "c_end" };
		LineRenderer[] lines = new LineRenderer[3];
		for (int i = 0; i < 3; i++)
		{
			lines[i] = Make<LineRenderer>(names[i], letter.transform);
			lines[i].transform.position = spots[i];
		}
		foreach (LineRenderer lr in lines)
			lr.gameObject.AddComponent<Letters_LineScript>();

		// b links back to a and on to c; the end node links only back.
		AssertLine(lines[1], spots[0] - spots[1], spots[2] - spots[1]);
		AssertLine(lines[2], spots[1] - spots[2], Vector3.zero);
		Assert.Equal(Color.red, lines[1].startColor);
		Assert.Equal(0.3f, lines[1].startWidth);
		Assert.Equal(0.2f, lines[1].endWidth);

		// The jitter is redrawn every few frames in the parent's current look.
		letter.col = Color.blue;
		EngineHost.Step(12);
		Assert.Equal(Color.blue, lines[1].endColor);
		AssertLine(lines[1], spots[0] - spots[1], spots[2] - spots[1]);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Points: to the previous node, the node itself, to the next node, the node itself, each jittered by at most 0.01.
	static void AssertLine(LineRenderer lr, Vector3 toPrev, Vector3 toNext)
	{
		Assert.Equal(4, lr.positionCount);
		Vector3[] expected = { toPrev, Vector3.zero, toNext, Vector3.zero };
		for (int i = 0; i < 4; i++)
			Assert.True(Vector3.Distance(expected[i], lr.GetPosition(i)) <= 0.0175f, lr.name + " point " + i + " at " + lr.GetPosition(i));
	}

	// A conveyor light turns slowly while its beam sweeps the floor (the lower half turn) and fast through the upper half.
	[Fact]
	public void ConveyorLightLingersWhileItLightsTheFloor()
	{
		Conveyor_Light cl = Make<Light>("conveyorLight").gameObject.AddComponent<Conveyor_Light>();
		EngineHost.Step(50);
		Assert.False(cl.noLight);
		Assert.InRange(cl.transform.eulerAngles.x, 1f, 10f);
	}

	// The face blinks: the left upper lid closes to its closed height and opens again.
	[Fact]
	public void FaceBlinks()
	{
		FaceMovement face = Make<FaceMovement>("face");
		GameObject[] parts = new GameObject[6];
		for (int i = 0; i < 6; i++)
			parts[i] = Child("part" + i, face.transform);
		face.mouthLow = parts[0];
		face.mouthHigh = parts[1];
		face.eyeLHigh = parts[2];
		face.eyeLLow = parts[3];
		face.eyeRHigh = parts[4];
		face.eyeRLow = parts[5];
		StepUntil(() => face.eyeLHigh.transform.localPosition.y < -1.3f, 30);
		StepUntil(() => face.eyeLHigh.transform.localPosition.y > -0.1f, 30);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Seven body parts and a body-part slider that reaches past them: the materials still take the other sliders' values.
	[Fact]
	public void VertMotionSliderPastTheLastBodyPartKeepsRunning()
	{
		VertMotion_script vm = Make<VertMotion_script>("vertMotion");
		vm.vertmotion_mats = new[] { new Material() };
		vm.attractor_choices = new Transform[7];
		for (int i = 0; i < 7; i++)
			vm.attractor_choices[i] = new GameObject("part" + i).transform;
		vm.blendSlider = MakeUI<Slider>("blend");
		vm.power_slider = MakeUI<Slider>("power");
		vm.clamp_slider = MakeUI<Slider>("clamp");
		vm.exp_slider = MakeUI<Slider>("exp");
		vm.extrude_slider = MakeUI<Slider>("extrude");
		vm.Attractor_bodypartSlider = MakeUI<Slider>("bodyPart");
		vm.Attractor_bodypartSlider.maxValue = 18f;
		vm.Attractor_bodypart_label = MakeUI<Text>("bodyPartLabel");
		EngineHost.Step();
		Assert.Equal("part6", vm.Attractor_bodypart_label.text);

		vm.Attractor_bodypartSlider.value = 18f;
		EngineHost.Step(3);
		Assert.Equal("part6", vm.Attractor_bodypart_label.text);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Growing the dancing robot moves each bone by its own noise, which changes from frame to frame.
	[Fact]
	public void RobotDanceBonesGrowByTheirOwnNoise()
	{
		Random.InitState(1);
		GameObject robot = new GameObject("robot");
		Child("body", robot.transform, typeof(SkinnedMeshRenderer));
		Transform spine = Child("Spine1", robot.transform).transform, left = Child("LeftShoulder", robot.transform).transform;
		Transform right = Child("RightShoulder", robot.transform).transform;
		robotdance rd = robot.AddComponent<robotdance>();
		rd.spine1 = spine;
		rd.leftShoulder = left;
		rd.rightShoulder = right;
		rd.StartGrowEverything();
		EngineHost.Step();
		Vector3 before = spine.localPosition;
		EngineHost.Step();
		Vector3 firstStep = spine.localPosition - before;
		EngineHost.Step(100);
		before = spine.localPosition;
		EngineHost.Step();
		Assert.NotEqual(firstStep, spine.localPosition - before);
		Assert.NotEqual(spine.localPosition, left.localPosition);
		Assert.Empty(EngineHost.Exceptions);
	}

	// A treadmill: the spline object with its segments first, then the waypoints; a segment runs through every waypoint at one a second.
	[Fact]
	public void TreadmillSegmentsRunThroughAllWaypoints()
	{
		GameObject treadmill = new GameObject("treadmill");
		GameObject spline = Child("spline", treadmill.transform);
		Transform segment = Child("segment0", spline.transform, typeof(treadmill_child_script)).transform;
		Child("segment1", spline.transform, typeof(treadmill_child_script));
		Vector3[] waypoints = { new Vector3(2f, 0f, 0f), new Vector3(4f, 0f, 0f), new Vector3(4f, 0f, 4f) };
		foreach (Vector3 w in waypoints)
			Child("point", treadmill.transform).transform.localPosition = w;
		treadmill.AddComponent<treadmill_parent_script>();

		EngineHost.Step();
		Assert.True(Vector3.Distance(waypoints[0], segment.localPosition) < 0.1f, "first at " + segment.localPosition);
		EngineHost.Step(74);
		Assert.True(Vector3.Distance(new Vector3(4f, 0f, 2f), segment.localPosition) < 0.1f, "then at " + segment.localPosition);
		Assert.Empty(EngineHost.Exceptions);
	}
}
