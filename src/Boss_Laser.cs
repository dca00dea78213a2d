/*
 * Boss laser aimed from 1.2 units above this object toward its first child, active only while the
 * parent WheelyBoss_script is in Laser state. On activation a red ready circle shrinks and fades
 * in for two seconds, then the beam grows at 100 units per second. Past 100 units the beam turns
 * red and kills a Player it hits. When the state ends the beam retracts at 180 units per second.
 */
using UnityEngine;

public class Boss_Laser : MonoBehaviour {
	LineRenderer lr;
	Ray ray;
	RaycastHit rayHit;
	Vector3 rayOrigin;

	Transform thisTrans, childTrans;
	public Vector3 angle;
	bool laserOn;
	public float laserDistance;
	WheelyBoss_script parent_bossScript;

	/// <summary>
	/// The raycast only hits layers 0, 11, 13 and 21.
	/// </summary>
	int layerMask = 1 << 0 | 1 << 11 | 1 << 13 | 1 << 21;

	public float laserOnTimer;

	public LineRenderer readyCircleLR;
	float readyCircleAngleInc;
	void Start () {
		thisTrans = transform;
		childTrans = thisTrans.GetChild (0);

		lr = GetComponent<LineRenderer> ();
		parent_bossScript = GetComponentInParent<WheelyBoss_script> ();

		readyCircleLR.positionCount = 16;
		// Sixteen points spaced 2π/15 apart put the last point on the first, closing the circle.
		readyCircleAngleInc = (Mathf.PI * 2) / (readyCircleLR.positionCount - 1);
		DrawReadyCircle (0f);
	}

	void DrawReadyCircle(float radius_arg){
		for (int i = 0; i < readyCircleLR.positionCount; i++) {
			// Each point's radius is jittered between half and all of radius_arg, so the circle
			// flickers; a radius of 0 collapses it to the centre.
			var pos = new Vector3 (Mathf.Sin (readyCircleAngleInc * i) * Random.Range(radius_arg/2f, radius_arg), Mathf.Cos (readyCircleAngleInc * i) * Random.Range(radius_arg/2f, radius_arg), 0f);
			readyCircleLR.SetPosition (i, pos);
		}
	}

	void SetCircleAlpha(float alpha){
		readyCircleLR.startColor = new Color (1f, 0f, 0f, alpha);
		readyCircleLR.endColor = new Color (1f, 0f, 0f, alpha);
	}

	void Update () {
		if (parent_bossScript.currentState == WheelyBoss_script.BossState.Laser) {
			laserOn = true;
		} else {
			laserOn = false;
		}
		rayOrigin = thisTrans.position + new Vector3 (0f, 1.2f, 0f);

		// Clamping happens before this frame's change, so the value can pass 500 or dip below 0
		// for one frame; a non-positive value draws no new beam below.
		laserDistance = Mathf.Clamp (laserDistance, 0f, 500f);

		if (laserOn) {
			laserOnTimer += Time.deltaTime;
			if (laserOnTimer < 2f) {
				SetCircleAlpha (laserOnTimer * 2f);
				// Alpha reaches 1 after half a second while the radius shrinks from 8 toward 0,
				// e.g. 4 at one second.
				DrawReadyCircle (8f - laserOnTimer * 4f);
			} else {
				laserDistance += Time.deltaTime * 100f;
				lr.startWidth = 0.1f;
				lr.endWidth = 0.1f;
			}
				
		} else {
			laserDistance -= Time.deltaTime * 180f;
			laserOnTimer = 0f;
			DrawReadyCircle (0f);
		}

		if (laserDistance > 100f) {
			lr.startColor = Color.red;
			lr.endColor = Color.red;
		} else {
			lr.startColor = new Color (1f, 1f, 1f, 0.3f);
			lr.endColor = new Color (1f, 1f, 1f, 0.3f);
		}

		angle = thisTrans.eulerAngles;

		Vector3 direc = (childTrans.position - thisTrans.position).normalized;

		ray = new Ray (rayOrigin, direc);

		lr.SetPosition (0, rayOrigin);

		if (laserDistance > 0f) {
			if (Physics.Raycast (ray, out rayHit, laserDistance, layerMask)) {
				lr.SetPosition (1, rayHit.point);
				if (rayHit.collider.gameObject.tag == "Player") {
					if (laserDistance > 100f) {
						rayHit.collider.gameObject.GetComponent<CubeMover> ().KiledByTurret ();
					}


				}
			} else {
				lr.SetPosition (1, rayOrigin + direc * laserDistance);
			}
		}

		// Below half a unit both endpoints collapse onto the origin, hiding the beam.
		if (laserDistance <= 0.5f) {
			lr.SetPosition (0, rayOrigin);
			lr.SetPosition (1, rayOrigin);
		}
	}
}
