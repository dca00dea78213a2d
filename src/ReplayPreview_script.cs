/*
 * Empty component: Start, Update and the public Preview method do nothing.
 */
using UnityEngine;

public class ReplayPreview_script : MonoBehaviour {

	void Start () {
        
	}
	void Update () {
		
	}

	public void Preview () {
	}
}
