using UnityEngine;


public class pc_buttonGraphics : MonoBehaviour {

    bool onMobile;
	// Use this for initialization
    void Start () {
        onMobile = Application.isMobilePlatform;
        if (onMobile)
            gameObject.SetActive(false);
        else
        {
        }
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
