/*
 * Sets a hand part's local rotation to one of two inspector-set poses, as chosen each physics step
 * by Boss_HandMovements.
 */
using UnityEngine;

public class Boss_Hand_Anim : MonoBehaviour {
	public Vector3 waveAngles, fistAngles;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void MakeWave(){
		transform.localEulerAngles = waveAngles;
	}

	public void MakeFist(){
		transform.localEulerAngles = fistAngles;
	}
}
