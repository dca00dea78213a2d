using UnityEngine;
using UnityEngine.UI;

public class alphaVersionText : MonoBehaviour {

	public Text textComp;

	// Use this for initialization
	void Start () {
		textComp.text = Application.version;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
