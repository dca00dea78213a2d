/*
 * Holds the respawn position for the checkpoints that are its children, and numbers them. Awake
 * resolves the saved load point and gives each child checkpoint its sibling index. When a
 * checkpoint is entered, it updates the position and calls Check_Tutorial.
 */
using UnityEngine;

public class Checkpoint_Loader_system : MonoBehaviour {
    public Vector3 checkPointLocation;

    private GameObject checkpoint_text_col;
    public GameObject[] tutorialObj;
    public PlayerSkills player_skills_script;
    
    // Use this for initialization
    void Awake ()
    {
        checkpoint_text_col = Resources.Load("info_col") as GameObject;

	    // The returned value is unused here; the call only fills checkPointLocation.
	    GetChosenLoadPoint();

        for (int i = 0; i < this.transform.childCount; i++)
        {
            // Each child must carry a Checkpoint_script, and its load number is its sibling index.
            this.transform.GetChild(i).gameObject.GetComponent<Checkpoint_script>()
                .setLoadNumber(i);
            if (checkpoint_text_col != null)
            {

            }
        }
    }

    void Start ()
    {

    }

    public Vector3 GetChosenLoadPoint () {
        int currentLoadNumber = PlayerPrefs.GetInt("combinedLoadPoint");
        // A saved index past the last child is clamped to the last one. A missing key reads 0 and
        // loads the first child; an index of 9 with 5 children loads child 4.
        if (currentLoadNumber >= this.transform.childCount)
        {
            currentLoadNumber = this.transform.childCount - 1;
        }
        checkPointLocation = this.transform.GetChild(currentLoadNumber).position;

        return checkPointLocation;
    }

    public void Check_Tutorial()
    {
        // Tutorial objects show only for load points 0 to 2.
        if (PlayerPrefs.GetInt("combinedLoadPoint") > 2)
        {
            foreach (GameObject o in tutorialObj) { o.SetActive(false); }
        }
        else
        {
            foreach (GameObject o in tutorialObj) { o.SetActive(true); }
        }

        float f = 0.25f;
        // Load points 0 and 1 give 0.1, 2 gives 0.15, 3 gives 0.2, 4 gives 0.25 and 5 gives 0.3;
        // any other index keeps the default 0.25.
        switch (PlayerPrefs.GetInt("combinedLoadPoint"))
        {
            case 0: f = 0.1f; break;
            case 1: f = 0.1f; break;
            case 2: f = 0.15f; break;
            case 3: f = 0.2f; break;
            case 4: f = 0.25f; break;
            case 5: f = 0.3f; break;
        }
        f = Mathf.Clamp(f, 0.1f, 0.3f);

        player_skills_script.Set_Tutorial_ReflexVal(f);
    }
}
