/*
 * Spins a light around its X axis at a fixed -45 degree yaw and wraps the angle after 360.
 * Activate_RedLight turns it red and raises the spin rate to 5000.
 */
using UnityEngine;

public class Conveyor_Light : MonoBehaviour {

    Light lightComp;
    float angle;
    public float speed = 10;
    public bool noLight;

    // Use this for initialization
    void Start () {
        // Overwrites the inspector value, so the serialized speed has no effect once Start has
        // run.
        speed = 5;
        lightComp = GetComponent<Light>();

	}

    public void Activate_RedLight() {
        speed = 5000;
        lightComp.color = Color.red;
    }

	
	// Update is called once per frame
	void Update () {
        transform.eulerAngles = new Vector3(angle, -45, 0);
        if (angle > 0 && angle < 180) {
            noLight = false;
            angle += speed * Time.deltaTime;
        } else {
            noLight = true;
            angle += speed * 10 * Time.deltaTime;
        }


        if (angle > 360) {
            angle -= 360;
            
        }
	}

    private void FixedUpdate() {
        
    }
}
