/*
 * Shows one community survey question per survey station, fetched from a web server, and lets the
 * player pick one of two answers. Start reads the station number and always starts fetching the
 * question list; if this station was already answered it locks the buttons and asks only for the
 * current counts, otherwise it shows the intro and waits. Answering needs a fetched question,
 * awards one survey point, sends the choice and animates a bar to the share of players who chose
 * the first answer. The station's answered flag is saved only after results arrive.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Survey_Questions : MonoBehaviour
{
    /// <summary>
    /// Raw question entries split on '-', indexed by station number.
    /// </summary>
    public string[] q_n_a;
    string[] singleQuestionParse;

    static string serverUrl = "http://norvonix.example/survey.php?fetch=1";

    [SerializeField]
    int surveyStationNum;

    int questionNum;
    public string question_string;
    public string answer1_string;
    public string answer2_string;

    public Text q_ui;
    public Text a1_ui;
    public Text a2_ui;
    public Text a1_percent_text;
    public Text a2_percent_text;
    public Text onlineStatus_text;

    public Image survey_percent_image;
    public Button a1_button;
    public Button a2_button;

    /// <summary>
    /// 1 or 2, set by Answer_Button_Press and sent as choice_num.
    /// </summary>
    int answerChoice_num;
    bool answered;
    bool questionFetched;

    bool WaitForAnswer_coroutine_running;

    bool previouslyAnswered;

    public GameObject intro_msg_group, survey_content_group;

    char[] q_n_a_separator = new char[] { '-' };
    char[] single_q_separator = new char[] { ':' };

    private void Awake()
    {
        q_ui.text = "LOADING QUESTION...";
        a1_ui.text = "--";
        a2_ui.text = "--";
        a1_percent_text.text = string.Empty;
        a2_percent_text.text = string.Empty;
    }

    // Use this for initialization
    void Start ()
    {
        surveyStationNum = PlayerPrefs.GetInt("surveyStationNum");

        previouslyAnswered = PlayerPrefs.GetInt("station_" + surveyStationNum + "_answered") == 1 ? true : false;

        StartCoroutine(Fetch());
        print(previouslyAnswered);
        if (previouslyAnswered)
        {
            intro_msg_group.SetActive(false);
            survey_content_group.SetActive(true);

            answered = true;
            a1_button.interactable = false;
            a2_button.interactable = false;
            a1_ui.color = new Color(1, 1, 1, 0.3f);
            a2_ui.color = new Color(1, 1, 1, 0.3f);
            StartCoroutine(SendAnswer_FetchResult(false));
        }
        else
        {
            intro_msg_group.SetActive(true);
            survey_content_group.SetActive(false);
            StartCoroutine(WaitForAnswer());
        }
    }

    void CheckOnlineStatus(string wwwErrorMessage)
    {
        if (!string.IsNullOrEmpty(wwwErrorMessage))
        {
            Debug.Log(wwwErrorMessage);
            onlineStatus_text.text = "CONNECTION ERROR - " + "UNABLE TO RETRIEVE COMMUNITY CONSENSUS";
        }
        else
        {
            onlineStatus_text.text = "ONLINE CONNECTED";
        }
    }

    IEnumerator Fetch()
    {
        yield return new WaitForSecondsRealtime(0.1f);

        WWW www = new WWW(serverUrl);
        yield return www; // The string of question/answers come back as one long string

        CheckOnlineStatus(www.error);

        print(www.text);

        // Parse the text of { total_q_num +  "-" + "#:Q:A1:A2" +  "-" + "#:Q:A1:A2" +  "-" + "#:Q:A1:A2" ... etc. } 
        ParseQuestionsString(www.text);

        // A station number past the list ends the fetch: the placeholders stay and questionFetched
        // stays false, so the answer buttons do nothing.
        if (surveyStationNum >= q_n_a.Length)
        {
            yield break;
        }

        ParseSingleQuestion(q_n_a[surveyStationNum]);
   
        assignToUIText();

        questionFetched = true;
    }

    /// <summary>
    /// Splits on '-' and keeps as many leading pieces as there are non-empty ones, so the empty
    /// piece after a trailing '-' is dropped. With the format described above, entry 0 is the total
    /// count, so station numbers from 1 reach the questions.
    /// </summary>
    void ParseQuestionsString(string input_string)
    {
        string[] stringArray = input_string.Split(q_n_a_separator);

        int actualCount = 0;
        for (int i = 0; i < stringArray.Length; i++)
        {
            if (stringArray[i].Length > 0)
            {
                actualCount++;
            }
        }

        q_n_a = new string[actualCount];
        for (int i = 0; i < q_n_a.Length; i++)
        {
            q_n_a[i] = stringArray[i];
        }
    }

    /// <summary>
    /// Expects "number:question:answer1:answer2"; a number that fails to parse leaves questionNum
    /// at 0, which keeps SendAnswer_FetchResult waiting.
    /// </summary>
    void ParseSingleQuestion(string input_string)
    {
        singleQuestionParse = input_string.Split(single_q_separator);

        int.TryParse(singleQuestionParse[0], out questionNum);

        question_string = singleQuestionParse[1];
        answer1_string = singleQuestionParse[2];
        answer2_string = singleQuestionParse[3];
    }

    void assignToUIText()
    {
        q_ui.text = question_string;
        a1_ui.text = answer1_string;
        a2_ui.text = answer2_string;
    }

    // Update is called once per frame
    void Update ()
    {
        // Until an answer exists the bar pulses between empty and full, one cycle every pi seconds
        // of unscaled time; afterwards the result animation sets fillAmount.
        if (!answered)
        {
            survey_percent_image.fillAmount = Mathf.Sin(Time.unscaledTime * 2f) * 0.5f + 0.5f;
        }
    }

    IEnumerator WaitForAnswer()
    {
        WaitForAnswer_coroutine_running = true;
        while (!answered)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator SendAnswer_FetchResult(bool result_input)
    {
        // Waits for Fetch to set questionNum, since both coroutines start together in Start and
        // the request needs the question number.
        while (questionNum == 0)
        {
            yield return new WaitForEndOfFrame();
        }

        string answerURL = "http://norvonix.example/survey.php?question_num=" + questionNum;

        // Without a choice the request only reads the current counts.
        if (result_input)
        {
            answerURL = answerURL + "&choice_num=" + answerChoice_num;
        }

        WWW www = new WWW(answerURL);
        yield return www;

        CheckOnlineStatus(www.error);
        if (!string.IsNullOrEmpty(www.error))
        {
            yield break;
        }
        onlineStatus_text.text = "OTHER EMPLOYEES ANSWERED...";
        char[] resultsSeparator = new char[] { ':' };
        // The reply is two counts separated by ':'; for example "30:10" gives a ratio of 0.75,
        // shown as 75% and 25%. The second percentage is 100 minus the first, so the two always
        // sum to 100.
        string[] tempStringArray = www.text.Split(resultsSeparator);

        float c1_num = int.Parse(tempStringArray[0]);
        float c2_num = int.Parse(tempStringArray[1]);
        print(c1_num + ":" + c2_num);

        float c1_ratio = c1_num / (c1_num + c2_num);
        int c1_percentage = Mathf.RoundToInt(c1_ratio * 100f);
        int c2_percentage = 100 - c1_percentage;

        a1_percent_text.text = c1_percentage + "%";
        a2_percent_text.text = c2_percentage + "%";

        // Fill the image in
        float startFillAmount = survey_percent_image.fillAmount;

        // Moves the fill from wherever the pulse left it to the ratio over about 20 frames in
        // steps of 0.05.
        for (float i = 0; i <= 1; i += 0.05f)
        {
            // Change the fillAmount smoothly to the ratio of c1
            survey_percent_image.fillAmount = Mathf.Lerp(startFillAmount, c1_ratio, i);
            yield return new WaitForEndOfFrame();
        }
        print(c1_percentage);
        // Saved only after a successful response, so after a connection error the station asks
        // again next time.
        PlayerPrefs.SetInt("station_" + surveyStationNum + "_answered", 1);
    }

    /// <summary>
    /// Called with 1 or 2, and the other answer's text is dimmed. Setting answered stops the pulse
    /// in Update and ends WaitForAnswer, and the added surveyPoints point is what
    /// SkillManager_script spends on skill levels.
    /// </summary>
    public void Answer_Button_Press(int choice_arg)
    {
        if (questionFetched)
        {
            a1_button.interactable = false;
            a2_button.interactable = false;

            answerChoice_num = choice_arg;
            if (choice_arg == 1)
            {
                a2_ui.color = new Color(1, 1, 1, 0.3f);
            }
            if (choice_arg == 2)
            {
                a1_ui.color = new Color(1, 1, 1, 0.3f);
            }
            answered = true;

            PlayerPrefs.SetInt("surveyPoints", PlayerPrefs.GetInt("surveyPoints") + 1);
            StartCoroutine(SendAnswer_FetchResult(true));
        }
    }
}
