using UnityEngine;

public class start_script : MonoBehaviour {


    public GameObject startCam;

    Vector3 originalPosCam;
    Vector3 originalRotation;
    Vector3 randPos;

    public GameObject playableFolder;
    float randSize = 0.2f;

	// Use this for initialization
	void Start ()
    {
	   originalPosCam = startCam.transform.position;
       originalRotation = startCam.transform.eulerAngles;
       Time.timeScale = 0.1f;
    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    public void BackToReality()
    {
        Time.timeScale = 1;

          playableFolder.SetActive (true);

        PlayerPrefs.SetInt("playStartIfZero", 1); //just some int where we know we went through the menu and if so.. just play start=

        gameObject.SetActive(false);


    }


}
