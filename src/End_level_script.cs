using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CinematicEffects;

public class End_level_script : MonoBehaviour {

    // Use this for initialization
    void Start () {

        // tell system that the game has been completed
        PlayerPrefs.SetInt("Game_Completed", 1);
    }
	
	// Update is called once per frame
	void Update () {

	}

    
}
