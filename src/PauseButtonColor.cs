/*
 * At start, grays this button's image in the scene with build index 50 and hides the image
 * entirely on non-mobile platforms.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class PauseButtonColor : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        if(gameObject.scene.buildIndex == 50)
        {
            GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
        }
        if(Application.isMobilePlatform == false)
        {
            GetComponent<Image>().enabled = false;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
}
