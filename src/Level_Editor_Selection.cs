/*
 * Keeps the editor's level names as one colon-terminated PlayerPrefs string under "levelNames" and
 * builds a vertical column of button clones from it inside scrollArea. Set_NewLevelName appends
 * the input field's text to that string. ReInit_Indiv_LevelButtons destroys and recreates every
 * button. The input field then gets a default of "level" plus the current count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Level_Editor_Selection : MonoBehaviour
{

    public InputField newLevel_inputField;
    string[] levelNames;
    public GameObject indiv_level_prefab;
    int numberOfLevels;
    List<GameObject> indiv_level_buttons = new List<GameObject>();
    RectTransform rectTrans;
    public RectTransform scrollArea;
    // Use this for initialization
    void Start()
    {
        rectTrans = GetComponent<RectTransform>();
        newLevel_inputField.text = "level" + ParseLevelNames().Length.ToString();
        Init_Indiv_LevelButtons();

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ReInit_Indiv_LevelButtons()
    {
        foreach (GameObject button in indiv_level_buttons)
        {
            Destroy(button);
        }
        indiv_level_buttons.Clear();
        Init_Indiv_LevelButtons();
    }
    void Init_Indiv_LevelButtons()
    {

        levelNames = ParseLevelNames();
        for (int i = 0; i < levelNames.Length; i++)
        {
            // The name is set on the prefab before cloning, so each clone's Start reads its own
            // levelName.
            indiv_level_prefab.GetComponent<Level_Editor_Indiv_LevelButton>().levelName = levelNames[i];
            GameObject level_indiv_clone = Instantiate(indiv_level_prefab);
            RectTransform level_indiv_transform = level_indiv_clone.GetComponent<RectTransform>();

            // Buttons sit 175 units apart, centred on zero. With 3 levels the y positions are 175,
            // 0 and -175.
            level_indiv_transform.anchoredPosition = new Vector2(0, 87.5f * (levelNames.Length - 1) + (i * -175f));

            // Passing false keeps the anchoredPosition set above relative to the new parent.
            level_indiv_transform.SetParent(scrollArea, false);
            level_indiv_clone.SetActive(true);

            indiv_level_buttons.Add(level_indiv_clone);
        }
        // The content height gives each button 175 units so the whole column can scroll.
        scrollArea.sizeDelta = new Vector2(0, 175 * levelNames.Length);
    }

    public string[] ParseLevelNames()
    {

        char[] delimiters = new char[] { ':' };
        string[] fullLevelNames = PlayerPrefs.GetString("levelNames").Split(delimiters);
        // Each name is stored with a trailing colon, so Split leaves an empty last element, which
        // is dropped. "a:b:" gives {"a","b"}, and an empty stored string gives an empty array.
        string[] subsetLevelNames = new string[fullLevelNames.Length - 1];
        for (int i = 0; i < subsetLevelNames.Length; i++)
        {
            subsetLevelNames[i] = fullLevelNames[i];
        }
        print(PlayerPrefs.GetString("levelNames"));
        numberOfLevels = subsetLevelNames.Length;
        return subsetLevelNames;
    }

    public void Set_NewLevelName()
    {
        string oldString = PlayerPrefs.GetString("levelNames");
        string updatedString = oldString + newLevel_inputField.text + ":";
        PlayerPrefs.SetString("levelNames", updatedString);

        ReInit_Indiv_LevelButtons();

        newLevel_inputField.text = "level" + ParseLevelNames().Length.ToString();
    }

    public void Exit()
    {
        SceneManager.LoadScene(0);
    }
}
