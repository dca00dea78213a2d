using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FragZombieLoaderButton : MonoBehaviour {

    // on click - load zombie scene
    Button button;

	// Use this for initialization
	void Start () {
        button = GetComponent<Button>();
        button.onClick.AddListener(LoadZombieScene);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void LoadZombieScene()
    {
        SceneManager.LoadScene(53);
    }
}
