/*
 * A hackable monolith of the boss level, hacked like a SecurityTerminal: while the player stands
 * near it holding the hack button its percentage rises to 100 and it unlocks
 * (Boss_Level_HackedChecker waits for all six). A line links it to the player while it is hacked
 * and after, until KillLines. It registers itself in Input_script.monolith_scripts, which rewinds
 * it (InitiateRecall/ExitRecall, one history entry per FixedUpdate) and relocks it on death.
 */
using UnityEngine;

public class HackableMonolith : MonoBehaviour {

	public bool unlocking;
	bool unlocked;
	float percentage;
	float distanceThreshold = 5f;
	bool recalling;
	bool linesKilled;

	float[] pastPercentages;
	bool[] pastUnlockedBools;

	GameObject player;
	CubeMover player_script;
	PlayerSkills skill_script;
	hackButton hackButton_script;
	Input_script input_script;
	LineRenderer lr;

	void Awake() {
		// Input_script calls DeathReset and the recall methods even while Boss_Starter_Trigger
		// keeps this script disabled, so the line and the registration are made here.
		GameObject lr_child = new GameObject("LR_Child");
		lr_child.transform.parent = transform;
		lr = lr_child.AddComponent<LineRenderer>();
		lr.material = new Material(Shader.Find("Sprites/Default"));
		lr.positionCount = 2;
		lr.startWidth = 0.05f;
		lr.endWidth = 0.05f;
		lr.enabled = false;

		input_script = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();
		if (!input_script.monolith_scripts.Contains(this)) {
			input_script.monolith_scripts.Add(this);
		}
	}

	void Start() {
		player = GameObject.FindGameObjectWithTag("Player");
		player_script = player.GetComponent<CubeMover>();
		skill_script = player.GetComponent<PlayerSkills>();
		hackButton_script = GameObject.FindGameObjectWithTag("hackButton").GetComponent<hackButton>();
	}

	void Update() {
		Vector3 pos = transform.position;
		Vector3 playerPos = player.transform.position;
		float distance = Vector2.Distance(new Vector2(pos.x, pos.z), new Vector2(playerPos.x, playerPos.z));

		unlocking = false;
		if (distance < distanceThreshold && !unlocked && !recalling
			&& hackButton_script.pressed && Time.timeScale > 0 && player_script.alive) {
			unlocking = true;
			percentage += Time.deltaTime * skill_script.RobotHackSpeed() * 0.4f;
			if (percentage >= 100) {
				percentage = 100;
				unlocked = true;
				unlocking = false;
			}
		}

		lr.enabled = !linesKilled && (unlocking || unlocked);
		if (lr.enabled) {
			lr.SetPosition(0, pos);
			lr.SetPosition(1, playerPos);
		}
	}

	void FixedUpdate() {
		if (!recalling) {   //only record history when not recalling
			CheckPastFrames();
			pastPercentages[pastPercentages.Length - 1] = percentage;
			pastUnlockedBools[pastUnlockedBools.Length - 1] = unlocked;
			for (int i = 0; i < pastPercentages.Length - 1; i++) {
				pastPercentages[i] = pastPercentages[i + 1];
				pastUnlockedBools[i] = pastUnlockedBools[i + 1];
			}
		}
	}

	// (Re)makes the history when missing or when Input_script's rewind length changed.
	void CheckPastFrames() {
		int pastFrames = input_script.GetPastFrames();
		if (pastPercentages == null || pastPercentages.Length != pastFrames) {
			pastPercentages = new float[pastFrames];
			pastUnlockedBools = new bool[pastFrames];
		}
	}

	public bool Return_unlockedStatus() {
		return unlocked;
	}

	public void KillLines() {
		linesKilled = true;
		lr.enabled = false;
	}

	public void DeathReset() {
		percentage = 0;
		unlocked = false;
		unlocking = false;
		lr.enabled = false;
		pastPercentages = null;
		pastUnlockedBools = null;
	}

	public void InitiateRecall(int frameNum) {
		CheckPastFrames();
		frameNum = Mathf.Clamp(frameNum, 0, pastPercentages.Length - 1);
		recalling = true;
		unlocking = false;
		percentage = pastPercentages[frameNum];
		unlocked = pastUnlockedBools[frameNum];
	}

	public void ExitRecall() {
		recalling = false;
	}
}
