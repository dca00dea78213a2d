/*
 * Plays the closing credits. The credit texts fade in from black, and clicks then move through the
 * text file's lines. After that the credits give way to a form where the player can send a message
 * to a server. pressCount is the only state that moves the sequence forward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

public class EndingCredits : MonoBehaviour {

    public Text[] textComps;

    private char[] spliter = new char[] { '\n' };

    float alphaVal = -0.5f;
    int pressCount;

    public TextAsset textFile;
    public string[] lines;

    public GameObject[] wordsOfEncouragement;

    public InputField inputField;
    public Button submitButton;

    public Text onlineStateMsg;

    private void Awake()
    {
        // The text is split on '\n' only, and each entry is indexed by pressCount.
        lines = textFile.text.Split(spliter);

        foreach(Text t in textComps)
        {
            t.gameObject.SetActive(true);
            t.color = Color.clear;
        }

        // The encouragement form stays hidden until the second click.
        foreach(GameObject g in wordsOfEncouragement)
        {
            g.SetActive(false);
        }
    }

    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (pressCount == 0)
        {
            // Starting from -0.5 and rising by 1/3 per second, the text stays invisible for 1.5
            // seconds and is fully opaque after 4.5.
            alphaVal += Time.deltaTime / 3f;
            foreach(Text _t in textComps)
            {
                _t.color = new Color(0f,0f,0f,alphaVal);
            }
        }

        // Clicks count only after the fade-in has finished.
        if (Input.GetMouseButtonDown(0) && alphaVal >= 1f)
        {
            pressCount++;
        }

        if(pressCount == 1)
        {
            // This is set every frame while on the first click, and shows the file's second line.
            SetText(lines[pressCount]);
        }

        // On the second click the credits turn clear and the form appears. Later clicks raise
        // pressCount past 2, which matches none of these branches, so the screen no longer
        // changes.
        if(pressCount == 2)
        {
            foreach (Text _t in textComps)
            {
                _t.color = Color.clear;
            }

            foreach (GameObject g in wordsOfEncouragement)
            {
                g.SetActive(true);
            }
        }
    }

    void SetText(string text_arg)
    {
        foreach (Text t in textComps)
        {
            t.text = text_arg;
        }
    }

    public void ExitToMain()
    {
        PlayerPrefs.SetInt("SelectedLevel", 0);
        SceneManager.LoadScene("loadingScreen");
    }

    public void SendMessage(Text content_textComp)
    {
        string words = content_textComp.text;
        StartCoroutine(SendToServer(words));
    }

    IEnumerator SendToServer(string message_arg)
    {
        WWWForm form = new WWWForm();
        form.AddField("words", message_arg);

        string url = "http://game-server.example/encouragement.php";

        var upload = new WWW(url, form);

        yield return upload;

        // On failure the form is opened again for a retry. On success it is locked, so the same
        // message isn't sent twice.
        if (!string.IsNullOrEmpty(upload.error))
        {
            print("error uploading");
            inputField.interactable = true;
            submitButton.interactable = true;
            onlineStateMsg.text = "FAILED TO SEND. PLEASE TRY AGAIN.";
        }
        else
        {
            print("success");
            inputField.interactable = false;
            submitButton.interactable = false;
            onlineStateMsg.text = "MESSAGE SENT";
        }
    }
}
