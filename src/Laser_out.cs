/*
 * Acts as the laser puzzle's target. Once a Reflector sets laserReached, Update swaps the lock
 * line to a green material, unlocks the level end once, and tints the animated rings green.
 * lr_array holds ring LineRenderers that Update slides along local z and fades in a loop. Player
 * death restores red.
 */
using UnityEngine;

public class Laser_out : MonoBehaviour {

    public bool laserReached = false;
    bool opened = false;
    public GameObject laserTarget_obj;

    public LineRenderer[] lr_array;

    float redVal = 1, greenVal = 0;

    public Material green_glow_mat;
    Material red_mat;

	public LineRenderer lineToLock;

    public LevelEnd_continuous level_end;

	GameObject player;
	CubeMover player_script;

	// Use this for initialization
	void Start () {
        // Each ring has 16 points of radius 0.8, spaced 360/15 degrees so the last meets the
        // first.
        float radius = 0.8f;
        int posCount = 16;

        float x;
        float z;

        for (int j = 0; j < (lr_array.Length); j++) {
            float angle = 0f;

            lr_array[j].positionCount = posCount;

            for (int i = 0; i < (lr_array[j].positionCount); i++) {
                x = Mathf.Sin(Mathf.Deg2Rad * angle) * radius;
                z = Mathf.Cos(Mathf.Deg2Rad * angle) * radius;

                Vector3 pos = new Vector3(x, 0, z);
                lr_array[j].SetPosition(i, pos);
                angle += (360f / (lr_array[j].positionCount - 1));
            }
        }

		// The starting material is kept so Reset can restore it.
		red_mat= lineToLock.material;

		player = GameObject.FindGameObjectWithTag("Player");
		player_script = player.GetComponent<CubeMover>();
    }

	void Reset(){
		redVal = 1f;
		greenVal = 0f;
		lineToLock.material = red_mat;

		opened = false;
	}
	
	// Update is called once per frame
	void Update () {
		// The opened flag limits the unlock call to one per solve until Reset clears it.
		if(laserReached && !opened){
			redVal = 0f;
			greenVal = 1f;
			lineToLock.material = green_glow_mat;

            level_end.LaserPuzzle_OverrideUnlock();
            opened = true;
		}

		if(!player_script.alive){
			Reset();
		}

        for (int i = 0; i < lr_array.Length; i++) {
            float posZ = lr_array[i].gameObject.transform.localPosition.z;

            // Rings travel from z 2.5 down to 1 at 0.5 units per second, taking 3 seconds, then
            // jump back to 2.5.
            if (posZ <= 1f) {
                Color emptyColor = new Color(redVal, greenVal, 0, 0.5f);

                lr_array[i].startColor = emptyColor;
                lr_array[i].endColor = emptyColor;

                posZ = 2.5f;
            } else {
                posZ -= 0.5f * Time.deltaTime;
            }

            // Creation of new lr_array
            if (posZ <= 1.5f) {
                // From 1.5 to 1 the alpha, posZ - 1, fades from 0.5 to 0. From 2.5 to 2 it fades
                // in, so posZ 2.2 gives alpha 0.3.
                Color creationColor = new Color(redVal, greenVal, 0, posZ - 1f);

                lr_array[i].startColor = creationColor;
                lr_array[i].endColor = creationColor;
            }

            if (posZ >= 2f) {
                Color deletionColor = new Color(redVal, greenVal, 0, -(posZ - 2.5f));

                lr_array[i].startColor = deletionColor;
                lr_array[i].endColor = deletionColor;
            }

            lr_array[i].gameObject.transform.localPosition = new Vector3(lr_array[i].gameObject.transform.localPosition.x, lr_array[i].gameObject.transform.localPosition.y, posZ);
        }
    }
    
}
