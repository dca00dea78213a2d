/*
 * Caches the Text component of the assigned textObj once, in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Replay : MonoBehaviour {
	public GameObject textObj;
	private Text textObj_text;
	private bool error;
	private float prevTimer;
	private bool previewCalled;

	void Awake(){
		textObj_text = textObj.GetComponent<Text> ();
	}
		
}
