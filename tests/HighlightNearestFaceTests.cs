using System.Collections.Generic;
using System.Linq;
using ProBuilder2.Common;
using UnityEngine;
using Xunit;

// Job 32: HighlightNearestFace paints blue the plane face nearest the moving player.
public class HighlightNearestFaceTests : World
{
	// The plane-local positions of the blue vertices.
	static List<Vector3> BlueVertices(pb_Object plane)
	{
		return Enumerable.Range(0, plane.vertices.Length).Where(i => plane.colors[i] == Color.blue)
			.Select(i => plane.vertices[i]).ToList();
	}

	// One face is blue, and the player stands over it.
	static Vector3 AssertOneFaceUnder(pb_Object plane, Transform player)
	{
		List<Vector3> blue = BlueVertices(plane);
		Assert.Equal(4, blue.Count);
		Vector3 p = plane.transform.InverseTransformPoint(player.position);
		Assert.InRange(p.x, blue.Min(v => v.x), blue.Max(v => v.x));
		Assert.InRange(p.z, blue.Min(v => v.z), blue.Max(v => v.z));
		return blue[0];
	}

	[Fact]
	public void FaceUnderThePlayerIsHighlighted()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		HighlightNearestFace player = Make<HighlightNearestFace>("Player");

		EngineHost.Step();
		pb_Object plane = Object.FindObjectOfType<pb_Object>();
		Vector3 first = AssertOneFaceUnder(plane, player.transform);

		// Six seconds on the player is elsewhere: the old face is white again.
		EngineHost.Step(300);
		Assert.NotEqual(first, AssertOneFaceUnder(plane, player.transform));
		Assert.Equal(new Vector3(25f, 40f, 0f), cam.transform.position);
		Assert.Empty(EngineHost.Exceptions);
	}
}
