/*
 * A component with empty Start and Update. It holds no data or behavior.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
}
