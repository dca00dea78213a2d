/*
 * Shows this object's child hints only while the player is alive, the input script reports
 * detected input, and the player is past x = -50. Otherwise the hints are hidden. In the scene
 * named "Infinite", the whole object is turned off at start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial_UI_script : MonoBehaviour {
    Input_script input_script;
    CubeMover player_script;
    public float timer;
    private GameObject[] children;
    bool isAtInfiniteLevel;
    // Use this for initialization
    void Start () {
        input_script = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();
        player_script = GameObject.FindGameObjectWithTag("Player").GetComponent<CubeMover>();
        children = new GameObject[transform.childCount];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = transform.GetChild(i).gameObject;
        }
        // Hints start hidden, so nothing shows until the conditions in Update hold.
        foreach (GameObject go in children)
        {
            go.SetActive(false);
        }
        isAtInfiniteLevel = SceneManager.GetActiveScene().name == "Infinite";
        if (isAtInfiniteLevel)
        {
            gameObject.SetActive(false);
            return;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // While the player is dead, the hints keep whatever state they had last.
        if (player_script.alive && !isAtInfiniteLevel)
        {
            if (input_script.inputScript_detected && player_script.transform.position.x > -50)
            {
                foreach (GameObject go in children)
                {
                    go.SetActive(true);
                }
            }
            else
            {
                foreach (GameObject go in children)
                {
                    go.SetActive(false);
                }
            }
        }
    }
}
