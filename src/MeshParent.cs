/*
 * Stores seven float parameters, four for translucency, noise and line settings plus an RGB tint,
 * each changed through its own one-argument setter. Start replaces whatever the Inspector set with
 * fixed defaults and white, so values set before Start are lost.
 */
using UnityEngine;

public class MeshParent : MonoBehaviour {

	public float SolidTranslucency;
	public float noiseSize;
	public float lineThickness;
	public float lineTranslucency;
	public float r, g, b;

	// Use this for initialization
	void Start () {
		SolidTranslucency = 0.176655f;
		noiseSize = 0.03110209f;
		lineThickness = 0.0775957f;
		lineTranslucency = 0.2386386f;
		r = 1f;
		g = 1f;
		b = 1f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void SetSolid (float value){
		SolidTranslucency = value;
	}
	public void SetNoise (float value){
		noiseSize = value;
	}
	public void SetLine (float value){
		lineThickness = value;
	}
	public void SetLineTrans (float value){
		lineTranslucency = value;
	}
	public void SetR (float value){
		r = value;
	}
	public void SetG (float value){
		g = value;
	}
	public void SetB (float value){
		b = value;
	}
}
