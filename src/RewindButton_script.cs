/*
 * Forwards clicks on the assigned UI button to the Input_script on the MainCamera-tagged object,
 * calling Listen_RecallButton only while the button is interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RewindButton_script : MonoBehaviour, IPointerDownHandler {

	public UnityEngine.UI.Button button_comp;
	private Input_script cam_input_script;

	void Start () {
		cam_input_script = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script> ();
		// The listener is attached in Start, so no clicks are forwarded before then.
		button_comp.onClick.AddListener (Send_RewindButtonPressed_To_Input);
	}

	void Update () {
		
	}


	void Send_RewindButtonPressed_To_Input(){

		if (button_comp.interactable) {
			cam_input_script.Listen_RecallButton ();
		}

	}

	public void OnPointerDown(PointerEventData data){


	}
}
