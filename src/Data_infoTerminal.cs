/*
 * Runs a terminal of twenty story files. Start marks each child button as found or not from the
 * fileFolder_N PlayerPrefs keys. DataButtonPress opens the file whose number is in the pressed
 * button's name, and SwitchText steps to the previous or next file. An unlocked file shows
 * localized story text and streams a narration clip, while a locked file loops an ASCII lock
 * animation. currentFileNumber is zero-based while keys and labels are one-based, and every opener
 * stops running coroutines first so that only one animation or loader runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets the inspector edit an array of sprite arrays, which Unity does not serialize directly as a
/// jagged array.
/// </summary>
[System.Serializable]
public class ImgArray {
    public Sprite[] imgs;
}


public class Data_infoTerminal : MonoBehaviour {
    
    // Text file manipulate
    GameObject[] buttons;
    public GameObject textPanel;
    public TextAsset story_textFile;
    public TextAsset ascii_textFile;
    public TextAsset lock_ascii_textFile;
    public TextAsset[] asciiFiles;
    public Text story_uiText;
    public Font regFont, asciiFont;
    /// <summary>
    /// Text_Image_Setting applies these sizes: 21 for story text and 8 for ASCII art.
    /// LockAsciiAnimation uses its own size of 11.
    /// </summary>
    int regFontSize = 21, asciiFontSize = 8;

    // Attached fileCanvas
    public InfoStation_Canvas_script infoStation_script;

    // For file specific.
    [SerializeField]
    int currentFileNumber;
    string defaultLockedText;
    public Text fileNumber_text;
    public Button prevButton, nextButton;

    // UIContent for resizing the panel for vertical fiting 
    public RectTransform textRect;
    public RectTransform ContentRect;

    // Access variable for Audio control
    public StartMenu_Cam startMenu_Cam_script;

    // For button click sound
    public AudioSource nextPrevButtonSound;

    // Hold Images
    public UnityEngine.UI.Image imageComp;

    // Log Audio player
    public AudioSource log_asource;
    public Text log_data_button_text;

	// Use this for initialization
	void Start () {
        // The count is fixed at 20. This object's first 20 children must be the file buttons, each
        // with a Text as its first child, or GetChild throws.
        buttons = new GameObject[20];

        defaultLockedText = story_uiText.text;


        for (int i = 0; i < 20; i++) {
            string s = "fileFolder_" + (i + 1);
            // Child i uses key fileFolder_(i+1). A value of 1 means found, and a key that was
            // never set reads as 0.
            if (PlayerPrefs.GetInt(s) == 1) {
                base.transform.GetChild(i).GetComponent<Button>().interactable = true;
                base.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
            }
            else { // Change Button Color to Grayish
                base.transform.GetChild(i).GetComponent<Button>().interactable = true;
                // Locked buttons stay clickable but are tinted with the button's disabled colour
                // and labelled "-". Opening one shows the lock animation.
                base.transform.GetChild(i).GetComponent<Image>().color = base.transform.GetChild(i).GetComponent<Button>().colors.disabledColor;
                base.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = "-";
            }
            buttons[i] = base.transform.GetChild(i).gameObject;
        }
        
    }

    void Set_PrevNext_Interactable() {

        // Files use indices 0 to 19. Index 0 disables prev and index 19 disables next, so while
        // the index stays in range the >18 test is the same as ==19.
        if(currentFileNumber < 1) {
            prevButton.interactable = false;
            nextButton.interactable = true;
        } else if(currentFileNumber > 18) {
            prevButton.interactable = true;
            nextButton.interactable = false;
        } else {
            prevButton.interactable = true;
            nextButton.interactable = true;
        }

    }


    // Update is called once per frame
    void Update () {

        // Change the Scrollrect Content size depending on image or text
        ContentRect.sizeDelta = new Vector2(ContentRect.sizeDelta.x, textRect.sizeDelta.y * 1f);
        

    }

    // Return the localized story text and start its log audio
    private string ParseTextFile_returnSection(int paragraphNum) {

        // Reads the saved language each call, so a language change applies to the next file
        // opened. Returns the story paragraph for the zero-based file number followed by two
        // newlines. It also clears the log player and starts loading that file's narration.
        string lang = PlayerPrefs.GetString("language");
        string storyText = LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.Story, paragraphNum, lang);

        storyText += "\n\n" ;

        // Log Audio Play
        Stop_Log_AudioPlayBack();
        log_asource.time = 0;

        base.StopCoroutine("Load_Clip_StreamingAssets");
        base.StartCoroutine(Load_Clip_StreamingAssets(paragraphNum));
        return storyText;

    }

    IEnumerator Load_Clip_StreamingAssets(int paragraphNum) {
        string pathStart = Application.dataPath + "!/assets";
        string fileName = pathStart + "/logs/logs_" + paragraphNum.ToString() + ".mp3";
        WWW www;
        www = new WWW("jar:file://" + fileName);


        // The clip is assigned and played only after the request finishes. It is 2D and streamed.
        yield return www;

        // Prevent not loading
        AudioClip logClip = www.GetAudioClip(false, true);
        log_asource.clip = logClip;
        log_asource.Play();
    }

    /// <summary>
    /// Clears the clip as well as stopping, so code that checks clip for null sees that no
    /// narration is loaded.
    /// </summary>
    public void Stop_Log_AudioPlayBack() {
        log_asource.clip = null;
        log_asource.Stop();
    }

    /// <summary>
    /// Frames in the ASCII file are separated by '&lt;'. An index past the last piece throws.
    /// </summary>
    private string ParseAsciiFile_returnImage(int number) {

        string temp = ascii_textFile.text;
        char[] chars = { '<' };
        string[] strings = temp.Split(chars);

        return strings[number];
    }


    IEnumerator Iterate_AsciiFile(int fileNumber) {

        string tempString = asciiFiles[fileNumber].text;
        char[] chars = { '<' };
        string[] text_array = tempString.Split(chars);

        bool truth = true;
        bool increasing = true;
        int count = 0;

        while (truth) {
            yield return new WaitForSecondsRealtime(0.05f);
            if (count == 0) {
                increasing = true;
            }
            increasing = false;
            count = increasing ? count + 1 : count - 1;
        }

        yield return null;
    }

    /// <summary>
    /// Shows LOADING and loads a numbered range of JPEGs one request at a time, turning each into a
    /// sprite. It then plays them back and forth every 0.05 seconds of real time until stopped.
    /// </summary>
    IEnumerator IterateImages(int arrayIndex) {
        story_uiText.font = regFont;
        story_uiText.text = "LOADING";
        story_uiText.fontSize = 30;
        imageComp.enabled = false;

        bool truth = true;
        bool increasing = true;
        int count = 0;

        string pathStart = Application.streamingAssetsPath;


        List<Sprite> temp_img_array = new List<Sprite>();

        int startFileNum = 0;
        int endFileNum = 75;

        // Each index selects an inclusive range of three-digit file names. For example, index 1
        // loads 076.jpg to 136.jpg, which is 61 images. Any other index keeps the default range
        // 000 to 075.
        switch (arrayIndex) {
            case 0:     // 1-75
                startFileNum = (0 - 0);
                endFileNum = (75 - 0);
                break;
            case 1:     // 76-136
                startFileNum = (76 - 0);   
                endFileNum = (136 - 0); 
                break;
            case 2:     // 137-201
                startFileNum = (137 - 0);
                endFileNum = (201 - 0);
                break;
            case 3:     // 202-274
                startFileNum = (202 - 0);
                endFileNum = (274 - 0);
                break;
            case 4:     // 275-343
                startFileNum = (275 - 0);
                endFileNum = (343 - 0);
                break;
            case 5:     // 344-417
                startFileNum = (344 - 0);
                endFileNum = (417 - 0);
                break;
            case 6:     // 418-489
                startFileNum = (418 - 0);
                endFileNum = (489 - 0);
                break;
            case 7:     // 490-562
                startFileNum = (490 - 0);
                endFileNum = (562 - 0);
                break;
            case 8:     // 563-615
                startFileNum = (563 - 0);
                endFileNum = (615 - 0);
                break;
            case 9:     // 616-681
                startFileNum = (616 - 0);
                endFileNum = (681 - 0);
                break;
        }

        for (int i = startFileNum; i <= endFileNum; i++) {
            // Load it from Android Assets folder
            string fileName = pathStart + "/story_images/" + (i+0).ToString("000") + ".jpg";
            WWW www = new WWW("file://" + fileName);
            pathStart = Application.dataPath + "!/assets";
            fileName = pathStart + "/story_images/" + (i+0).ToString("000") + ".jpg";
            www = new WWW("jar:file://" + fileName);


            yield return www;
            Texture2D texture = www.texture;
            // The rect covers the whole texture, and a pivot of 0.5, 0.5 centres the sprite.
            Sprite tempSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            temp_img_array.Add(tempSprite);
        }

        story_uiText.font = asciiFont;
        // A font size of 0 with empty text hides the label while the images play.
        story_uiText.fontSize = 0;
        story_uiText.text = string.Empty;

        imageComp.enabled = true;

        while (truth) {
            imageComp.sprite = temp_img_array[count];

            yield return new WaitForSecondsRealtime(0.05f);
            // Plays back and forth: with 3 sprites the order is 0,1,2,1,0,1 and so on.
            if (count == 0) {
                increasing = true;
            }
            if (count == temp_img_array.Count - 1) {
                increasing = false;
            }
            count = increasing ? count + 1 : count - 1;

        }
    }

    // Attach all data buttons to this. (in the Editor) and each has to have name of (1), (2), (3)
    public void DataButtonPress() {
        // The pressed object must be the EventSystem's current selection and named with its
        // zero-based number in brackets. For example, "Button (3)" splits on the brackets into "3"
        // and opens file 4. A name without a number between brackets makes int.Parse throw.
        nextPrevButtonSound.Play();

        // Get button number from name
        string buttonName = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name;
        char[] chars2 = { '(', ')' };
        string numberString = buttonName.Split(chars2)[1];
        int number = int.Parse(numberString);

        // DEBUG
        print(number);

        // Set Current FileNumber
        currentFileNumber = number;
        fileNumber_text.text = (currentFileNumber+1).ToString();

        // Show clicked Data File and Locked File appropriately.
        string s = "fileFolder_" + (number+1);
        imageComp.enabled = false;

        Stop_Log_AudioPlayBack();

        // Unlocked File
        if (PlayerPrefs.GetInt(s) == 1) {               // If data file is unlocked

            // Text File Loaded
            base.StopAllCoroutines();

            // Coroutines are stopped before ParseTextFile_returnSection starts the narration
            // loader. In the other order, StopAllCoroutines would cancel the new loader as well.
            Text_Image_Setting(true);
            story_uiText.text = ParseTextFile_returnSection(number);


        } else {                                        // If data file is locked
            // Text_Image_Setting(false) enables the image, but LockAsciiAnimation hides it again
            // and sets its own font settings.
            Text_Image_Setting(false);
            base.StopAllCoroutines();
            base.StartCoroutine(LockAsciiAnimation());
        }
        

        // Set Next Prev Interactable
        Set_PrevNext_Interactable();
        string lang = PlayerPrefs.GetString("language");
        // UI entry 34 is the localized label for the log button. " - " and the one-based file
        // number are added to it.
        string log_data_button = LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.UI, 34, lang);

        log_data_button_text.text = log_data_button + " - " + (number+1);

        // Find and Activate Back Button on the Panel
        Button_vs_Panel_switch(false);

        // Zoom camera if start menu scene
        if(base.gameObject.scene.name == "startMenu") {
            // Runs only in the scene named exactly startMenu. Elsewhere startMenu_Cam_script is
            // not used.
            startMenu_Cam_script.MoveToFileContent();
        }
    }

    // Attach back button on each data's panel to this
    public void BackButton() {
        Button_vs_Panel_switch(true);
    }

    /// <summary>
    /// Any argument other than "prev" moves forward. The index is not clamped here. It stays within
    /// 0 to 19 only because Set_PrevNext_Interactable disables the buttons at each end.
    /// </summary>
    public void SwitchText (string prevNext) {
        nextPrevButtonSound.Play();

        // Switch current FileNumber
        if (prevNext == "prev") {
            currentFileNumber--;
        } else {
            currentFileNumber++;
        }
        fileNumber_text.text = (currentFileNumber + 1).ToString();

        // Stop Audio
        Stop_Log_AudioPlayBack();

        // Show changed Data File.
        string s = "fileFolder_" + (currentFileNumber + 1).ToString();
        // A key that was never set reads as 0, so that file counts as locked here.
        if (PlayerPrefs.GetInt(s) == 0) {
            base.StopAllCoroutines();
            base.StartCoroutine(LockAsciiAnimation());
        }
        else {
            CheckText_or_Ascii(currentFileNumber);
        }        

        // Set Next Prev Interactable
        Set_PrevNext_Interactable();

        string lang = PlayerPrefs.GetString("language");
        string log_data_button = LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.UI, 34, lang);
        log_data_button_text.text = log_data_button + " - " + (currentFileNumber + 1).ToString();

        // Return scrollPosition to top
        ContentRect.anchoredPosition = new Vector3(0, 0, 0);
    }



    void CheckText_or_Ascii(int fileNumber_arg) {
        // Stops coroutines first, so a lock animation cannot overwrite the new text and the
        // narration loader started below keeps running.
        base.StopAllCoroutines();

        Text_Image_Setting(true);
        story_uiText.text = ParseTextFile_returnSection(fileNumber_arg);


    }

    /// <summary>
    /// Both modes clear the text, so callers set story_uiText.text after calling this.
    /// </summary>
    void Text_Image_Setting(bool is_text_arg) {
        // If Image (Ascii)
        if (is_text_arg == false) {
            // Smaller & ascii Font, Text position to Top
            story_uiText.lineSpacing = 0.5f;
            story_uiText.alignment = TextAnchor.UpperCenter;
            story_uiText.font = asciiFont;
            story_uiText.fontSize = asciiFontSize;

            imageComp.enabled = true;
            story_uiText.text = string.Empty;
        } else {        // If Text

            // Larger & regular FONT, Text position to top left
            story_uiText.lineSpacing = 1f;
            story_uiText.alignment = TextAnchor.UpperLeft;
            story_uiText.font = regFont;
            story_uiText.fontSize = regFontSize;

            imageComp.enabled = false;
            story_uiText.text = string.Empty;

            // If AR, align text to the top right
            if(PlayerPrefs.GetString("language").ToLower().Equals("ar") ) {
                // The language code is compared after lowercasing, so "AR" and "ar" both switch
                // the anchor to top right.
                story_uiText.alignment = TextAnchor.UpperRight;
            }


        }
    }

    /// <summary>
    /// Both states use x = -2000 and differ only in y: 59 shows the button grid and 859 shows the
    /// open panel. In a scene whose name does not contain InfoTerminal, nothing moves.
    /// </summary>
    void Button_vs_Panel_switch(bool buttons_arg) {
        float x;
        float y;

        if (buttons_arg) {  // Button Screen Up
            x = -2000;
            y = 59;
        }
        else {              // Panel Up
            x = -2000;
            y = 859;
        }

        if (base.gameObject.scene.name.Contains("InfoTerminal")) {
            infoStation_script.Coroutine_MoveMovingPart(x, y);
        }


    }

    // Probably not in use
    private string ConvertImageToASCII(Texture2D texture_arg) {
        // Image size
        int width = 150;

        // Instantiate and width  / height condition
        Texture2D tempTexture = Texture2D.Instantiate(texture_arg);
        TextureScale.Point(tempTexture, width, (int)((float)tempTexture.height / (float)tempTexture.width * width));
        Color[] pixels = tempTexture.GetPixels();

        string newArt = string.Empty;
        int toExceed = 0;
        // GetPixels lists rows from the bottom up. Walking backwards therefore puts the top row
        // first, but each row reads right to left. Output stops after 15000 pixels, which is 100
        // rows at width 150.
        for (int i = pixels.Length - 1; i >= 0; i -= 1) {
            toExceed++;
            if (toExceed > 15000) break;

            // Uses standard luma weights. Multiplying by 3 and dividing by 0.4 gives ramp indices
            // 0 to 7. For example, mid grey 0.5 becomes 1.5 and then 3.75, so index 3, which is
            // "-".
            float grayscale = 0.299f * pixels[i].r + 0.587f * pixels[i].g + .114f * pixels[i].b;
            grayscale *= 3;

            // Greyscale
            int toMap = (int)(grayscale / 0.4f);

            string ramp = " .,-=+*#%@";
            newArt += ramp[toMap];

            if ((i + 1) % width == 0) {
                newArt += "\n";
            }
        }

        return newArt;

    }

    /// <summary>
    /// Loops through the '&lt;'-separated frames of lock_ascii_textFile every 0.1 seconds of real
    /// time, so it keeps running while the game is paused. Only stopping the coroutine ends it.
    /// </summary>
    IEnumerator LockAsciiAnimation() {
        // Smaller & ascii Font, Text position to Top
        story_uiText.lineSpacing = 0.5f;
        story_uiText.alignment = TextAnchor.UpperCenter;
        story_uiText.font = asciiFont;
        story_uiText.fontSize = 11;
        imageComp.enabled = false;
        story_uiText.text = string.Empty;

        string tempString = lock_ascii_textFile.text;
        char[] chars1 = { '<' };
        string[] text_array = tempString.Split(chars1);

        int count = 0;

        while (true) {
            story_uiText.text = text_array[count];
            yield return new WaitForSecondsRealtime(0.1f);
            count += 1;
            // Wraps back to the first frame, so 4 frames play 0,1,2,3,0 and so on.
            if(count == text_array.Length ) {
                count = 0;
            }
        }

    }
}
