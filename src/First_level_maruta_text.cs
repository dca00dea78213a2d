/*
 * Types six localized sentences into a UI Text one letter at a time. Start clears the text and
 * reads the language from PlayerPrefs. It keeps the Text's own font and style for English and uses
 * the built-in Arial font with normal style for any other language. It then starts Speech_Pattern,
 * which upper-cases each sentence, reveals one character every 0.07 seconds, and holds the
 * sentence for two seconds before the next one replaces it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class First_level_maruta_text : MonoBehaviour
{
    private Text text_comp;
    private Font englishFont, genericArialFont;
    private FontStyle englishFontStyle, genericFontStyle;

    // Use this for initialization
    void Start()
    {
        text_comp = GetComponent<Text>();
        text_comp.text = string.Empty;

        englishFont = text_comp.font;
        // Arial.ttf is loaded from Unity's built-in resources for use with non-English text.
        genericArialFont = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
        englishFontStyle = text_comp.fontStyle;
        genericFontStyle = FontStyle.Normal;

        if (PlayerPrefs.GetString("language").Equals("EN"))
        {
            text_comp.font = englishFont;
            text_comp.fontStyle = englishFontStyle;
		}
		else
		{
            text_comp.font = genericArialFont;
            text_comp.fontStyle = genericFontStyle;
		}

        StartCoroutine(Speech_Pattern());   
    }

    // Update is called once per frame
    void Update()
    {

    }

    private IEnumerator Speech_Pattern()
	{
        var sentences = new[]
        {
LocalizationManager.LocalizeWord_ByInt (PlayerPrefs.GetString ("language"), 53),
LocalizationManager.LocalizeWord_ByInt (PlayerPrefs.GetString ("language"), 54),
LocalizationManager.LocalizeWord_ByInt (PlayerPrefs.GetString ("language"), 55),
LocalizationManager.LocalizeWord_ByInt (PlayerPrefs.GetString ("language"), 56),
LocalizationManager.LocalizeWord_ByInt (PlayerPrefs.GetString ("language"), 57),
LocalizationManager.LocalizeWord_ByInt (PlayerPrefs.GetString ("language"), 58)
        };

        float letterWaitTime = 0.07f;

        for (int i = 0; i < sentences.Length; i++)
		{
            // The loop shows the first ii characters, with ii running from 0 to Length - 1, so the
            // last character is never shown. The added space is that last character, which lets
            // the whole sentence appear. For example, "HI " shows "", "H", then "HI".
            sentences[i] += " ";
            sentences[i] = sentences[i].ToUpper();
            char[] stringBroken = sentences[i].ToCharArray();

            for (int ii = 0; ii < stringBroken.Length; ii++)
            {
                char[] partialString = new char[ii];
                for (int c = 0; c < partialString.Length; c++)
                {
                    partialString[c] = stringBroken[c];
                }

                text_comp.text = new string(partialString);
                yield return new WaitForSeconds(letterWaitTime);
            }
            yield return new WaitForSeconds(2.0f);
        }
	}
}
