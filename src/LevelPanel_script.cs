/*
 * Runs a level-select panel that shows the chosen level's number, the locally saved personal
 * record, a top-five table and the player's rank fetched over HTTP. It can also fill names and
 * rank from the platform leaderboard through the Social API. Awake caches the Text and Image
 * components and hides the panel, and Start authenticates and, half a second later, calls
 * UpdateToNewLevel. UpdateToNewLevel resets the rows and restarts the score and rank requests, and
 * ChangeLevel steps the level and calls it again. Downloaded top-five text is cached in
 * PlayerPrefs per level and shown when a request fails.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class LevelPanel_script : MonoBehaviour 
{
	public int level;
	private levelLoader LevelLoaderScript;

    public GameObject wifiImageObj;
    public GameObject levelTitleObj;
    public GameObject personalRecordObj;
    public GameObject rankTextObj;

    public GameObject storySelectorCanvas;

    public GameObject leaderboardButtonObj;
    public GameObject leaderboard_shadow_Obj;

    private SocialScript socialScript;

    private Image WifiButtonImg;
    private Text levelTitleObj_text;
    private Text personalRecordObj_text;
    private Text rankTextObj_text;

    public Sprite wifiOffSprite;
    public Sprite wifiOnSprite;

    public GameObject[] scores;
    public GameObject[] names;

    bool loadingScoreboard = false;
    string myUserName;

    Achievements achievements_script;

    void Awake () 
	{
        WifiButtonImg = wifiImageObj.GetComponent<Image>();
        levelTitleObj_text = levelTitleObj.GetComponent<Text>();
        personalRecordObj_text = personalRecordObj.GetComponent<Text>();
        rankTextObj_text = rankTextObj.GetComponent<Text>();

        LevelLoaderScript = transform.parent.GetComponent<levelLoader>();
        socialScript = storySelectorCanvas.GetComponent<SocialScript>();
        achievements_script = GetComponent<Achievements>();

		// Because the panel hides itself here, Start, and with it authentication and the first
		// fill, runs only once the object is activated.
		gameObject.SetActive(false);

        myUserName = string.Empty;

        // The button is wired now but hidden, together with its shadow.
        leaderboardButtonObj.GetComponent<Button>().onClick.AddListener(socialScript.ShowLeaderboardMenuPopup);

        leaderboardButtonObj.SetActive(false);
        leaderboard_shadow_Obj.SetActive(false);
    }

    IEnumerator Start()
    {
        socialScript.Authenticate();
        yield return new WaitForSeconds(0.5f);
        UpdateToNewLevel();
    }

	void Update () 
	{
	}

	public void UpdateToNewLevel()
	{
		levelTitleObj_text.text = "LEVEL " + level.ToString();
        achievements_script.level = level;

        ResetScoreboard();

        string personalRecordKey = "personalRecord_" + level.ToString();
        // GetFloat returns 0 for a missing key, so both a missing record and a stored 0 show
        // dashes.
        if (PlayerPrefs.GetFloat(personalRecordKey) == 0)
        {
            personalRecordObj_text.text = "---";
        }
        else
        {
            // The value is rounded to two places and formatted with the current culture's group
            // separator; for example, 1234.567 becomes 1,234.57 in an English culture.
            personalRecordObj_text.text = System.Math.Round(PlayerPrefs.GetFloat(personalRecordKey), 2).ToString("N2");
        }

        // Cancels requests still running for the previous level so their replies cannot overwrite
        // this level's rows.
        StopAllCoroutines();
        StartCoroutine(GetScores());
        StartCoroutine(GetRank());
	}

	public void PlayLevel()
	{
		LevelLoaderScript.LoadLevelNumber(level);
	}

	public void HidePanel()
	{
		gameObject.SetActive(false);
    }

    IEnumerator GetScores()
    {
		// The query carries the level, the stored player name and an empty device field.
		string InputURL = "http://scores.example/php/?level=";
		InputURL += level.ToString();
		InputURL += "&name_change=";
        InputURL += PlayerPrefs.GetString("name");
        InputURL += "&device=";
        WWW hs_get = new WWW (InputURL);
        print (InputURL);

        names[0].GetComponent<Text>().text = "LOADING";

        yield return hs_get;

        string top5_level_string = "top5_" + level.ToString();

        print(top5_level_string);
        // On failure the first two rows read NO and SIGNAL, then the cached text is parsed. An
        // empty cache only resets score 0, so the message stays, while cached entries overwrite
        // it.
        if (hs_get.error != null)
        {
            WifiButtonImg.sprite = wifiOffSprite;
            names[0].GetComponent<Text>().text = "NO";
            names[1].GetComponent<Text>().text = "SIGNAL";
            ParseAndDisplayScores(PlayerPrefs.GetString(top5_level_string));
        }
        else
        {
            WifiButtonImg.sprite = wifiOnSprite;

            // The reply is saved before parsing so the next failed request can show this table.
            PlayerPrefs.SetString(top5_level_string, hs_get.text);
            ParseAndDisplayScores(hs_get.text);
        }
    }

    /// <summary>
    /// Input is split on ~ into groups of five fields, where field 0 of each group is a score,
    /// field 1 is a name and the rest are ignored, for at most five rows. For example, 12.5~A~x~y~z
    /// gives score 12.50 and name A. Scores are parsed in the invariant culture and displayed in
    /// the current one.
    /// </summary>
    void ParseAndDisplayScores(string input)
    {
        string[] tempSplit = input.Split(new string[] { "~" }, System.StringSplitOptions.None);

        int scoresCounter = 0;
        int namesCounter = 0;
        for (int i = 0; i < tempSplit.Length; i++)
        {
            if (i % 5 == 0 && scoresCounter < 5)
            {
                if (tempSplit[i].Length == 0)
                {
                    scores[scoresCounter].GetComponent<Text>().text = "----------";
                }
                else
                {
                    scores[scoresCounter].GetComponent<Text>().text = float.Parse(tempSplit[i], System.Globalization.CultureInfo.InvariantCulture).ToString("N2");
                }
                scoresCounter++;
            }
            if (i % 5 == 1 && namesCounter < 5)
            {
                names[namesCounter].GetComponent<Text>().text = tempSplit[i];
                // Filled rows become fully opaque, unlike the 0.66 alpha set by ResetScoreboard.
                scores[namesCounter].GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f); ;
                names[namesCounter].GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
                namesCounter++;
            }
        }
    }

    void ResetScoreboard()
    {
        // scores is indexed with the names counter, so it needs at least as many entries as names.
        int loopCount = 0;
        Color tempColor = new Color(1f, 1f, 1f, 0.66f);
        foreach (GameObject item in names)
        {
            item.GetComponent<Text>().color = tempColor;
            item.GetComponent<Text>().text = "----------";
            scores[loopCount].GetComponent<Text>().color = tempColor;
            scores[loopCount].GetComponent<Text>().text = "----------";

            loopCount++;
        }

        rankTextObj_text.text = "---";
    }

	public void ChangeLevel(string command)
	{
		if (command == "next")
		{
			// The upper limit is two below the build's scene count; for example, 30 scenes allow
			// levels up to 28. The lower limit is 1, and any other command leaves the level
			// unchanged but still refreshes.
			if (level < (SceneManager.sceneCountInBuildSettings - 2)) 
			{
				level ++;
			}
		}
		if (command == "prev")
		{
			if (level > 1) 
			{
				level --;
			}
		}
		UpdateToNewLevel();
	}

    IEnumerator GetRank()
    {
        string InputURL = "http://scores.example/php/?rank=yes&ranklevel=";
        InputURL += level.ToString();
        InputURL += "&rankid=";

        WWW hs_get = new WWW(InputURL);

        yield return hs_get;

        // On error the label keeps the dashes set by ResetScoreboard.
        if (hs_get.error != null)
        {
            //USE CURRENT RANK
        }
        else
        {
            //USE FETCHED RANK
            if (hs_get.text == "UNRANKED")
            {
                rankTextObj.GetComponent<Text>().text = "---";
            }
            else if (float.Parse(hs_get.text) > 9999f)
            {
                // Replies above 9999 show as >9999. The parse above uses the current culture,
                // unlike the score parse.
                rankTextObj.GetComponent<Text>().text = ">9999";
            }
            else
            {
                rankTextObj.GetComponent<Text>().text = "#" + hs_get.text;
            }
        }
    }


    IEnumerator GameCenterReceive()
    {
        float loginWaitPeriod = 0.0333f;
        float receiveWaitPeriod = 0.0333f;
        float myScoreWaitPeriod = 0.033f;

        // While loadingScoreboard is true, IndicateLoading keeps cycling until LoadLeaderboard's
        // callback clears the flag.
        loadingScoreboard = true;
        
        // Authentication is requested at most once here, with a single short wait before loading.
        if (!socialScript.authenticated)
        {
            socialScript.Authenticate();
            yield return new WaitForSeconds(loginWaitPeriod);
            loginWaitPeriod += 0.1f;
        }
        
        LoadLeaderboard();
    }

    IEnumerator IndicateLoading()
    {
        // Every 0.3 s this writes dashes of length 2, 4, 5, 7 and 9, then back to 2, to the rank
        // and to every row.
        int counter = 1;

        string tempString = "-";

        while (loadingScoreboard)
        {
            switch (counter)
            {
                case 1:
                    tempString = "--";
                    break;
                case 2:
                    tempString = "----";
                    break;
                case 3:
                    tempString = "-----";
                    break;
                case 4:
                    tempString = "-------";
                    break;
                case 5:
                    tempString = "---------";
                    break;
            }
            rankTextObj_text.text = tempString;
            for (int i = 0; i < names.Length; i++)
            {
                scores[i].GetComponent<Text>().text = tempString;
                names[i].GetComponent<Text>().text = tempString;
            }

            counter++;
            if (counter > 5)
            {
                counter = 1;
            }

            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Loads the leaderboard.
    /// </summary>
    public void LoadLeaderboard()
    {
        ILeaderboard leaderboard = Social.CreateLeaderboard();
        // Each level has its own leaderboard, keyed by a fixed prefix plus the level number.
        leaderboard.id = "com.example.johnny.level" + level.ToString();
        leaderboard.LoadScores(result =>
        {
            Debug.Log("Received " + leaderboard.scores.Length + " scores");
            loadingScoreboard = false;
            // Names arrive later through the separate LoadUsers callback.
            LoadUsers(leaderboard.scores);
            int tempCount = 0;
            foreach (IScore item in leaderboard.scores)
            {
                
                Debug.Log(item);
                // Only the local user's entry sets the rank label, and ranks above 9999 show
                // >9999.
                if (item.userID == Social.localUser.id)
                {
                    if (item.rank > 9999)
                    {
                        rankTextObj.GetComponent<Text>().text = ">9999";
                    }
                    else
                    {
                        rankTextObj.GetComponent<Text>().text = "#" + item.rank.ToString();
                    }
                }
            }

            // An empty board restores the dashed rows.
            if (leaderboard.scores.Length == 0)
            {
                ResetScoreboard();
            }
            return;
        });
    }

    private void LoadUsers(IScore[] scores_arg)
    {
        string[] userIds = new string[scores_arg.Length];
        for (int i = 0; i < scores_arg.Length; i++)
        {
            userIds[i] = scores_arg[i].userID;
        }

        Social.LoadUsers(userIds, (users) =>
        {
            Debug.Log("Loading users");
            int loopCount = 0;
            for (int i = 0; i < users.Length; i++)
            {
                Debug.Log(users[i].userName);
                // Names fill the rows in the order the users array returns them, up to five; the
                // local user's name is kept in myUserName.
                if (loopCount < 5)
                {
                    names[loopCount].GetComponent<Text>().text = users[i].userName;
                    loopCount++;
                }
                if (users[i].id == Social.localUser.id)
                {
                    myUserName = users[i].userName;
                }
            }

            if (users.Length == 0)
            {
                ResetScoreboard();
            }

            return;
        });
    }
}
