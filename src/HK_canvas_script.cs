using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HK_canvas_script : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void GoBackToStartScene() {
        SceneManager.LoadScene(0);
    }

}
