/*
 * Builds a header from two localized UI strings in the language stored under the "language"
 * PlayerPrefs key: entry 23, then 73 or 74 chosen by isPlayerRewind, joined by " - ".
 */
using UnityEngine;
using UnityEngine.UI;

public class Rewind_tuto_header : MonoBehaviour {
	public Text textComp;

	public bool isPlayerRewind;

	void Start () {
		string rewindLabel = LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.UI, 23, PlayerPrefs.GetString ("language"));
		string scopeLabel = isPlayerRewind ? 
			LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.UI, 73, PlayerPrefs.GetString ("language")) :
			LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.UI, 74, PlayerPrefs.GetString ("language"));
		print (rewindLabel);

		textComp.text = rewindLabel + " - " + scopeLabel;
	}
}
