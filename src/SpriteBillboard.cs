using UnityEngine;

public class SpriteBillboard : MonoBehaviour
{
    GameObject mainCam;

	// Use this for initialization
	void Start ()
    {
        mainCam = GameObject.FindGameObjectWithTag("MainCamera");
	}
	
	// Update is called once per frame
	void Update ()
    {
        transform.LookAt(mainCam.transform);
    }
}
