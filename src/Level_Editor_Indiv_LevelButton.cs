/*
 * One entry in the editor's level list. Enter_Level stores the shown name as "currentEditorLevel"
 * and loads build scene 5. DeleteLevel blanks that level's PlayerPrefs entry, rewrites the
 * colon-separated "levelNames" list without it, and has the parent Level_Editor_Selection rebuild
 * every button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Level_Editor_Indiv_LevelButton : MonoBehaviour
{
    private Level_Editor_Selection parent_script;
    public Text levelName_textComp;
    public string levelName;
    // Use this for initialization
    void Start()
    {
        parent_script = GetComponentInParent<Level_Editor_Selection>();
        levelName_textComp.text = levelName;

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Enter_Level()
    {
        PlayerPrefs.SetString("currentEditorLevel", levelName_textComp.text);
        SceneManager.LoadScene(5);
    }
    public void DeleteLevel()
    {
        PlayerPrefs.SetString(levelName, string.Empty);

        string[] levelNames_temp = parent_script.ParseLevelNames();

        string updatedString = string.Empty;
        foreach (string name in levelNames_temp)
        {
            // Drops every entry equal to levelName, duplicates included, and keeps the trailing
            // colon that ParseLevelNames expects.
            if (name != levelName)
                updatedString += name + ":";
        }

        PlayerPrefs.SetString("levelNames", updatedString);
        parent_script.ReInit_Indiv_LevelButtons();
    }
}
