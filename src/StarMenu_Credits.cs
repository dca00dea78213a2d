using UnityEngine;

public class StarMenu_Credits : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void OpenHomepage()
    {
        Application.OpenURL("http://norvonix.example/");
    }

    public void OpenInstagram()
    {
        string instagramProfile = "https://www.instagram.com/norvonixgames/";
        Application.OpenURL(instagramProfile);
    }
}
