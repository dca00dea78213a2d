/*
 * The start or exit door of a zone (a split_N scene holds one of each; NoLockNeeded marks the start
 * door). A door is entered when the player walks through it going forward (+x). Entering the start
 * door hands the zone's exit door to Input_script, which clears its undetected and noRewind flags;
 * SecurityTerminal clears perfectHacking on it. Leaving the zone through the exit door records the
 * zone's time (LevelEnd_continuous.levelTimer) and results, read by StartMenu_Time.
 */
using UnityEngine;

public class doorScript : MonoBehaviour {

	public bool NoLockNeeded;
	public bool undetected = true;
	public bool perfectHacking = true;
	public bool noRewind = true;

	GameObject player;
	Vector3 lastPlayerPos;
	bool firstEntered;
	float doorRadius = 3f;

	void Start () {
		FetchPlayer();
	}

	public void FetchPlayer() {
		player = GameObject.FindGameObjectWithTag("Player");
		if (player != null) {
			lastPlayerPos = player.transform.position;
		}
	}

	public bool return_firstEntered() {
		return firstEntered;
	}

	void Update () {
		if (firstEntered || player == null) {
			return;
		}
		Vector3 pos = player.transform.position;
		// a walk through the door, not a jump (checkpoint load, rewind) across it
		if (lastPlayerPos.x < transform.position.x && pos.x >= transform.position.x
			&& FlatDistance(lastPlayerPos) < doorRadius && FlatDistance(pos) < doorRadius) {
			firstEntered = true;
			if (NoLockNeeded) {
				EnterZone();
			} else {
				LeaveZone();
			}
		}
		lastPlayerPos = pos;
	}

	float FlatDistance(Vector3 pos) {
		return Vector2.Distance(new Vector2(pos.x, pos.z), new Vector2(transform.position.x, transform.position.z));
	}

	doorScript OtherDoor() {
		foreach (doorScript d in FindObjectsOfType<doorScript>()) {
			if (d != this && d.gameObject.scene == gameObject.scene) {
				return d;
			}
		}
		return null;
	}

	void EnterZone() {
		doorScript exitDoor = OtherDoor();
		GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
		if (exitDoor != null && cam != null) {
			cam.GetComponent<Input_script>().doorScript_component = exitDoor;
		}
	}

	void LeaveZone() {
		doorScript startDoor = OtherDoor();
		string sceneName = gameObject.scene.name;
		int zone;
		if (startDoor == null || !startDoor.return_firstEntered() || !sceneName.StartsWith("split_")
			|| !int.TryParse(sceneName.Substring(6), out zone)) {
			return;
		}
		string n = zone.ToString();

		LevelEnd_continuous levelEnd = GetComponentInParent<LevelEnd_continuous>();
		if (levelEnd != null && levelEnd.levelTimer > 0) {
			string timeKey = "zone_" + n + "_time";
			if (PlayerPrefs.GetInt("easyModeZero_hardModeOne") == 1) {
				timeKey = "zone_" + n + "_time_hard";
			}
			if (!PlayerPrefs.HasKey(timeKey) || levelEnd.levelTimer < PlayerPrefs.GetFloat(timeKey)) {
				PlayerPrefs.SetFloat(timeKey, levelEnd.levelTimer);
			}
		}

		PlayerPrefs.SetInt(n + "_escaped", 1);
		if (undetected) {
			PlayerPrefs.SetInt(n + "_undetected", 1);
		}
		if (perfectHacking) {
			PlayerPrefs.SetInt(n + "_perfectHacking", 1);
		}
	}
}
