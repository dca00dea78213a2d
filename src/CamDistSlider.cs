using UnityEngine;
using UnityEngine.UI;

public class CamDistSlider : MonoBehaviour {

    public Transform camTrans;
    public Slider slider;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        camTrans.localPosition = new Vector3(0f, -0.28f, -slider.value);
    }
}
