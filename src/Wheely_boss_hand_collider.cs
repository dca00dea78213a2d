/*
 * Gives a boss hand a 4-unit box collider, enabled only while the parent boss is Punching, and
 * sends a colliding Player flying away from the boss's position.
 */
using UnityEngine;

public class Wheely_boss_hand_collider : MonoBehaviour {

	BoxCollider boxCol;
	WheelyBoss_script boss_script;

	void Start () {
		boxCol = GetComponent<BoxCollider> ();
		boxCol.size = new Vector3 (4f, 4f, 4f);

		boss_script = GetComponentInParent<WheelyBoss_script> ();
		gameObject.tag = "Boss";
	}

	void Update () {
		boxCol.enabled = (boss_script.currentState == WheelyBoss_script.BossState.Punching);
	}

	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.tag == "Player") {
			collision.gameObject.GetComponent<CubeMover> ().Die_Flying (boss_script.gameObject.transform.position);
		}
	}
}
