/*
 * Writes the screen's width and height as "width : height" into the assigned text once, at start.
 */
using UnityEngine;
using UnityEngine.UI;
public class OnDeviceConsole : MonoBehaviour 
{
    public Text textComp;
	// Use this for initialization
	void Start () 
    {
        textComp.text = Screen.width.ToString() + " : " + Screen.height.ToString();
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
}
