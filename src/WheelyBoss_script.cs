/*
 * Runs a boss that steps through a fixed cycle of attack states on a shared timer. It drives its
 * NavMeshAgent while punching and jumping, and keeps its child arm, hand, wheel and laser
 * behaviours on only while the player is alive. Update advances the timer, runs the current
 * state's behaviour and moves to the next state once the timer passes timerThresh. FixedUpdate
 * spins the boss in the Laser state and records timer, state, transform, laser and audio values
 * into history buffers, which ResetPastFrames must size first. InitiateRecall restores one
 * recorded frame and sets recalling, which stops recording, punching and camera shake until
 * ExitRecall clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI; // if we are using nav mesh agent
using UnityEngine.Animations;

public class WheelyBoss_script : MonoBehaviour {

	/// <summary>
	/// Once timer exceeds this, Update picks the next state and resets timer to 0. Idle advances
	/// timer at six times real time, so Idle ends after about 2.1 s.
	/// </summary>
	private static float timerThresh = 12.6316f;


	private float spinAngle;
	private float spinSpeed;

	public enum BossState {Idle, Babies, Laser, Punching, Jumping};
	public BossState currentState;

	private float timer;

	private GameObject player;
	private NavMeshAgent agent;
	private CubeMover player_script;

	/// <summary>
	/// Position in the fixed state cycle: 0 Idle, 1 Laser, 2 Idle plus laser-off sound, 3 Punching,
	/// 4 Jumping, then back to 0.
	/// </summary>
	private int attackStateNum;

	private SimpleIKSolver[] arm_ik_scripts;
	private Boss_HandMovements[] hand_movements;
	private Boss_smallWheelSpin[] boss_arm_spinScripts;
	private Boss_Laser[] boss_laser_scripts;
	public LineRenderer[] landingTarget_lrs;

	private float deathTimer;
	private bool cameraShaken;
	public Camera_Shake_Method cam_shake_script;

	public ParticleSystem particleSys;
	public ParticleSystem landingParticleSys;


	public Input_script camInput;
	private int pastFrames;
	private bool recalling;

	/// <summary>
	/// History buffers hold one slot per recorded physics step, with index 0 the oldest.
	/// </summary>
	private float[] pastTimers;
	private int[] pastAttackStateNums;
	private BossState[] pastBossStates;
	private Vector3[] pastPositions;
	private Vector3[] pastAngles;

	private float[] laserTimer;
	float[] pastLaserDistance;

	private Vector3 origCamAngle;

	private float punchingLRangle;
	public LineRenderer[] punching_LR_group;

	public AudioSource bossDrive;
	public AudioSource bossFlyAndLand;
	public AudioSource bossHands;
	public AudioSource bossLazerScan;
	public AudioSource bossRedLazerBuild;
	public AudioSource bossRedLazerExit;

	AudioSource[] asources;
	private float[] pastAsource0;
	private float[] pastAsource1;
	private float[] pastAsource2;
	private float[] pastAsource3;
	private float[] pastAsource4;
	private float[] pastAsource5;
	private bool[] pastAsource0_playing;
	private bool[] pastAsource1_playing;
	private bool[] pastAsource2_playing;
	private bool[] pastAsource3_playing;
	private bool[] pastAsource4_playing;
	private bool[] pastAsource5_playing;

	/// <summary>
	/// References the six playing-flag arrays in asources order, so InitiateRecall can index them
	/// by source; ResetPastFrames rebuilds it whenever it reallocates them.
	/// </summary>
	private bool[][] pastPlayingArrayArray;
	
	
	
	private Vector3 initPosition;
	private Vector3 landingPosition;

	private float currentSpinSpeed;

	void Start () {
		initPosition = transform.position;
		currentState = BossState.Idle;
		spinSpeed = 0.3f;



		player = GameObject.FindGameObjectWithTag("Player");
		player_script = player.GetComponent<CubeMover>();

		agent = GetComponent<NavMeshAgent> ();

		arm_ik_scripts = GetComponentsInChildren<SimpleIKSolver>();
		hand_movements = GetComponentsInChildren<Boss_HandMovements>();
		boss_arm_spinScripts = GetComponentsInChildren<Boss_smallWheelSpin>();
		boss_laser_scripts = GetComponentsInChildren<Boss_Laser>();

		particleSys.gameObject.SetActive(true);
		particleSys.Stop();

		landingParticleSys.gameObject.SetActive(true);
		landingParticleSys.Stop();


		ResetPastFrames();

		cam_shake_script = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera_Shake_Method>();

		asources = new AudioSource[6] {bossDrive, bossFlyAndLand, bossHands, bossLazerScan, bossRedLazerBuild, bossRedLazerExit};


	}

	// called by the boss behavior to reset past frames
	public void ResetPastFrames() {
		// pastFrames must be at least 1, because FixedUpdate writes index pastFrames-1.
		camInput = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Input_script>();
		pastFrames = camInput.GetPastFrames ();
		origCamAngle = camInput.gameObject.transform.eulerAngles;
		camInput.boss_script = GetComponent<WheelyBoss_script>();



		pastTimers = new float[pastFrames];
		pastAttackStateNums = new int [pastFrames];
		pastBossStates = new BossState[pastFrames];
		pastPositions = new Vector3[pastFrames];
		pastAngles = new Vector3[pastFrames];
		laserTimer = new float[pastFrames];
		pastLaserDistance = new float[pastFrames];


		pastAsource0 = new float[pastFrames];
		pastAsource1 = new float[pastFrames];
		pastAsource2 = new float[pastFrames];
		pastAsource3 = new float[pastFrames];
		pastAsource4 = new float[pastFrames];
		pastAsource5 = new float[pastFrames];

		pastAsource0_playing = new bool[pastFrames];
		pastAsource1_playing = new bool[pastFrames];
		pastAsource2_playing = new bool[pastFrames];
		pastAsource3_playing = new bool[pastFrames];
		pastAsource4_playing = new bool[pastFrames];
		pastAsource5_playing = new bool[pastFrames];

		pastPlayingArrayArray = new bool[6][] {pastAsource0_playing, pastAsource1_playing, pastAsource2_playing, pastAsource3_playing, pastAsource4_playing, pastAsource5_playing};



		for (int i = 0; i < pastFrames; i++) {
			pastTimers[i] = 0;
			pastAttackStateNums[i] = 0;
			pastBossStates[i] = BossState.Idle;
			// Seeding with the current position means rewinding past the recorded span leaves the
			// boss where it stood at reset.
			pastPositions[i] = transform.position;
			pastAngles[i] = Vector3.zero;
			laserTimer[i] = 0;
			pastLaserDistance[i] = 0;

			pastAsource0[i] = 0;
			pastAsource1[i] = 0;
			pastAsource2[i] = 0;
			pastAsource3[i] = 0;
			pastAsource4[i] = 0;
			pastAsource5[i] = 0;

			pastAsource0_playing[i] = false;
			pastAsource1_playing[i] = false;
			pastAsource2_playing[i] = false;
			pastAsource3_playing[i] = false;
			pastAsource4_playing[i] = false;
			pastAsource5_playing[i] = false;

		}
	}
		
	public void Set_Laser_Active_Status(bool truefalse_arg) {
		for (int i = 0; i < boss_laser_scripts.Length; i++) {
			boss_laser_scripts[i].enabled = truefalse_arg;
		}
	}

	void Update () {

		// Set pitch
		if (Time.timeScale == 0) {foreach (AudioSource a in asources) {a.Pause();}} else {foreach (AudioSource a in asources) {a.UnPause();}}
		// Pitch follows Time.timeScale, so audio slows with slow motion; at timeScale 0 the
		// sources were paused just above.
		foreach (AudioSource a in asources) {a.pitch = Time.timeScale;}

		// Timer
		if (currentState == BossState.Idle) {timer += Time.deltaTime*5;}
		// After 10 s the jump timer only advances, at double rate, once the boss is within 2 units
		// of initPosition, so Jumping cannot end away from home. Every other state adds deltaTime
		// here, on top of Idle's extra five.
		if (currentState == BossState.Jumping) {
			Execute_JumpAttack(timer);
			if (timer < 10f) {timer += Time.deltaTime;} else if (Vector3.Distance(transform.position,initPosition)<2f) {timer += Time.deltaTime*2;}	
		} else {
			timer += Time.deltaTime;
			// Outside Jumping the agent runs only while punching a living player and not
			// recalling.
			agent.enabled = (player_script.alive && currentState == BossState.Punching && !recalling);
		}


		foreach (LineRenderer l in punching_LR_group) {
			l.transform.localEulerAngles = new Vector3(0, punchingLRangle, 0);
			l.enabled = (currentState == BossState.Punching);
			// Guide lines fade with the timer: alpha is timer for the first 6 s and 12 - timer
			// after, clamped to 0..0.4. For example, timer 0.2 gives 0.2, timer 3 gives 0.4 and
			// timer 11.8 gives 0.2.
			float lineAlpha = (timer <= 6f) ? timer : 12f - timer;
			l.startColor = new Color(1f, 0f, 0f, Mathf.Clamp(lineAlpha, 0f, 0.4f));
			l.endColor = new Color(1f, 0f, 0f, Mathf.Clamp(lineAlpha, 0f, 0.4f));
		}

		if (currentState == BossState.Punching && player_script.alive && !recalling) {
			punchingLRangle += Time.deltaTime * 100;
			Execute_PunchAttack ();

		}





		foreach (SimpleIKSolver s in arm_ik_scripts) {s.enabled = player_script.alive;}
		foreach (Boss_HandMovements s in hand_movements) {s.enabled = player_script.alive;}
		foreach (Boss_smallWheelSpin s in boss_arm_spinScripts) {s.enabled = player_script.alive;}
		foreach (Boss_Laser s in boss_laser_scripts) {s.enabled = player_script.alive;}




		// ChooseRandomState reads attackStateNum before it advances, so the first switch from the
		// initial Idle goes to Idle again, then Laser, Idle, Punching, Jumping and round.
		if (timer > timerThresh) {
			ChooseRandomState();
			timer = 0;
			if (attackStateNum == 4) {attackStateNum = 0;} else {attackStateNum++;}
		}


		if (currentState == BossState.Laser) {
			// Sounds follow the first laser: the build clip plays while laserOnTimer is in [0,2)
			// and the exit clip while it is in [2,4). The scan clip plays while laserDistance
			// exceeds 100 and laserOnTimer is below 6. Each clip restarts only when it is not
			// already playing.
			if (boss_laser_scripts[0].laserOnTimer >= 0 && boss_laser_scripts[0].laserOnTimer < 2 && !bossRedLazerBuild.isPlaying) {bossRedLazerBuild.time = 0; bossRedLazerBuild.Play();}
			if (boss_laser_scripts[0].laserOnTimer >= 2 && boss_laser_scripts[0].laserOnTimer < 4 && !bossRedLazerExit.isPlaying) {bossRedLazerExit.time = 0; bossRedLazerExit.Play();}
			if (boss_laser_scripts[0].laserDistance > 100 && boss_laser_scripts[0].laserOnTimer < 6 && !bossLazerScan.isPlaying) {bossLazerScan.time = 0; bossLazerScan.Play();}
		}


			
	}

	/// <summary>
	/// Restarts the cycle at Idle from the start position; the history buffers are left untouched.
	/// </summary>
	public void ResetBoss() {
		transform.localPosition = new Vector3(0f, 0.45f, 0f);
		attackStateNum = 0;
		timer = 0f;
		currentState = BossState.Idle;
	}

	/// <summary>
	/// The jump runs by timer. From 1 to 3 s the boss rises toward a point 40 units above the
	/// player. From 3 to 6 s it hangs above the player while the markers turn red, and from 6 to 9
	/// s it holds. From 9 to 9.5 s it drops onto the stored landing point, and after 10 s it drives
	/// home.
	/// </summary>
	private void Execute_JumpAttack(float timer) {

		if (timer > 1f && timer <= 3f) {
			agent.enabled = false;
			Vector3 landingPos = new Vector3(player.transform.position.x, 40f, player.transform.position.z);
			// The factor is applied each frame to the current position, so the rise closes most of
			// the gap early. For example, at timer 2 each frame moves half the remaining distance.
			transform.position = Vector3.Lerp(transform.position, landingPos,(timer-1f)/2f);

			foreach (LineRenderer l in landingTarget_lrs) {
				l.startColor = new Color(1,1,1,0.5f);
				l.endColor = new Color(1,1,1,0.5f);
			}

			cameraShaken = false;
			particleSys.Play();
			if (!bossFlyAndLand.isPlaying) {bossFlyAndLand.time = 0; bossFlyAndLand.Play();}
		}
		if (timer > 3f &&  timer <= 6f) {
			
			Vector3 abovePlayerPos = new Vector3(player.transform.position.x, 40f, player.transform.position.z);
			transform.position = abovePlayerPos;
			landingPosition = abovePlayerPos;
			landingPosition.y = 0.45f;

			foreach (LineRenderer l in landingTarget_lrs) {
				Color newColor = Color.Lerp(new Color(1, 1, 1, 0.5f), Color.red, ((timer - 3f) / 3f));
				l.startColor = newColor;
				l.endColor = newColor;
			}

			// Clearing cameraShaken while airborne lets the landing effects fire once per jump.
			cameraShaken = false;
		}

		if (timer > 9f && timer < 9.5f) {
			float fallLerp = (timer - 9f) * 2;
			transform.position = Vector3.Lerp (transform.position, landingPosition, fallLerp);
			particleSys.Stop();
		}
		// This fires once, from 9.3 s; it snaps to landingPosition only if it first runs at 9.5 or
		// later, otherwise the drop lerp carries the boss down.
		if (timer >= 9.3f && cameraShaken == false) {
			landingParticleSys.Play ();
			if (timer >= 9.5f) {transform.position = landingPosition;}
			cameraShaken = true;

			if (!recalling) {cam_shake_script.Shake_Camera_void (origCamAngle);}
		}


		if (timer > 10f) {
			agent.enabled = true;
			agent.speed = 10;
			agent.SetDestination(initPosition);
		}

	}

	/// <summary>
	/// The punch runs by timer. From 0 to 2 s the boss stands still with the agent aimed at the
	/// player, and from 2 to 5 s it drives at speed 10 toward that point. From 5 to 7 s it stops
	/// and re-aims, and from 7 to 10 s it drives again. The destination is not refreshed while
	/// driving, so the boss charges at where the player was.
	/// </summary>
	private void Execute_PunchAttack() {
		if (timer > 0 && timer < 2) {
			agent.speed = 0f;
			agent.SetDestination (player.transform.position);
			if (!bossHands.isPlaying) {bossHands.time = 0; bossHands.Play();}
		}
		if (timer >= 2 && timer < 5) {
			agent.speed = 10;
			if (!bossDrive.isPlaying) {bossDrive.time = 0; bossDrive.Play();}
		}
		if (timer >= 5 && timer < 7) {
			agent.speed = 0f;
			agent.SetDestination (player.transform.position);

		}
		if (timer >= 7 && timer < 10) {
			agent.speed = 10;
			if (!bossDrive.isPlaying) {bossDrive.time = 0; bossDrive.Play();}
		}

	}

	private void ChooseRandomState() {
		switch (attackStateNum) {
		case 0:
			currentState = BossState.Idle;
			break;
		case 1:
			currentState = BossState.Laser;
			break;
		case 2:
			StartCoroutine(PlayLaserOffSoundCoroutine());
			currentState = BossState.Idle;
			break;
		case 3:
			currentState = BossState.Punching;
			break;
		case 4:
			currentState = BossState.Jumping;
			break;
		}
	}

	/// <summary>
	/// Polls every frame until the first laser's distance is 100 or less, then plays the exit clip
	/// once.
	/// </summary>
	IEnumerator PlayLaserOffSoundCoroutine () {
		while (boss_laser_scripts[0].laserDistance > 100) {
			yield return null;
		}
		bossRedLazerExit.time = 0; bossRedLazerExit.Play();
	}
		


	void FixedUpdate() {

		if (currentState == BossState.Laser && player_script.alive) {
			// Spin is 0.3 degrees per physics step until timer 10.5, then Lerp toward 0 with t = 1
			// - (timerThresh - timer). Mathf.Lerp clamps t to 0 until about 11.63, and timer 12.13
			// gives t 0.5, or 0.15 degrees.
			if (timer < 10.5f) {currentSpinSpeed = spinSpeed;} else {
				currentSpinSpeed = Mathf.Lerp(spinSpeed, 0, 1f - (timerThresh - timer));
			}
			transform.eulerAngles = new Vector3(0f,transform.eulerAngles.y + currentSpinSpeed,0f);
		}



		// Each step writes the newest values at the last index, then shifts every buffer one slot
		// toward 0, dropping the oldest. The last two slots then match until the next step.
		if (!recalling) {
			pastTimers[pastFrames-1] = timer;
			pastAttackStateNums[pastFrames-1] = attackStateNum;
			pastBossStates[pastFrames-1] = currentState;
			pastPositions[pastFrames-1] = transform.position;
			pastAngles[pastFrames-1] = transform.eulerAngles;
			laserTimer[pastFrames-1] = boss_laser_scripts[0].laserOnTimer;
			pastLaserDistance[pastFrames - 1] = boss_laser_scripts[0].laserDistance;

			pastAsource0[pastFrames-1] = asources[0].time;
			pastAsource1[pastFrames-1] = asources[1].time;
			pastAsource2[pastFrames-1] = asources[2].time;
			pastAsource3[pastFrames-1] = asources[3].time;
			pastAsource4[pastFrames-1] = asources[4].time;
			pastAsource5[pastFrames-1] = asources[5].time;

			pastAsource0_playing[pastAsource0_playing.Length-1] = asources[0].isPlaying;
			pastAsource1_playing[pastAsource0_playing.Length-1] = asources[1].isPlaying;
			pastAsource2_playing[pastAsource0_playing.Length-1] = asources[2].isPlaying;
			pastAsource3_playing[pastAsource0_playing.Length-1] = asources[3].isPlaying;
			pastAsource4_playing[pastAsource0_playing.Length-1] = asources[4].isPlaying;
			pastAsource5_playing[pastAsource0_playing.Length-1] = asources[5].isPlaying;

			for (int i=0; i<pastFrames-1; i++) {
				pastTimers[i] = pastTimers[i+1];
				pastAttackStateNums[i] = pastAttackStateNums[i+1];
				pastBossStates[i] = pastBossStates[i+1];
				pastPositions[i] = pastPositions[i+1];
				pastAngles[i] = pastAngles[i+1];
				laserTimer[i] = laserTimer[i+1];
				pastLaserDistance[i] = pastLaserDistance[i+1];

				pastAsource0[i] = pastAsource0[i+1];
				pastAsource1[i] = pastAsource1[i+1];
				pastAsource2[i] = pastAsource2[i+1];
				pastAsource3[i] = pastAsource3[i+1];
				pastAsource4[i] = pastAsource4[i+1];
				pastAsource5[i] = pastAsource5[i+1];

				pastAsource0_playing[i] = pastAsource0_playing[i+1];
				pastAsource1_playing[i] = pastAsource1_playing[i+1];
				pastAsource2_playing[i] = pastAsource2_playing[i+1];
				pastAsource3_playing[i] = pastAsource3_playing[i+1];
				pastAsource4_playing[i] = pastAsource4_playing[i+1];
				pastAsource5_playing[i] = pastAsource5_playing[i+1];
			}
		}
	}
		


	/// <summary>
	/// frameNum must lie in 0..pastFrames-1. Clip times are set before each source is played or
	/// stopped to match its recorded flag. Nothing happens while the object is inactive in the
	/// hierarchy.
	/// </summary>
	public void InitiateRecall(int frameNum) {
		if (gameObject.activeInHierarchy == true) {
			recalling = true;
			timer = pastTimers[frameNum];
			attackStateNum = pastAttackStateNums[frameNum];
			currentState = pastBossStates[frameNum];
			transform.position = pastPositions[frameNum];
			transform.eulerAngles = pastAngles[frameNum];

			asources[0].time = pastAsource0[frameNum];
			asources[1].time = pastAsource1[frameNum];
			asources[2].time = pastAsource2[frameNum];
			asources[3].time = pastAsource3[frameNum];
			asources[4].time = pastAsource4[frameNum];
			asources[5].time = pastAsource5[frameNum];


			for (int i=0;i<asources.Length;i++) {
				if (pastPlayingArrayArray[i][frameNum] == true) {asources[i].Play();} else {asources[i].Stop();}
			}



			// Only the first laser is recorded, so every laser gets its values.
			foreach (Boss_Laser b in boss_laser_scripts) {
				b.laserOnTimer = laserTimer[frameNum];
				b.laserDistance = pastLaserDistance[frameNum];
			}
		}
	}

	public void ExitRecall() {
		recalling = false;
	}

	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.tag == "Player" && player_script != null) {
			player_script.KiledByTurret();
		}
	}
		
		
		
		
}
