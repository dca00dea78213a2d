/*
 * Shows one of three localized emotion words and cycles through them on each call. The start point
 * is random: RoundToInt on a value from 0 to 2 gives 0, 1 or 2.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityStandardAssets.CinematicEffects;

public class Emotion_picker : MonoBehaviour {

    public TextAsset emotionTitles;
    Text textComp;
    int randomNum;

    // Use this for initialization
    void Start () {
        randomNum = Mathf.RoundToInt(Random.Range(0f, 2f));
        textComp = GetComponent<Text>();
        PickRandomEmotion();
    }
    
    // Update is called once per frame
    void Update () {
		
	}

    public void PickRandomEmotion()
    {
        // The value goes up first and wraps after 2, so it cycles 0→1→2→0. Starting at 2, the
        // first word shown is id 90.
        randomNum++;

        if (randomNum > 2)
        {
            randomNum = 0;
        }

        textComp.text = LocalizationManager.LocalizeWord_ByInt(PlayerPrefs.GetString("language"),randomNum + 90);
    }

}
