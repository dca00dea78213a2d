/*
 * Shows the gem count stored in PlayerPrefs, read once at start; a missing key shows 0, and later
 * changes are not shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gem_UI_text : MonoBehaviour
{
    private Text textComp;
    // Use this for initialization
    void Start()
    {
        textComp = GetComponent<Text>();
        textComp.text = PlayerPrefs.GetInt("gems").ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
