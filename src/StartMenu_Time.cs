/*
 * Fills a level-select entry with the best time and rank for the level whose number is shown in
 * levelNumText, and sets three achievement checkmarks. Times and flags come from PlayerPrefs keys
 * built from that number, with a separate time key in hard mode, and the rank compares the time
 * with the level's par time.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartMenu_Time : MonoBehaviour
{
    public Text levelNumText;
    Text thisTextComp;
    bool hardMode = false;

    Sprite check_sprite, uncheck_sprite;
    public Image escaped_img, undetected_img, hacking_img;

    // Use this for initialization
    void Start ()
    {
	}

    // Update is called once per frame
    void Update ()
    {
	}

    /// <summary>
    /// levelNumText must hold an integer level number, since it is parsed for the rank lookup; the
    /// Text component and sprites are fetched on the first call and reused.
    /// </summary>
    public void UpdateTimeRecordText()
    {
        hardMode = PlayerPrefs.GetInt("easyModeZero_hardModeOne") == 1 ? true : false;

        if (thisTextComp == null)
        {
            thisTextComp = GetComponent<Text>();
        }

        if(check_sprite == null)
        {
            check_sprite = Resources.Load<Sprite>("Checkmarks/check");
            uncheck_sprite = Resources.Load<Sprite>("Checkmarks/uncheck");
        }

        string levelNum_time = "zone_" + levelNumText.text + "_time";
        if (hardMode)
        {
            levelNum_time = "zone_" + levelNumText.text + "_time_hard";
        }

        if (PlayerPrefs.HasKey(levelNum_time))
        {
            float floatValue = PlayerPrefs.GetFloat(levelNum_time);
            thisTextComp.text = Parse_Timer_To_String(floatValue) + " - "
                                + Return_Ranking_Timer(floatValue, int.Parse(levelNumText.text)) + " RANK";
        }
        else
        {
            thisTextComp.text = "--:--:--";
        }

        bool escaped_bool = PlayerPrefs.GetInt(levelNumText.text + "_escaped") == 1 ? true : false;
        bool undetected_bool = PlayerPrefs.GetInt(levelNumText.text + "_undetected") == 1 ? true : false;
        bool hackingPerfect_bool = PlayerPrefs.GetInt(levelNumText.text + "_perfectHacking") == 1 ? true : false;

        escaped_img.sprite = escaped_bool ? check_sprite : uncheck_sprite;
        undetected_img.sprite = undetected_bool ? check_sprite : uncheck_sprite;
        hacking_img.sprite = hackingPerfect_bool ? check_sprite : uncheck_sprite;
    }

    /// <summary>
    /// Formats seconds as minutes:seconds:hundredths, so 125.5 gives "2:05:50"; minutes are not
    /// padded, and hundredths are clamped to 99 so they never round up to three digits.
    /// </summary>
    string Parse_Timer_To_String(float timer_arg)
    {
        string minutesAmt = ((int)(timer_arg / 60)).ToString();
        string secondsAmt = ((int)(timer_arg % 60)).ToString("00");
        string decimalAmt = (Mathf.Clamp(timer_arg % 1f * 100, 0, 99)).ToString("00");
        return minutesAmt + ":" + secondsAmt + ":" + decimalAmt;
    }

    /// <summary>
    /// Ranks by how far the time is over par in 30-second bands: 185 s against a par of 120 s gives
    /// 65 / 30 = 2.17, floored to 2, which is rank B. Times at or under par clamp to band 0 and 150
    /// s or more over par clamp to band 5 (E), so every band has a case.
    /// </summary>
    public static string Return_Ranking_Timer(float time, int levelNum)
    {
        float parTime = Level_Times.time_floats[levelNum];
        float secondsPerRank = 30;

        string rankingLetter = "X";

        float realTimeDiff = (time - parTime) / secondsPerRank;
        int rankNum = Mathf.FloorToInt(Mathf.Clamp(realTimeDiff, 0, 5));
        switch (rankNum)
        {
            // Band 0 is S only when the level's undetected and perfect-hacking flags are both 1,
            // otherwise A+.
            case 0:
                string levelNum_undetected = levelNum.ToString() + "_undetected";
                string levelNum_perfectHacking = levelNum.ToString() + "_perfectHacking";

                bool undetected_result = PlayerPrefs.GetInt(levelNum_undetected) == 1 ? true : false;
                bool perfectHacking_result = PlayerPrefs.GetInt(levelNum_perfectHacking) == 1 ? true : false;

                bool sRankCheck = undetected_result && perfectHacking_result;

                rankingLetter = (sRankCheck) ? "S" : "A+";
                break;
            case 1:
                rankingLetter = "A";
                break;
            case 2:
                rankingLetter = "B";
                break;
            case 3:
                rankingLetter = "C";
                break;
            case 4:
                rankingLetter = "D";
                break;
            case 5:
                rankingLetter = "E";
                break;
        }

        // The letter comes back with a leading space and brackets, as in " [B]".
        return  " [" + rankingLetter + "]";
    }
}
