/*
 * Sends the breast transform's world position to the shared vein material's _RadiatePos vector
 * every frame.
 */
using UnityEngine;

public class BabyMama_script : MonoBehaviour {

	public Transform breast_transform;
	public Material veinMat;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		veinMat.SetVector ("_RadiatePos",breast_transform.position);
	}
}
