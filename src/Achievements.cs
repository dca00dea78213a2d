/*
 * Shows one level's achievement checkmarks and power icons on a UI panel. Awake caches the Image
 * and Text components, derives the level from the active scene's build index, and starts a
 * coroutine that waits for the text asset and splits it into lines. Once that coroutine sets
 * fileLoaded, Update re-reads the saved PlayerPrefs values and the level's target time on every
 * frame. It then redraws the four checkmark sprites, the target-time label and the three power
 * colours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Achievements : MonoBehaviour
{

    public TextAsset timeString_file;
    string timeString;
    string[] time_strings;
    /// <summary>
    /// Splitting on '\n' alone leaves any '\r' from Windows line endings at the end of each entry.
    /// </summary>
    char[] delimiterChars = { '\n' };

    public GameObject escape_check;
    public GameObject undetected_check;
    public GameObject less_than_check;
    public GameObject hardMode_check;
    public GameObject less_than_text_obj;

    public Sprite achieved_sprite;
    public Sprite notAchieved_sprite;

    Image escape_check_img;
    Image less_than_check_img;
    Image undetected_check_img;
    Image hardMode_check_img;

    Text less_text;

    /// <summary>
    /// Set by loadTimeText; Update does nothing until it is true.
    /// </summary>
    bool fileLoaded;

    public int level;

    public GameObject slowmo;
    public GameObject decoy;
    public GameObject rewind;

    Image slowmo_img;
    Image decoy_img;
    Image rewind_img;

    Color lockedPower_color;
    Color unlockedPower_color;

    void Awake()
    {
        StartCoroutine(loadTimeText());
        less_text = less_than_text_obj.GetComponent<Text>();
        escape_check_img = escape_check.GetComponent<Image>();
        less_than_check_img = less_than_check.GetComponent<Image>();
        undetected_check_img = undetected_check.GetComponent<Image>();
        hardMode_check_img = hardMode_check.GetComponent<Image>();

        // Example: a scene at build index 3 gives level 2, which reads index 1 of the times list
        // and uses "2" as the PlayerPrefs key suffix.
        level = SceneManager.GetActiveScene().buildIndex-1;

        // Locked powers keep full white but drop to 15% alpha, so they show faded next to unlocked
        // ones.
        lockedPower_color = new Color(1,1,1,.15f);
        unlockedPower_color = new Color(1,1,1,1f);

        slowmo_img = slowmo.GetComponent<Image>();
        decoy_img = decoy.GetComponent<Image>();
        rewind_img = rewind.GetComponent<Image>();

    }

    void Update()
    {
        if(fileLoaded)
        {
            UpdateTimeAchievement();
        }
    }

    IEnumerator loadTimeText()
    {
        // Waits one frame-length at a time until the text asset is assigned; if it is already set,
        // the loop is skipped and the coroutine finishes inside the StartCoroutine call.
        while (timeString_file == null)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        timeString = timeString_file.text;
        time_strings = timeString.Split(delimiterChars);
        fileLoaded = true;

    }

    public void UpdateTimeAchievement()
    {
        // The tagged Times object is looked up on every call, which means every frame; its time
        // list is zero-based, hence level - 1.
        Level_Times timeScript = GameObject.FindGameObjectWithTag("Times").GetComponent<Level_Times>();
        float certain_time = timeScript.returnTimes()[level - 1];
        string recordKey = "personalRecord_" + (level).ToString();
        // GetFloat returns 0 for a missing key, so a level with no saved record reads as 0.
        float recordTime = PlayerPrefs.GetFloat(recordKey);

        less_text.text = "UNDER " + certain_time.ToString("N2");

        // Check achievements ----------------------
        int escaped_achievement = PlayerPrefs.GetInt("escaped_level" + level.ToString());
        int undetected_achievement = PlayerPrefs.GetInt("undetected" + level.ToString());
        int less_than_achievement = PlayerPrefs.GetInt("less_than" + level.ToString());
        int hardmode_achievement = PlayerPrefs.GetInt("escaped_level_hardmode" + level.ToString());
        
        // Starts at 1 so the first power shows as unlocked whatever is saved; undetected and the
        // time goal each add one, so the count ends between 1 and 3.
        int unlocked_powers = 1;
        if(escaped_achievement == 1) // -------- ESCAPE LEVEL
        {
            escape_check_img.sprite = achieved_sprite;
        }
        else
        {
            escape_check_img.sprite = notAchieved_sprite;
        }

        if(undetected_achievement == 1) // -------- UNDETECTED
        {
            undetected_check_img.sprite = achieved_sprite;
            unlocked_powers +=1;
        }
        else
        {
            undetected_check_img.sprite = notAchieved_sprite;
        }

        // Met only when a record exists (above 0) and beats the target: with a target of 30.00, a
        // record of 27.5 passes, while 0 fails because it means no record.
        if(certain_time > recordTime && recordTime > 0) // ---------- LESS THAN
        {
            less_than_check_img.sprite = achieved_sprite;
            unlocked_powers +=1;
        }
        else
        {
            less_than_check_img.sprite = notAchieved_sprite;
        }

        if(hardmode_achievement == 1)
        {
            hardMode_check_img.sprite = achieved_sprite;
        }
        else
        {
            hardMode_check_img.sprite = notAchieved_sprite;
        }

        // Escape and hard mode only change their own checkmarks; the count alone decides how many
        // icons light up, in the fixed order slowmo, decoy, rewind.
        if(unlocked_powers == 1)
        {
            slowmo_img.color = unlockedPower_color;
            decoy_img.color = lockedPower_color;
            rewind_img.color = lockedPower_color;
        }
        if(unlocked_powers == 2)
        {
            slowmo_img.color = unlockedPower_color;
            decoy_img.color = unlockedPower_color;
            rewind_img.color = lockedPower_color;
        }
        if(unlocked_powers == 3)
        {
            slowmo_img.color = unlockedPower_color;
            decoy_img.color = unlockedPower_color;
            rewind_img.color = unlockedPower_color;
        }

    }
}
