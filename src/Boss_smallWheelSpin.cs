/*
 * Spins this object about its local y axis a fixed number of degrees per physics step, starting
 * from a random angle. The speed is random, 1 to 2 degrees per step in a random direction, unless
 * customSpeed keeps the inspector value.
 */
using UnityEngine;

public class Boss_smallWheelSpin : MonoBehaviour {
    public bool customSpeed;
    public float spinSpeed;
    private static float spinSpeedSave;

    Transform thisTrans;
    float spinAngle;
    WheelyBoss_script boss_script;

	void Start () {
        // The static slot is shared by all instances, but it is read back in this same Start, so
        // customSpeed restores this object's own inspector speed.
        spinSpeedSave = spinSpeed;
        thisTrans = transform;
        spinAngle = Random.Range(0f, 360f);
        if (Random.value > 0.5f) {
            spinSpeed = Random.Range(1f, 2f);
        } else {
            spinSpeed = Random.Range(-2f, -1f);
        }
        if (customSpeed) { spinSpeed = spinSpeedSave; }
        boss_script = GetComponentInParent<WheelyBoss_script>();
    }

    void Update () {
        
    }

    private void FixedUpdate() {
        spinAngle += spinSpeed;
        thisTrans.localEulerAngles = new Vector3(0f, spinAngle, 0f);
    }
}
