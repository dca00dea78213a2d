using UnityEngine;
using UnityEngine.UI;

public class RewindDot : MonoBehaviour {

	public Material mat;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		mat.SetFloat ("_UnscaledTime", Time.realtimeSinceStartup);
	}
}
