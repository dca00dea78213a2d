/*
 * Picks the active folder at load from the saved "playStartIfZero" value. A value of 0, which is
 * also what a key never saved reads as, shows StartFolder; any other value shows PlayableFolder.
 */
using UnityEngine;

public class Tutorial_Level_script : MonoBehaviour {
    public GameObject StartFolder, PlayableFolder;

    void Awake () {
        if (PlayerPrefs.GetInt("playStartIfZero") == 0)
        {
            StartFolder.SetActive(true);
            PlayableFolder.SetActive(false);
        }
        else {
            StartFolder.SetActive(false);
            PlayableFolder.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
