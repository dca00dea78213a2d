/*
 * Spreads the child Conveyor_cop objects evenly along their path. Child i starts at fraction
 * i/childCount, so four children start at 0, 0.25, 0.5 and 0.75.
 */
using UnityEngine;

public class Conveyor_child : MonoBehaviour {
    float childSpeed;

    // Use this for initialization
    void Start()
    {
        childSpeed = 0.3f;


        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).GetComponent<Conveyor_cop>().SetLerpVal( (float)i / transform.childCount);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
