using UnityEngine;
using Xunit;

// Job 13: player movement (a tap, the on-screen stick, the arrow keys), death and respawn.
public class PlayerTests : World
{
	static Vector2 Flat(Vector3 v) { return new Vector2(v.x, v.z); }

	// Once let go, the player comes to rest.
	static void AssertStops(Transform player)
	{
		EngineHost.Step(2);
		Vector3 stop = player.position;
		EngineHost.Step(20);
		Assert.True(Vector3.Distance(stop, player.position) < 0.01f);
	}

	[Fact]
	public void TapWalksThePlayerToTheFloorPointAndKeysSteerIt()
	{
		Level l = Level.Build();
		Transform player = l.player.transform;

		// A tap on the floor at (5, 3) sends the player walking there.
		Vector3 screen = l.cam.WorldToScreenPoint(new Vector3(5, 0.05f, 3));
		EngineHost.SetTouches(new Touch { position = screen, phase = TouchPhase.Began });
		EngineHost.Step();
		EngineHost.SetTouches(new Touch { position = screen, phase = TouchPhase.Ended });
		EngineHost.Step();
		EngineHost.SetTouches();
		EngineHost.Step(10);
		Assert.True(l.player.alive);
		Assert.InRange(player.position.x, 0.1f, 5f);
		StepUntil(() => Vector2.Distance(Flat(player.position), new Vector2(5, 3)) < 0.05f, 200);

		// Holding the up arrow (the Vertical axis) walks the player up the screen; letting go stops it.
		Vector3 start = player.position;
		EngineHost.SetKey(KeyCode.UpArrow, true);
		EngineHost.SetAxis("Vertical", 1);
		EngineHost.Step(50);
		Vector3 before = l.cam.WorldToScreenPoint(start), after = l.cam.WorldToScreenPoint(player.position);
		Assert.True(after.y - before.y > 50, "player moved " + (after - before));
		Assert.InRange(after.x - before.x, -2f, 2f);
		EngineHost.SetKey(KeyCode.UpArrow, false);
		EngineHost.SetAxis("Vertical", 0);
		AssertStops(player);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DraggingTheStickWalksThePlayerTheWayItPoints()
	{
		PlayerPrefs.SetInt("joystick", 1);
		Level l = Level.Build();
		Transform player = l.player.transform;
		// the settings page applies the stick setting again: the stick stays
		l.input.Set_Joystick_OR_Tap();
		EngineHost.Step();
		Assert.NotNull(GameObject.FindGameObjectWithTag("Joystick"));

		// Press the stick (at screen point 200, 200) and drag it 100 to the right.
		Vector3 start = player.position;
		EngineHost.SetMouse(new Vector3(200, 200, 0), 0);
		EngineHost.Step();
		EngineHost.SetMouse(new Vector3(300, 200, 0), 0);
		EngineHost.Step(50);
		Vector3 before = l.cam.WorldToScreenPoint(start), after = l.cam.WorldToScreenPoint(player.position);
		Assert.True(after.x - before.x > 50, "player moved " + (after - before));
		Assert.InRange(after.y - before.y, -2f, 2f);

		// Letting go recentres the stick and the player stops.
		EngineHost.SetMouse(new Vector3(300, 200, 0));
		AssertStops(player);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void KilledPlayerDiesUnderAZoomedCameraThenRespawns()
	{
		Level l = Level.Build();
		Assert.Equal(8f, l.cam.orthographicSize, 2);

		l.player.KiledByTurret();
		EngineHost.Step(50);
		Assert.False(l.player.alive);
		Assert.True(l.cam.orthographicSize < 3.5f, "death zoom " + l.cam.orthographicSize);

		// After the death pause the level restarts: the player is back, the camera zooms out and taps work again.
		StepUntil(() => l.player.alive, 200);
		EngineHost.Step(100);
		Assert.Equal(8f, l.cam.orthographicSize, 1);
		Vector3 screen = l.cam.WorldToScreenPoint(new Vector3(-4, 0.05f, 2));
		EngineHost.SetTouches(new Touch { position = screen, phase = TouchPhase.Began });
		EngineHost.Step();
		EngineHost.SetTouches();
		StepUntil(() => Vector2.Distance(Flat(l.player.transform.position), new Vector2(-4, 2)) < 0.05f, 200);
		Assert.Empty(EngineHost.Exceptions);
	}
}
