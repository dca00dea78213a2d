/*
 * Sets a UI Text to its string for the saved language and switches the font to match. "EN" uses
 * the font and style the Text had in the editor, "TH" a Thai font from Resources, and any other
 * language built-in Arial with normal style. Text marked unlockables only shows its string and
 * accepts clicks after the game is completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_text_localization : MonoBehaviour {
	private Text textComp;
	private Font englishFont, genericArialFont, thaiFont;
	private FontStyle englishFontStyle, genericFontStyle;
	private int wordRowNum;
	public int manualNumberRow;
	private bool initialized;
	public bool unlockables;
	// Use this for initialization
	void Start () {
		// Calls to SetStringToLanguage before Start change nothing, because initialized is still
		// false.
		initialized = true;
		
		textComp = GetComponent<Text>();
		// Captured before any change, so switching back to "EN" restores the original look.
		englishFont = textComp.font;
		genericArialFont = (Font)Resources.GetBuiltinResource (typeof(Font), "Arial.ttf");
		thaiFont = Resources.Load<Font>("SpecialFonts/NotoSansThai-Regular");
		
		englishFontStyle = textComp.fontStyle;
		genericFontStyle = FontStyle.Normal;

		wordRowNum = LocalizationManager.Return_WordRowNumber(textComp.text)+1; // Add +1 because of how the text document is laid out in lines.
		
		SetStringToLanguage();
	}
	
	public void SetStringToLanguage () {
		string newString = string.Empty;
		
		// The row looked up is manualNumberRow, set in the inspector.
		newString = LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.UI, manualNumberRow, PlayerPrefs.GetString("language"));
		
		if (initialized) {
			if (PlayerPrefs.GetString("language").Contains("TW"))
				print(newString);
			if (PlayerPrefs.GetString("language").Equals("EN")){
				textComp.font = englishFont;
				textComp.fontStyle = englishFontStyle;
			}
			else if (PlayerPrefs.GetString("language").Equals("TH"))
			{
				textComp.font = thaiFont;
				textComp.fontStyle = genericFontStyle;
			}
			else {
				textComp.font = genericArialFont;
				textComp.fontStyle = genericFontStyle;
			}
			
			if (unlockables) {
				// Any nonzero "Game_Completed" counts as completed; a missing key reads as 0.
				bool gameCompleted = PlayerPrefs.GetInt("Game_Completed") == 0 ? false : true;
				
				Button buttonComp = GetComponent<Button>();
				if (gameCompleted) {
					buttonComp.interactable = true;
					textComp.text = newString;
				}
				else {
					buttonComp.interactable = false;
					textComp.text = "- - - -";
				}
			}
			else {
				textComp.text = newString;
			}
			
		}
		
	}
}
