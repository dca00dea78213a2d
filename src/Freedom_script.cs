/*
 * Shows a flickering label. Start loads the text asset's lines in upper case, and then every 0.1
 * to 1 seconds of real time the label switches to either a random line or the word FREEDOM, with
 * about equal odds.
 */
using UnityEngine;
using UnityEngine.UI;

public class freedom_script : MonoBehaviour
{
    public TextAsset textFile;
    Text textComp;     
    string[] stringGroup;

    float skipTextTimer = 0;
    float skipTextAmount = 0;
    // Use this for initialization
    void Start ()
    {
        textComp = GetComponent<Text>();

        char[] delimiterChars = { '\n' };
        string txtToUpper = textFile.text.ToUpper();
        stringGroup = txtToUpper.Split(delimiterChars);

        Choose_RandomText();
        
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Unscaled time keeps the flicker going even while Time.timeScale is 0.
        skipTextTimer += Time.unscaledDeltaTime;

        if(skipTextTimer > skipTextAmount)
        {
            skipTextTimer = 0;
            skipTextAmount = Random.Range(0.1f, 1);
            Choose_RandomText();
        }
	}

    void Choose_RandomText()
    {
        if(Random.value > 0.5f)
        {
            textComp.text = stringGroup[Mathf.RoundToInt(Random.Range(0f, stringGroup.Length - 1f))];
        }
        else
        {
            textComp.text = "FREEDOM";
        }
    }
}
