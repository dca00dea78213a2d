/*
 * Sets this Text component once at start to mobileMsg on mobile platforms and desktopMsg
 * elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class DesktopMobileMessage : MonoBehaviour {

	public string mobileMsg;
	public string desktopMsg;
	private Text textComp;
	
	void Start () {
		textComp = GetComponent<Text> ();
		if(Application.isMobilePlatform)
		{
			textComp.text = mobileMsg;
		}
		else{
			textComp.text = desktopMsg;
		}
	}
	
	void Update () {
	
	}
}
