using UnityEngine;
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
}
