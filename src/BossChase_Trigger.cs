/*
 * One-shot trigger that starts the boss chase when an object tagged Player enters it. In init mode
 * InitBoss places the boss and activates it, then blends it upward over about 250 physics steps.
 * In the same loop it blends the camera angle, camera offset and controller offset toward their
 * chase values and fades the background from black to white. After the blend it sets the boss and
 * player speeds and starts an endless pulsing red light loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossChase_Trigger : MonoBehaviour {
	public enum BossChase_TriggerType{
		init, jumpFront
	}

	public BossChase_TriggerType myBossTrigger;

	public GameObject boss;
	public Boss_Script boss_script;
	public CameraControl camControl;
	public Input_script inputScript;
	public CubeMover playerScript;
	public Camera cam;
	public LightShow light_script;

	public Vector3 offset;

	void Start () {
		
	}
	
	void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "Player") {
			
			switch (myBossTrigger) {
			case BossChase_TriggerType.init:
				StartCoroutine (InitBoss ());
				break;
			case BossChase_TriggerType.jumpFront:
				break;
			}

			// The box collider is switched off after the first Player entry so the coroutine
			// cannot be started again by later entries.
			this.GetComponent<BoxCollider> ().enabled = false;
		}
	}

	IEnumerator InitBoss(){
		camControl.gameObject.transform.eulerAngles = new Vector3 (20f, -90f, 0f);
		camControl.cameraOffset = new Vector3 (18.9f, 10f, 0f);
		boss.transform.position = new Vector3 (60.5f, -7f, -6.96f);
		boss.SetActive (true);
		inputScript.SetControllerOffset (new Vector3 (0f, 270f, 0f));

		Vector3 targetAngle = new Vector3 (-10f, -90f, 0f);
		Vector3 targetOffset = new Vector3 (10f, 1f, 0f);

		// i advances by 0.004, so the loop runs about 250 iterations, one per physics step; from
		// the first iteration the lerps start at their own values, replacing the angle and offsets
		// assigned just above.
		for(float i = 0f; i <= 1f; i += 0.004f){
			boss.transform.position = new Vector3 (boss.transform.position.x, Mathf.Lerp(-7f, 10.2f,i), boss.transform.position.z);
			camControl.gameObject.transform.eulerAngles = Vector3.Lerp (new Vector3 (35f, 0f, 0f), targetAngle, i);
			camControl.cameraOffset = Vector3.Lerp (new Vector3 (0f, 12f, -17f), targetOffset, i);
			cam.backgroundColor = Color.Lerp (Color.black, Color.white, i);
			inputScript.SetControllerOffset (Vector3.Lerp(Vector3.zero, new Vector3 (0f, 270f, 0f),i));
			yield return new WaitForFixedUpdate ();
		}

		StartCoroutine (InitLightShow ());

		boss_script.speed = 8f;
		playerScript.walkSpeed = 7f;

		yield return null;
	}

	IEnumerator InitLightShow(){
		light_script.enabled = false;
		var lightComp = light_script.gameObject.GetComponent<Light> ();
		lightComp.color = Color.red;

		var counter = 0f;

		var truth = true;
		while (truth) {
			// A sine around 0.4 with amplitude 0.3 keeps intensity between 0.1 and 0.7; counter
			// grows by 5 per second, so one pulse lasts about 1.26 seconds (2π/5).
			lightComp.intensity = Mathf.Sin (counter) * 0.3f + 0.4f;
			counter += Time.deltaTime * 5f;
			yield return new WaitForEndOfFrame ();
		}
	}
}
