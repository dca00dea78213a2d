/*
 * Narrows both cameras' field of view from 180 to 0 over seven seconds, then loads the build index
 * saved as SelectedLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Door_loading_script : MonoBehaviour {

    public Camera sceneCam, renderCam;

    public float fov;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        fov += Time.deltaTime / 7f;
        renderCam.fieldOfView = Mathf.Lerp(180, 0, fov);
        sceneCam.fieldOfView = Mathf.Lerp(180, 0, fov);

        if(fov >= 1) {
            int sceneIndex = PlayerPrefs.GetInt("SelectedLevel");
            // An index past the end of the build list falls back to scene 0. For example,
            // SelectedLevel 3 with only 3 scenes loads scene 0.
            if(sceneIndex >= SceneManager.sceneCountInBuildSettings) {
                print("too high");
                sceneIndex = 0;
            }
            SceneManager.LoadScene(sceneIndex);
        }
    }
}
