/*
 * Builds the boss arena by hand inside Level.Build, wiring the fields of Boss_Level_HackedChecker,
 * the boss and its laser to child objects and looping sounds, and then drives one full fight. The
 * player stands in the monolith ring until all six report unlocked. The test then follows the
 * checker's sequence: boss and laser disabled, boss deactivated, music faded to silence, gate
 * collider off, end path shown and lock switched to the open material. Last, the player is moved
 * out along the end path and the registered snow scene must become active.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

// Job 24: the boss fight is won by hacking every monolith.
public class BossTests : World
{
	// The arena as it is once Boss_Starter_Trigger has started the fight: the boss (its laser facing away from
	// the player) at (0, 0.45, 20), six live monoliths in a ring of radius 3 round (0, 0, 6), the locked circle
	// wall with its lock, and the end path still hidden.
	[Fact]
	public void HackingEveryMonolithDefeatsTheBossAndOpensTheWayOut()
	{
		// It is registered up front with index 40 so that the load at the end of the fight has a
		// scene to open.
		EngineHost.RegisterScene("snowTest", 40);
		Boss_Level_HackedChecker checker = null;
		// These are filled inside the build lambda and read afterwards, so they are captured
		// locals rather than return values.
		HackableMonolith[] monoliths = new HackableMonolith[6];
		WheelyBoss_script boss = null;
		Boss_Laser bossLaser = null;
		GameObject circleWall = null;
		Level l = Level.Build(lv => {
			lv.cam.gameObject.AddComponent<UnityStandardAssets.CinematicEffects.Bloom>().enabled = false;
			GameObject arena = new GameObject("BossArena");

			GameObject bossObj = Child("WheelyBoss", arena.transform, typeof(NavMeshAgent));
			bossObj.transform.position = new Vector3(0, 0.45f, 20);
			GameObject laserObj = Child("BossLaser", bossObj.transform, typeof(LineRenderer));
			Child("Aim", laserObj.transform).transform.localPosition = new Vector3(0, 0, 1);
			bossLaser = laserObj.AddComponent<Boss_Laser>();
			bossLaser.readyCircleLR = Child("ReadyCircle", laserObj.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
			boss = bossObj.AddComponent<WheelyBoss_script>();
			boss.particleSys = Child("Particles", bossObj.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			boss.landingParticleSys = Child("Landing", bossObj.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			// These are empty arrays rather than null, for the renderer groups this fight does not
			// use.
			boss.punching_LR_group = new LineRenderer[0];
			boss.landingTarget_lrs = new LineRenderer[0];
			boss.bossDrive = Sound("BossDrive", bossObj.transform, 10);
			boss.bossFlyAndLand = Sound("BossFly", bossObj.transform, 10);
			boss.bossHands = Sound("BossHands", bossObj.transform, 10);
			boss.bossLazerScan = Sound("BossScan", bossObj.transform, 10);
			boss.bossRedLazerBuild = Sound("BossBuild", bossObj.transform, 10);
			boss.bossRedLazerExit = Sound("BossExit", bossObj.transform, 10);

			for (int i = 0; i < 6; i++)
			{
				GameObject m = Child("Monolith" + i, arena.transform);
				// The angles go in steps of 60 degrees round (0, 0, 6): i = 0 gives (0, 0, 9), i =
				// 1 about (2.6, 0, 7.5) and i = 3 gives (0, 0, 3).
				m.transform.position = new Vector3(3 * Mathf.Sin(i * Mathf.PI / 3), 0, 6 + 3 * Mathf.Cos(i * Mathf.PI / 3));
				monoliths[i] = m.AddComponent<HackableMonolith>();
			}

			circleWall = Child("CircleWall", arena.transform);
			circleWall.transform.localEulerAngles = new Vector3(0, 180, 0);
			Child("Ring", circleWall.transform);
			// The gate is the wall's second child, which the test later reads with GetChild(1) to
			// see its collider turn off.
			Child("Gate", circleWall.transform, typeof(MeshCollider));
			GameObject lockObj = Child("WallLock", arena.transform);
			// Lock1 carries the renderer whose material and the collider whose state the end of
			// the fight checks.
			GameObject lock1 = Child("Lock1", lockObj.transform, typeof(MeshRenderer), typeof(BoxCollider), typeof(Boss_Level_Wall));
			GameObject lock2 = Child("Lock2", lockObj.transform, typeof(MeshRenderer));

			checker = Child("HackedChecker", arena.transform, typeof(LineRenderer)).AddComponent<Boss_Level_HackedChecker>();
			checker.groundPattern = new LineRenderer[0];
			checker.monolith_scripts = monoliths;
			checker.thisLR = checker.GetComponent<LineRenderer>();
			checker.boss_script = boss;
			checker.boss_agent = bossObj.GetComponent<NavMeshAgent>();
			checker.whiteSphere = Child("WhiteSphere", bossObj.transform);
			checker.bossLandingTarget = Child("LandingTarget", arena.transform);
			checker.renderCam_glitchScript = Child("RenderCam", arena.transform, typeof(GlitchEffect)).GetComponent<GlitchEffect>();
			checker.circle_wall = circleWall;
			checker.circle_wall_lock = lockObj;
			checker.endPath = Child("EndPath", arena.transform);
			checker.endDoor = Child("EndDoor", arena.transform);
			checker.circleWallLock1 = lock1.GetComponent<MeshRenderer>();
			checker.circleWallLock2 = lock2.GetComponent<MeshRenderer>();
			checker.circleWall_openMat = new Material();
			checker.lockSpin_sound = Sound("LockSpin", arena.transform, 10);
			checker.explosion_sound = Sound("Explosion", arena.transform, 10);
			checker.hackLoop = Sound("HackLoop", arena.transform, 10);
			checker.ambience_penta = Sound("Penta", arena.transform, 10);
			checker.ambience_door = Sound("Door", arena.transform, 10);
			checker.bossBGM = Sound("BossBGM", arena.transform, 10);
			// The volume is set above zero so that the later check for exactly 0 shows the checker
			// faded it.
			checker.bossBGM.volume = 0.7f;
		});
		l.player.SetBossLevel();
		checker.bossBGM.Play();
		EngineHost.Step();
		// The end path must stay hidden until the monoliths are hacked.
		Assert.False(checker.endPath.activeSelf);

		// The player walks into the ring, where every monolith is within reach, and holds the hack.
		l.player.transform.position = new Vector3(0, 1, 6);
		l.player.ResetPosition();
		EngineHost.Step(10);
		// Ten steps in the ring are enough for the hack loop sound to start.
		Assert.True(checker.hackLoop.isPlaying);
		// The test allows up to 600 steps for all six monoliths to report unlocked.
		StepUntil(() => Array.TrueForAll(monoliths, m => m.Return_unlockedStatus()), 600);
		EngineHost.Step();
		Assert.False(boss.enabled);
		Assert.False(bossLaser.enabled);
		Assert.True(l.player.alive);

		StepUntil(() => !boss.gameObject.activeSelf, 1200);
		Assert.Equal(0f, checker.bossBGM.volume);
		Assert.False(checker.bossBGM.isPlaying);
		StepUntil(() => !circleWall.transform.GetChild(1).GetComponent<MeshCollider>().enabled, 1000);
		Assert.True(checker.endPath.activeSelf);
		Assert.Same(checker.circleWall_openMat, checker.circleWallLock1.sharedMaterial);
		Assert.False(checker.circleWallLock1.GetComponent<BoxCollider>().enabled);

		// Out along the end path, past the wall: the white fade, then the snow level.
		l.player.transform.position = new Vector3(1716, 1, -101);
		l.player.ResetPosition();
		StepUntil(() => SceneManager.GetActiveScene().name == "snowTest", 300);
		Assert.Empty(EngineHost.Exceptions);
	}
}
