/*
 * Moves an object in a straight line between two fixed local positions at a constant fraction per
 * second, and jumps back to the start after each pass.
 */
using UnityEngine;

public class Conveyor_cop : MonoBehaviour {
    float lerpVal;
    Vector3 startPos, endPos;
    float speed = 0.0085f;

	// Use this for initialization
	void Start () {
        // Start multiplies whatever speed holds, so a SetSpeed call made before Start is also
        // multiplied by four. The default 0.0085 becomes 0.034, which is about 29 seconds per
        // pass.
        speed *= 4;
        startPos = new Vector3(0, 0.7f, -0.4718f);
        endPos = new Vector3(0, 0.7f, 0.5267f);
    }
	
	// Update is called once per frame
	void Update () {
        lerpVal += Time.deltaTime * speed;
        if(lerpVal > 1) {
            lerpVal -= 1;
        }
        transform.localPosition = Vector3.Lerp(startPos, endPos, lerpVal);
        
	}

    public void SetLerpVal(float lerp_arg) {
        lerpVal = lerp_arg;
    }
    public void SetSpeed(float speed_arg) {
        speed = speed_arg;
    }

}
