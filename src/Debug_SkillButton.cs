/*
 * When EnableSkillsOption runs, it shows the skill button and moves the data button to anchored
 * position (84, -40). Start and Update are empty.
 */
using UnityEngine;

public class Debug_SkillButton : MonoBehaviour {
    public RectTransform skill_button_rect;
    public RectTransform data_button_rect;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void EnableSkillsOption() {
        skill_button_rect.gameObject.SetActive(true);
        data_button_rect.anchoredPosition = new Vector2(84, -40);
    }
}
