/*
 * Builds a level with a wires parent, one wire and one collider segment under the player, then
 * follows the power level. Above 0.95 the segment's collider turns on, the wire takes its lit
 * material and the player's body shows materials[2] while staying alive. At or below 0.95 all
 * three go back.
 */
using UnityEngine;
using Xunit;

// Job 23: the electric wires hazard.
public class WiresTests : World
{
	[Fact]
	public void ALiveWireElectrocutesThePlayerTouchingItAndLetsGoWhenThePowerDrops()
	{
		WIres_parent power = null;
		WireScript wire = null;
		BoxCollider segment = null;
		Material lit = new Material(), normal = new Material();
		// Wires parent (tag Wires_parent, with its hum) > wire > one segment, lying under the player at the origin.
		Level l = Level.Build(x => {
			power = new GameObject("Wires", typeof(AudioSource)).AddComponent<WIres_parent>();
			power.gameObject.tag = "Wires_parent";
			// A 10-second mono hum clip at 44100 Hz.
			power.GetComponent<AudioSource>().clip = AudioClip.Create("hum", 10 * 44100, 1, 44100, false);
			GameObject w = new GameObject("Wire", typeof(LineRenderer), typeof(MeshRenderer));
			w.transform.SetParent(power.transform, false);
			wire = w.AddComponent<WireScript>();
			wire.wireMatStandard = normal;
			wire.wireMatLitPub = lit;
			GameObject s = new GameObject("Segment", typeof(BoxCollider), typeof(WireChildren));
			s.transform.SetParent(w.transform, false);
			s.transform.position = new Vector3(0, 0.5f, 0);
			segment = s.GetComponent<BoxCollider>();
		});
		SkinnedMeshRenderer body = l.player.model.GetComponent<SkinnedMeshRenderer>();

		EngineHost.Step(10);
		Assert.False(segment.enabled);
		Assert.Same(normal, wire.GetComponent<MeshRenderer>().sharedMaterial);

		// 0.95 is the threshold; the extra step lets the wire react to it.
		StepUntil(() => power.powerLevel > 0.95f, 400);
		EngineHost.Step();
		Assert.True(segment.enabled);
		Assert.Same(lit, wire.GetComponent<MeshRenderer>().sharedMaterial);
		StepUntil(() => body.sharedMaterial == l.player.materials[2], 20);
		Assert.True(l.player.alive);

		// Waits for the power to drop back, then allows two frames for the segment, the material
		// and the body to reset.
		StepUntil(() => power.powerLevel <= 0.95f, 400);
		EngineHost.Step(2);
		Assert.False(segment.enabled);
		Assert.Same(normal, wire.GetComponent<MeshRenderer>().sharedMaterial);
		Assert.Same(l.player.materials[0], body.sharedMaterial);
		Assert.Empty(EngineHost.Exceptions);
	}
}
