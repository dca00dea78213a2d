/*
 * Makes a button flip the auto-hack setting on a hackButton found in the scene and print the new
 * state on the button's first child text.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoHackButton : MonoBehaviour {

	Text textComp;

	hackButton hackButtonScript;

	void ChangeAutoHackSetting()
	{
		// The bool returned by the toggle is the only source for the label, so the text tracks
		// whatever state the call reports.
		bool autoHackOn = hackButtonScript.Toggle_Autohack();

		textComp.text = autoHackOn ? "AUTOHACK: TRUE":"AUTOHACK: FALSE";
	}

	// Use this for initialization
	void Start () {

		// get text 
		textComp = transform.GetChild(0).GetComponent<Text>();

		// get its button and add listener to the click
		Button button = GetComponent<Button>();
		button.onClick.AddListener(ChangeAutoHackSetting);

		hackButtonScript = FindObjectOfType<hackButton>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
