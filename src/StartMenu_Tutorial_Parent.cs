using UnityEngine;

public class StartMenu_Tutorial_Parent : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void LocalizeSettingUI()
    {
        UI_text_localization[] localizations = GetComponentsInChildren<UI_text_localization>(true);

        foreach (UI_text_localization child in localizations)
        {
            child.SetStringToLanguage();
        }
    }
}
