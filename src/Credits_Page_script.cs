using UnityEngine;

public class Credits_Page_script : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OpenWebsite()
	{
		Application.OpenURL ("http://game-studio.example/");
	}


}
