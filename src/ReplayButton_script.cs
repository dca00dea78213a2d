using UnityEngine.UI;
using UnityEngine;

public class ReplayButton_script : MonoBehaviour {
	public GameObject availableText_obj; //'levels available' text object
	Image imageComp; //this object's image component
	Button buttonComp; //this object's button component

	void Awake () {
		imageComp = GetComponent <Image> (); //found here because button gets disabled somewhere
		buttonComp = GetComponent <Button> (); //found here because button gets disabled somewhere
        if (Application.platform == RuntimePlatform.Android) {
            gameObject.SetActive (false);
        }
	}
	void Start () {
	}
}
