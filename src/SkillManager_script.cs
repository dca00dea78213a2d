/*
 * Lets the player spend and refund survey points on three skills whose levels live in PlayerPrefs,
 * and mirrors those levels into a PlayerSkills component and the skill panel. Awake finds or
 * creates the PlayerSkills and lays out the level squares. Start builds small pools of audio
 * sources and launches a coroutine that, every 0.02 s of real time, redraws the point badge, the
 * level bars and the stat texts and pushes the levels to PlayerSkills. The public increment and
 * decrement methods change the stored level and point count, play a feedback sound and push the
 * new values at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkillManager_script : MonoBehaviour
{
    GameObject UICanvas_Obj;
    PlayerSkills skill_script;

    public Text hackText;
    public Text rewindText;
    public Text slowmoText;

    bool inGame;

    public RectTransform scoreCircle_rt;
    public Text scoreText;
    public Text availablePoints_text;

    /// <summary>
    /// Sound prefabs indexed by PlaySound_Array: 0 to 2 play when lowering hack, rewind and reflex,
    /// and 3 to 5 when raising them.
    /// </summary>
    public GameObject[] skill_sounds;
    /// <summary>
    /// One pool per sound: the scene's own AudioSource followed by two instantiated copies, so a
    /// sound can overlap itself.
    /// </summary>
    public AudioSource[][] skill_sounds_array;
    /// <summary>
    /// Per sound, the pool slot played last; PlaySound_Array advances it before playing.
    /// </summary>
    public int[] playingNum_array;

    private void Awake()
    {
        // With a UI-tagged object present, the levels are fed to the player's PlayerSkills, which
        // requires a Player-tagged object carrying that component.
        if (GameObject.FindGameObjectWithTag("UI") != null)
        {
            inGame = true;
            skill_script = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerSkills>();
        }

        // Otherwise a local PlayerSkills is added, so skill_script is not null when the later
        // methods use it.
        if (skill_script == null)
        {
            skill_script = gameObject.AddComponent<PlayerSkills>();
        }

        // The badge starts hidden; the refresh coroutine grows it once surveyPoints is above zero.
        scoreCircle_rt.localScale = Vector3.zero;
        InitPointSquares();

        if (!PlayerPrefs.HasKey("hackLevel")) // If first time playing the game, initialize skill points to level 1
        {
            PlayerPrefs.SetFloat("hackLevel", 1);
            PlayerPrefs.SetFloat("rewindLevel", 1);
            PlayerPrefs.SetFloat("reflexLevel", 1);
        }
    }

    // Use this for initialization
    void Start ()
    {
        // Sound pools are built only while the DoorTerminal preference is 0, and PlaySound_Array
        // relies on them.
        if (PlayerPrefs.GetInt("DoorTerminal") == 0)
        {
            skill_sounds_array = new AudioSource[skill_sounds.Length][];
            playingNum_array = new int[skill_sounds.Length];

            for (int i = 0; i < skill_sounds.Length; i++)
            {
                GameObject tempCopy1 = Instantiate(skill_sounds[i]);
                tempCopy1.name = skill_sounds[i].gameObject.name + "1";
                AudioSource tempSource1 = tempCopy1.GetComponent<AudioSource>();

                GameObject tempCopy2 = Instantiate(skill_sounds[i]);
                tempCopy2.name = skill_sounds[i].gameObject.name + "2";
                AudioSource tempSource2 = tempCopy2.GetComponent<AudioSource>();

                skill_sounds_array[i] = new AudioSource[] { skill_sounds[i].GetComponent<AudioSource>(), tempSource1, tempSource2 };

                playingNum_array[i] = 0; // Get every sound and initialize it to 0

                // Copies are parented here so they are destroyed along with this object.
                tempCopy1.transform.parent = transform;
                tempCopy2.transform.parent = transform;
            }
        }

        // The refresh loop runs for the object's lifetime, so changes to surveyPoints made
        // elsewhere also show up here.
        StartCoroutine(UpdatePointNotificatoin());
    }
	
	// Update is called once per frame
	void Update ()
    {
        
	}

    /// <summary>
    /// Raises a skill by one, spending one survey point; skill_name must be one of the three
    /// PlayerPrefs level keys.
    /// </summary>
    public void Increment_SkilLevel(string skill_name)
    {
        // A level of 13 or more, a stored 0, or no points left makes the call change nothing.
        // Example: hack level 12 with 2 points becomes 13 with 1 point, and a second call leaves
        // both unchanged.
        if (PlayerPrefs.GetFloat(skill_name) > 0 && PlayerPrefs.GetFloat(skill_name) < 13 && PlayerPrefs.GetInt("surveyPoints") > 0)
        {
            float valueAdd = 1;
            PlayerPrefs.SetFloat(skill_name, PlayerPrefs.GetFloat(skill_name) + valueAdd);
            PlayerPrefs.SetInt("surveyPoints", PlayerPrefs.GetInt("surveyPoints") - 1);
        }

        // The sound plays even when the level did not change.
        switch (skill_name)
        {
            case "hackLevel":
                PlaySound_Array(3);
                break;

            case "rewindLevel":
                PlaySound_Array(4);
                break;

            case "reflexLevel":
                PlaySound_Array(5);
                break;
        }

        UpdateValues();
    }

    /// <summary>
    /// Lowers a skill by one and refunds a point; 1 is the floor, so a level of 1 stays 1 and no
    /// point is refunded.
    /// </summary>
    public void Decrement_SkilLevel(string skill_name)
    {
        if (PlayerPrefs.GetFloat(skill_name) > 1 && PlayerPrefs.GetFloat(skill_name) <= 13)
        {
            float valueAdd = -1;
            PlayerPrefs.SetFloat(skill_name, PlayerPrefs.GetFloat(skill_name) + valueAdd);
            PlayerPrefs.SetInt("surveyPoints", PlayerPrefs.GetInt("surveyPoints") + 1);
        }

        switch (skill_name)
        {
            case "hackLevel":
                PlaySound_Array(0);
                break;

            case "rewindLevel":
                PlaySound_Array(1);
                break;

            case "reflexLevel":
                PlaySound_Array(2);
                break;
        }

        UpdateValues();
    }

    /// <summary>
    /// Round-robin playback: the slot index is advanced, wrapping from the last slot to 0, then
    /// that source plays. Starting from 0 with three sources, successive calls play slots 1, 2, 0,
    /// 1, so each call starts a sound even while the previous one still plays.
    /// </summary>
    void PlaySound_Array(int soundNum)
    {
        for (int i = 0; i < skill_sounds_array[soundNum].Length; i++)
        {
            if (playingNum_array[soundNum] == skill_sounds_array[soundNum].Length - 1)
            {
                playingNum_array[soundNum] = 0;
            }
            else
            {
                playingNum_array[soundNum]++;
            }

            skill_sounds_array[soundNum][playingNum_array[soundNum]].Play();
            break;
        }
      
    }

    /// <summary>
    /// Rebuilds the three level bars and writes each stat label as a localized prefix, looked up by
    /// index and the stored language, plus a value computed by PlayerSkills; for example 3.5 is
    /// formatted as "03.5 GHz" and 1.5 as "01.50s".
    /// </summary>
    void Update_SkillDisplay()
    {
        float hackLevel = PlayerPrefs.GetFloat("hackLevel");
        float rewindLevel = PlayerPrefs.GetFloat("rewindLevel");
        float reflexLevel = PlayerPrefs.GetFloat("reflexLevel");

        Update_EachSkillSection("hackLevel");
        Update_EachSkillSection("rewindLevel");
        Update_EachSkillSection("reflexLevel");

        hackText.text = LocalizationManager.LocalizeWord_ByInt(PlayerPrefs.GetString("language"), 24) + 
            "\n" + skill_script.RobotHackSpeed().ToString("00.0") + " GHz";
        rewindText.text = LocalizationManager.LocalizeWord_ByInt(PlayerPrefs.GetString("language"), 88) + // "Rewind Charge Time:" 
            "\n" + skill_script.RewindChargeTime().ToString("00.00") + "s";
        slowmoText.text = LocalizationManager.LocalizeWord_ByInt(PlayerPrefs.GetString("language"), 42) + // "Rewind Length:" 
            "\n" + skill_script.RewindLength().ToString("00.00") + "s";
    }

    /// <summary>
    /// Redraws one skill's bar, whose squares are children 3 to 15 of child 1, 2 or 3 for hack,
    /// rewind and reflex; an unknown name falls back to child 1.
    /// </summary>
    void Update_EachSkillSection(string name)
    {
        int parent_num = 1;
        switch (name)
        {
            case "hackLevel":
                parent_num = 1;
                break;
            case "rewindLevel":
                parent_num = 2;
                break;
            case "reflexLevel":
                parent_num = 3;
                break;

        }

        // The last filled child is level + 2, so level 1 fills only child 3 and level 13 fills all
        // 13 squares through child 15.
        int skillLevel = 2 + (int)PlayerPrefs.GetFloat(name);
        if (skillLevel >= 17)
        {
            skillLevel = 16;
        }

        // All squares are first reset to an unfilled, faint outline, so lowering a level clears
        // the squares above it.
        for (int j = 3; j <= 15; j++)
        {
            Image skillLevel_comp = transform.GetChild(parent_num).GetChild(j).GetComponent<Image>();
            skillLevel_comp.fillCenter = false;
            skillLevel_comp.color = new Color(1, 1, 1, 0.19607843f);
        }

        for (int j = 3; j <= skillLevel; j++)
        {
            Image skillLevel_comp = transform.GetChild(parent_num).GetChild(j).GetComponent<Image>();
            skillLevel_comp.fillCenter = true;
            skillLevel_comp.color = Color.white;
        }
    }

    void UpdateValues() // Sends values to PlayerSkills
    {
        skill_script.hackLevel = PlayerPrefs.GetFloat("hackLevel");
        skill_script.rewindLevel = PlayerPrefs.GetFloat("rewindLevel");
        // The reflexLevel key feeds PlayerSkills.slowmoLevel.
        skill_script.slowmoLevel = PlayerPrefs.GetFloat("reflexLevel");
    }

    /// <summary>
    /// Lays squares 3 to 15 of each of the three skill sections in a row at x = -95 + 32.5 * (j -
    /// 3), so the first sits at -95 and the last at 295; each section needs at least 16 children.
    /// </summary>
    void InitPointSquares()
    {
        for (int i = 1; i <= 3; i++) // Skill sections to init
        {
            print(transform.GetChild(i).gameObject.name);

            for (int j = 3; j <= 15; j++)
            {
                transform.GetChild(i).GetChild(j).GetComponent<RectTransform>().anchoredPosition = new Vector2(-95f + (32.5f * (j - 3)), 0);
            }
        }
    }

    /// <summary>
    /// Polls forever on unscaled time, so it keeps running while Time.timeScale is 0.
    /// </summary>
    IEnumerator UpdatePointNotificatoin()
    {
        bool truth = true;
        float waitTime = 0.02f;
        while (truth)
        {
            if (PlayerPrefs.GetInt("surveyPoints") > 0)
            {
                // Each tick moves the badge scale 20% of the remaining way toward full size, or
                // toward zero when no points remain, giving an eased pop-in and pop-out.
                scoreCircle_rt.localScale = Vector3.Lerp(scoreCircle_rt.localScale, Vector3.one, waitTime * 10);
                scoreText.text = PlayerPrefs.GetInt("surveyPoints").ToString();
            }
            else
            {
                scoreCircle_rt.localScale = Vector3.Lerp(scoreCircle_rt.localScale, Vector3.zero, waitTime * 10);
            }

            availablePoints_text.text = LocalizationManager.LocalizeWord_ByInt
                    (PlayerPrefs.GetString("language"), 40) + ": " + PlayerPrefs.GetInt("surveyPoints");
            Update_SkillDisplay();
            UpdateValues();

            yield return new WaitForSecondsRealtime(waitTime);
        }
    }
}
