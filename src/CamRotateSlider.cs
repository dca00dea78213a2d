using UnityEngine;
using UnityEngine.UI;

public class CamRotateSlider : MonoBehaviour {

    public Slider slider;
    public Transform camTrans;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        camTrans.eulerAngles = new Vector3(0f, slider.value, 0f);
    }
}
