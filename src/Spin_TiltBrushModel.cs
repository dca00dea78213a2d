using UnityEngine;

public class Spin_TiltBrushModel : MonoBehaviour
{
    Transform playerTrans;
    Transform thisTrans;

	// Use this for initialization
	void Start ()
    {
        thisTrans = transform;
	}
	
	// Update is called once per frame
	void Update ()
    {
        thisTrans.eulerAngles = new Vector3(thisTrans.eulerAngles.x, Time.time * 20, thisTrans.eulerAngles.z);
    }
}
