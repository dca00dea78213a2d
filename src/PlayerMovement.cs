/*
 * Defines a component whose Start and Update do nothing.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	void Start () {
	
	}
	

	void Update () {

	}
}
