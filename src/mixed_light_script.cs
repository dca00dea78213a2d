/*
 * Turns shadows off on this object's Light at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class mixed_light_script : MonoBehaviour {

	Light dirlight;
    
	void Start () {
        dirlight = GetComponent<Light>();
        dirlight.shadows = LightShadows.None;
    }
	
	void Update () {
		
	}
}
