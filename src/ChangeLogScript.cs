/*
 * Requests text from a web server with WWW when started, then shows the response body in the
 * attached Text, or a fixed error message if the request fails.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;

public class ChangeLogScript : MonoBehaviour {

	private Text textComp;

	// Use this for initialization
	void Start () {
		textComp = GetComponent<Text> ();

		StartCoroutine (GetChangeLog ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator GetChangeLog()
	{
		string retrieveURL = "http://game-studio.example/php/?info=yes";
		
		WWW hs_get = new WWW(retrieveURL);
		yield return hs_get;
		
		if(hs_get.error != null)
		{
			textComp.text = "server error - server may be experiencing issues. or your internet is broken.";
			print("error sending");
		}
		else
		{
			textComp.text = hs_get.text;
			
		}
	}
}
