/*
 * Removes duplicate objects tagged BGM so only one persists across scene loads.
 */
using UnityEngine;

public class BGM_Manager : MonoBehaviour {

	// trying to check if there ar more than 1 BGM object
	// then destroy the extra ones

	// Use this for initialization
	void Start () {
		GameObject[] objs = GameObject.FindGameObjectsWithTag("BGM");
		if(objs.Length > 1)
		{
			// Keeps objs[0], the first one returned, and destroys every later match.
			for(int i = 1 ; i < objs.Length; i++)
			{
				Destroy(objs[i]);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
