/*
 * Sets the instruction text from localized entries 35 to 37, joined by blank lines. The font is
 * the one set in the inspector when the saved language is "EN", and the built-in Arial in normal
 * style otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class minigame_instruction_localize : MonoBehaviour
{
    public Text textComp;
    private Font englishFont;
    private Font genericArialFont;

    private FontStyle englishFontStyle;
	private FontStyle genericFontStyle;

    private void Start ()
    {
        englishFont = textComp.font;
        genericArialFont = (Font) Resources.GetBuiltinResource (typeof(Font), "Arial.ttf");

        englishFontStyle = textComp.fontStyle;
        genericFontStyle = FontStyle.Normal;



        // A missing "language" key reads as an empty string, so it takes the Arial branch.
        if(PlayerPrefs.GetString ("language").Equals("EN"))
        {
            textComp.font = englishFont;
            textComp.fontStyle = englishFontStyle;
        }
        else
        {
            textComp.font = genericArialFont;
            textComp.fontStyle = genericFontStyle;
        }
        

        string line1 = LocalizationManager.LocalizeWord_ByInt(PlayerPrefs.GetString ("language"), 35);
        string line2 = LocalizationManager.LocalizeWord_ByInt(PlayerPrefs.GetString ("language"), 36);
        string line3 = LocalizationManager.LocalizeWord_ByInt(PlayerPrefs.GetString ("language"), 37);

        textComp.text = line1 + "\n\n" + line2 + "\n\n" + line3;
    }
}
