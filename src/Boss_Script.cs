/*
 * Moves the boss toward the player on the ground plane at its current speed and copies its hand
 * state to every child Boss_HandMovements. In Chasing state speed is 12 within 10 units or when
 * the boss is past the player in x, otherwise random between 8.5 and 10. In Waving state the boss
 * spins about y at spinSpeed degrees per second.
 */
using UnityEngine;

public class Boss_Script : MonoBehaviour {
	public HandState myHandState;

	GameObject player;
	Vector3 directionToPlayer;

	public float speed, spinSpeed;

	float angle;
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");

		hand_scripts = GetComponentsInChildren<Boss_HandMovements> ();
		angle = 0;
	}

	Boss_HandMovements[] hand_scripts;
	// Update is called once per frame
	void Update () {
		foreach(Boss_HandMovements hand_script in hand_scripts){
			hand_script.myHandState = this.myHandState;
		}

		directionToPlayer = (player.transform.position - transform.position).normalized;
		// y is dropped after normalizing, so height difference shortens the step; e.g. direction
		// (0.6, 0.8, 0) moves at 0.6 of speed.
		directionToPlayer = new Vector3 (directionToPlayer.x, 0f, directionToPlayer.z);
		transform.position += directionToPlayer * speed * Time.deltaTime;

		if (myHandState == HandState.Chasing) {
			var distance = Vector3.Distance (transform.position, player.transform.position);
			if (distance < 10f) {
				speed = 12f;
			} else if (transform.position.x < player.transform.position.x) {
				speed = Random.Range (8.5f, 10f);
			} else {
				speed = 12f;
			}
		}

		if (myHandState == HandState.Waving) {
			angle += Time.deltaTime * spinSpeed;
			transform.eulerAngles = new Vector3 (0f, angle, 0f);
		}

	}
}
