using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 22: the laser-mirror puzzle.
public class LaserMirrorTests : World
{
	LaserOrig laser;
	Reflector mirror;
	Laser_out receiver;
	LevelEnd_continuous exit;
	Material exitGreen;
	Level level;

	// The player (at the origin) stands by the mirror's tripod at (1.5, 0, 1.5). The laser at (1.5, 1, -6) fires
	// along +z into the mirror, which stands at 135 degrees and so sends the beam on along +x, away from the
	// receiver at (-6, 1, 1.5). The receiver overrides the zone's exit lock.
	void Build()
	{
		level = Level.Build(l => {
			GameObject tripod = new GameObject("ReflectorTripod");
			tripod.transform.position = new Vector3(1.5f, 0, 1.5f);
			GameObject mirrorObj = Child("Reflector", tripod.transform, typeof(Rigidbody));
			mirrorObj.transform.localPosition = new Vector3(0, 1, 0);
			mirrorObj.transform.localEulerAngles = new Vector3(0, 135, 0);
			mirrorObj.GetComponent<Rigidbody>().isKinematic = true;
			mirrorObj.AddComponent<BoxCollider>().size = new Vector3(2, 1, 0.1f);
			mirror = mirrorObj.AddComponent<Reflector>();
			GameObject buttons = Child("ButtonCanvas", tripod.transform, typeof(Canvas));
			Child("Frame", buttons.transform, typeof(Image));
			Child("Rotate", buttons.transform, typeof(Image));
			Reflector_Tripod t = tripod.AddComponent<Reflector_Tripod>();
			t.hack_circleLR = Child("HackCircle", tripod.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
			t.hackCircleSprite_obj = Child("HackSprite", tripod.transform, typeof(SpriteRenderer));
			t.Reflector_child_script = mirror;
			t.button_canvas = buttons;

			exit = Exit(out exitGreen);
			GameObject receiverObj = new GameObject("LaserOut", typeof(Rigidbody), typeof(BoxCollider));
			receiverObj.transform.position = new Vector3(-6, 1, 1.5f);
			receiverObj.GetComponent<Rigidbody>().isKinematic = true;
			receiver = receiverObj.AddComponent<Laser_out>();
			receiver.lr_array = new LineRenderer[] {
				Child("Ring0", receiverObj.transform, typeof(LineRenderer)).GetComponent<LineRenderer>(),
				Child("Ring1", receiverObj.transform, typeof(LineRenderer)).GetComponent<LineRenderer>() };
			receiver.lineToLock = Child("LineToLock", receiverObj.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
			receiver.lineToLock.material = new Material();
			receiver.green_glow_mat = new Material();
			receiver.level_end = exit;

			GameObject laserObj = new GameObject("LaserOrig", typeof(LineRenderer));
			laserObj.transform.position = new Vector3(1.5f, 1, -6);
			laser = laserObj.AddComponent<LaserOrig>();
			laser.rayAngle = 0;
			laser.hack_circleLR = Child("HackCircle", laserObj.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
			laser.hackCircleSprite_obj = Child("HackSprite", laserObj.transform, typeof(SpriteRenderer));
			laser.laser_out_script = receiver;

			mirror.laserOrig_script = laser;
			t.laser_orig_script = laser;
		});
	}

	// A zone's exit as LevelEnd_continuous expects it: zone > area > (end group > exit with children 0, 1 and the
	// exit door 2; start group > start door). The exit's lock ring turns to the returned material on unlock. The
	// zone also holds a terminal, far off and locked, that the laser's override opens the exit past.
	static LevelEnd_continuous Exit(out Material unlockMat)
	{
		GameObject zone = new GameObject("Zone");
		EngineHost.RegisterPrefab("LineRenderer_obj", new GameObject("LineRenderer_obj", typeof(LineRenderer)));
		Transform terminal = TerminalTests.Terminal(null).transform;
		terminal.SetParent(zone.transform, false);
		terminal.position = new Vector3(25, 0, 10);
		GameObject area = Child("Area", zone.transform);
		GameObject endGroup = Child("EndGroup", area.transform);
		Child("StartDoor", Child("StartGroup", area.transform).transform, typeof(doorScript)).GetComponent<doorScript>().NoLockNeeded = true;
		GameObject exitObj = Child("Exit", endGroup.transform);
		exitObj.transform.position = new Vector3(25, 0, 0);
		GameObject ring = Child("LockRing", exitObj.transform, typeof(MeshRenderer));
		ring.GetComponent<MeshRenderer>().material = new Material();
		GameObject pipes = Child("Pipes", exitObj.transform);
		Child("ExitDoor", exitObj.transform, typeof(doorScript));
		LevelEnd_continuous end = exitObj.AddComponent<LevelEnd_continuous>();
		end.pipeParent = pipes;
		end.greenMats = new MeshRenderer[] { ring.GetComponent<MeshRenderer>() };
		end.unlockMat = unlockMat = new Material();
		return end;
	}

	[Fact]
	public void TurningTheMirrorRoutesTheLaserToItsReceiverAndOpensTheExit()
	{
		Build();
		EngineHost.Step(60);
		Assert.False(receiver.laserReached);
		Vector3 beamEnd = laser.GetComponent<LineRenderer>().GetPosition(2);
		Assert.True(Vector3.Distance(beamEnd, new Vector3(101.5f, 1, 1.5f)) < 0.2f, "the beam ends 100 past the mirror, not at " + beamEnd);
		Assert.False(exit.unlocked);

		// The player, standing by the tripod, presses the rotate button.
		EngineHost.SetButton("Fire1", true);
		EngineHost.Step();
		EngineHost.SetButton("Fire1", false);
		Assert.True(mirror.return_rotating());
		StepUntil(() => !mirror.return_rotating(), 400);
		Assert.Equal(225f, mirror.transform.localEulerAngles.y, 1);

		// Two seconds on, rewind the world to 200 steps back, mid-turn, and leave the rewind: the turn goes on
		// from there.
		EngineHost.Step(100);
		level.rewindButton.onClick.Invoke();
		EngineHost.Step(2);
		int frames = level.input.GetPastFrames();
		level.recallSlider2.value = (frames - 201f) / (frames - 1f);
		EngineHost.Step(20);
		float recalled = mirror.transform.localEulerAngles.y;
		Assert.InRange(recalled, 140f, 220f);
		level.rewindButton.onClick.Invoke();
		EngineHost.Step();
		Assert.InRange(mirror.transform.localEulerAngles.y, recalled - 2f, recalled + 2f);
		StepUntil(() => !mirror.return_rotating(), 400);
		Assert.Equal(225f, mirror.transform.localEulerAngles.y, 1);

		StepUntil(() => receiver.laserReached, 100);
		EngineHost.Step(3);
		Assert.True(laser.Laser_Puzzle_Complete());
		Assert.Equal(Color.green, laser.GetComponent<LineRenderer>().startColor);
		Assert.Same(receiver.green_glow_mat, receiver.lineToLock.sharedMaterial);
		Assert.True(exit.unlocked);
		Assert.Same(exitGreen, exit.greenMats[0].sharedMaterial);
		Assert.True(level.player.alive);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheReflectedBeamKillsAPlayerStandingInIt()
	{
		Build();
		level.player.transform.position = new Vector3(6, 1, 1.5f);
		level.player.ResetPosition();
		StepUntil(() => !level.player.alive, 20);
		Assert.False(receiver.laserReached);
	}
}
