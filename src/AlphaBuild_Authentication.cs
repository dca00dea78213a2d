/*
 * Clears the child label and asks a server whether this app version may run. A request error shows
 * a connection message, the exact reply "accessGranted" deactivates this object, and any other
 * reply shows an outdated-build message.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AlphaBuild_Authentication : MonoBehaviour {
	string url;

	Text textComp;
	
	void Awake () {

	}

	// Use this for initialization
	void Start () {
		// Start needs the first child to carry a Text component.
		textComp = transform.GetChild(0).GetComponent<Text>();
		textComp.text = "";
		
		StartCoroutine(CheckServerAccess());
	}
	
	// Update is called once per frame
	void Update () {

	}

	IEnumerator CheckServerAccess() {
		url = "http://alphabuilds.example/alphaauth.php?build=" + Application.version;
		print (url);

		WWW www = new WWW(url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log(www.error);
			textComp.text = "internet connection needed";
		}
		else {
			if (www.text == "accessGranted") {
				gameObject.SetActive(false);
			}
			else {
				textComp.text = "outdated alpha build";
			}		
		}
		yield return null;
	}
}
