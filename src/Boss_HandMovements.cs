/*
 * Drives one boss hand's IK target each physics step from the parent WheelyBoss_script state. In
 * Punching state the target oscillates fast along local z, the fingers close into fists and the
 * parent wheel spins up. In any other state the target sways on Perlin noise, the fingers open and
 * the spin eases back down. Spin speed changes by 4 per second, clamped between the value found at
 * start and 6.
 */
using UnityEngine;

public class Boss_HandMovements : MonoBehaviour {
	public HandState myHandState;
	Transform IKTarget;
	Vector3 noisePos;
	float nX, nY, nZ;

	public float nInc = 1f;
	public float movementRange = 10f;

	public Vector3 wavingPatternOffset;
	public Vector3 punchingOffset;
	public Vector3 chasingOffset;

	public float punchingHeightRange;
	GameObject player_obj;
	Boss_Hand_Anim[] fing_anim_scripts;

	float timeRanomize;

	Boss_smallWheelSpin parent_spinPart;
	float origSpinSpeed, fastSpeed;

	WheelyBoss_script parent_bossScript;
	void Start () {
		punchingOffset = new Vector3 (0f, 2f, 0f);
		// A random phase of up to 10 makes each hand punch out of step with the others.
		timeRanomize = Random.value * 10f;

		myHandState = HandState.Waving;

		parent_spinPart = GetComponentInParent<Boss_smallWheelSpin> ();
		origSpinSpeed = parent_spinPart.spinSpeed;
		fastSpeed = 6f;

		parent_bossScript = GetComponentInParent<WheelyBoss_script> ();
		IKTarget = GetComponent<SimpleIKSolver> ().Target;

		// Separate random noise seeds per axis keep the hands from swaying in sync.
		nX = Random.Range (0f, 10f);
		nY = Random.Range (0f, 10f);
		nZ = Random.Range (0f, 10f);

		player_obj = GameObject.FindGameObjectWithTag ("Player");

		fing_anim_scripts = GetComponentsInChildren<Boss_Hand_Anim> ();
	}

	void FixedUpdate () {
		if (parent_bossScript.currentState == WheelyBoss_script.BossState.Punching) {
			myHandState = HandState.Punching;
		}else {
			myHandState = HandState.Waving;
		}

		switch (myHandState) {
		case HandState.Waving:
			NoiseWaving ();
			foreach (Boss_Hand_Anim anim_s in fing_anim_scripts) {
				anim_s.MakeWave ();
			}
			break;
		case HandState.Punching:
			Punching ();
			foreach (Boss_Hand_Anim anim_s in fing_anim_scripts) {
				anim_s.MakeFist ();
			}
			break;
		case HandState.Chasing:
			Chasing ();
			break;
		}


	}

	void NoiseWaving(){
		nX += nInc * Time.deltaTime;
		nY += nInc * Time.deltaTime;
		nZ += nInc * Time.deltaTime;

		// Subtracting 0.5 centres the noise on zero, so with movementRange 10 x sways by about ±5
		// and y by about ±0.1, while z stays 0.
		noisePos = new Vector3
		(
			(Mathf.PerlinNoise (nX, 0f) - 0.5f) * movementRange, 
			(Mathf.PerlinNoise (nY, 0f) - 0.5f) * movementRange/50f,
			0
		);
		IKTarget.transform.localPosition = wavingPatternOffset + noisePos;
		parent_spinPart.spinSpeed = Mathf.Clamp (parent_spinPart.spinSpeed - Time.deltaTime * 4f, origSpinSpeed, fastSpeed);
	}

	void Punching(){
		// Sine at 25 radians per second gives a punch cycle of about 0.25 seconds, reaching up to
		// punchingHeightRange either way.
		punchingOffset.z = Mathf.Sin (Time.time * 25f + timeRanomize) * punchingHeightRange;
		IKTarget.transform.localPosition = punchingOffset;
		parent_spinPart.spinSpeed = Mathf.Clamp (parent_spinPart.spinSpeed + Time.deltaTime * 4f, origSpinSpeed, fastSpeed);

	}

	void Chasing(){
		float maxDistance = 8f;

		// The target is always placed 8 units from the parent toward the player, whatever the
		// player's real distance.
		var chaseDir = (player_obj.transform.position - transform.parent.position).normalized;
		var iKTargetPosition = transform.parent.position + chaseDir * maxDistance;
		IKTarget.transform.position = iKTargetPosition;
	}

}
