/*
 * Makes the title text flicker. Awake starts a coroutine that waits for the titleString asset and
 * splits it into lines. After that, FixedUpdate shows a random line every few physics steps and
 * randomizes the text's alpha on every step. Until the load finishes, the fixed title set in Start
 * stays on screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class title_script : MonoBehaviour {
	private int counter;

	public TextAsset titleString;
	private string input_string;

	private Text text;
	private string[] words;
	private char[] delimiterChars = { '\n'};

 	private bool fileLoaded;
	private int skipFrame = 3;
	// Use this for initialization
	void Awake () {
		StartCoroutine(loadTitleFile());
	}
	void Start () {
		text = GetComponent<Text> ();
		text.text = "THE ANOMALY";
	}
	
	// Update is called once per frame
	void Update () {

	}

	void FixedUpdate() {
		if(fileLoaded) {
			counter++;
			// The counter must pass skipFrame, so with skipFrame 3 the line changes every fourth
			// fixed step.
			if(counter > skipFrame)
			{
				counter = 0;
				text.text = words [Random.Range (0, words.Length)];
			}

			// Alpha is re-rolled between 0 and 0.7 on every fixed step, which gives the flicker.
			text.color = new Color(1f, 1f, 1f, Random.Range(0f, 0.7f));
		}   
	}

	IEnumerator loadTitleFile(){
		// Waits one fixed-step interval per try, for up to 10 tries, for the asset reference to be
		// present.
		for (int i = 0; i < 10; i++) {
			if (titleString == null) {
				yield return new WaitForSeconds (Time.fixedDeltaTime);
			}
			if (titleString != null) {
				i = i + 10;
				break;
			}
		}

		input_string = titleString.ToString();
		fileLoaded = true;

		// Splits on newline only, so each line of the asset becomes one candidate title.
		words = input_string.Split (delimiterChars);

		yield return null;
	}

}
