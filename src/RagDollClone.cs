/*
 * Keeps a rigidbody in constant random motion: it respawns at a random point high above the scene
 * whenever it falls below Y -20, and gets a new random velocity whenever its speed drops under
 * 0.1.
 */
using UnityEngine;

public class RagDollClone : MonoBehaviour {

	Rigidbody rbd;
	float forceRange = 10;

	void Start () {
		rbd = GetComponent <Rigidbody>();
		SetRandomPosition ();
	}

	void Update () {
		if (transform.position.y < -20){
			SetRandomPosition ();
		}

		if (rbd.velocity.magnitude < 0.1f){
			ApplyRandomForce (forceRange * 20, forceRange * 20, forceRange * 20);
		}
	}

	void SetRandomPosition(){
		float posX = Random.Range (-50f, 50f);
		float posY = Random.Range (30f, 60f);
		float posZ = Random.Range (-6f, -3f);
		rbd.velocity = Vector3.zero;
		// Up to ±50 on X and Z, with no vertical part.
		ApplyRandomForce (forceRange * 5, 0, forceRange * 5);
		transform.position = new Vector3 (posX, posY, posZ);
	}

	void ApplyRandomForce(float amountX, float amountY, float amountZ){
		// Sets velocity directly; Y is never negative, so each kick goes upward or flat.
		rbd.velocity = new Vector3 (Random.Range (-amountX, amountX), Random.Range(0, amountY), Random.Range (-amountZ, amountZ));
	}
}
