using UnityEngine;
using UnityEngine.UI;

public class Rewind_tuto_header : MonoBehaviour {
	public Text textComp;

	public bool isPlayerRewind;

	void Start () {
		string textContent_1 = LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.UI, 23, PlayerPrefs.GetString ("language"));
		string textContent_2 = isPlayerRewind ? 
			LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.UI, 73, PlayerPrefs.GetString ("language")) :
			LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.UI, 74, PlayerPrefs.GetString ("language"));
		print (textContent_1);

		textComp.text = textContent_1 + " - " + textContent_2;
	}
}
