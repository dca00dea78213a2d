/*
 * Shows up to 20 saved doodles as buttons and opens one into an enlarged view with a text
 * "diagnosis" read from its pixels. Start wires up the buttons, loads
 * persistentDataPath/doodles/N.png one file per frame and plays a scale-up animation. Clicking a
 * button grows it and scales the diagnosis panel in. Clicking it, or the panel, again shrinks it
 * back. QuitScene sets a PlayerPrefs flag, loads build scene 10 additively and unloads this scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class LocalDoodles_Canvas : MonoBehaviour
{

    /// <summary>
    /// Number of doodle slots. File i.png feeds button i, which is child i+1 of this transform.
    /// </summary>
    static int imgCount = 20;

    RectTransform[] buttonRects;
    Button[] buttonComps;
    Image[] button_imgs;
    Vector2 buttonSize_orig;
    Vector2 clickedButtonPosition;
    Vector2 maxSize;

    public RectTransform diagnosisPanel_rectTrans;
    public Text diagnosisText;
    public Text percentageText;
    Vector3 diagnosisPanel_fullSize;
    public TextAsset mentalConditions;
    string[] mentalConditions_array;

    List<Button> blankButtons = new List<Button>();
    GameObject clickedButton;
    List<Texture2D> raw_texture = new List<Texture2D>();

    public GameObject quitButton;
    void Awake()
    {
        // Scene 10 is unloaded on entry and loaded again on quit, so the two scenes take turns.
        if (SceneManager.GetSceneByBuildIndex(10).isLoaded)
        {
            SceneManager.UnloadSceneAsync(10);
        }
    }
    // Use this for initialization
    void Start()
    {

        buttonRects = new RectTransform[imgCount];
        buttonComps = new Button[imgCount];
        button_imgs = new Image[imgCount];
        // Child 0 is skipped, so children 1 to 20 are the buttons.
        for (int i = 1; i < imgCount + 1; i++)
        {
            buttonRects[i - 1] = transform.GetChild(i).GetComponent<RectTransform>();
            buttonComps[i - 1] = transform.GetChild(i).GetComponent<Button>();
            button_imgs[i - 1] = transform.GetChild(i).GetComponent<Image>();
            buttonComps[i - 1].onClick.AddListener(Button_Click);
        }

        clickedButtonPosition = new Vector2(-260f, 0f);
        buttonSize_orig = buttonRects[0].sizeDelta;

        int width_stretch = 450;
        // 450 wide at 16:9 gives 253.125, truncated to 253. Button_Click compares against this
        // exact size to tell whether a button is enlarged.
        int height_stretch = (int)(width_stretch / (16f / 9f));
        maxSize = new Vector2(width_stretch, height_stretch);
        StartCoroutine(Set_LocalImages_To_ImgComp());

        StartCoroutine(StartUp_Animation(true));

        diagnosisPanel_rectTrans.gameObject.SetActive(false);
        diagnosisPanel_fullSize = diagnosisPanel_rectTrans.localScale;
        // The panel shares the click handler, so clicking it acts on the last clicked button.
        diagnosisPanel_rectTrans.GetComponent<Button>().onClick.AddListener(Button_Click);
        percentageText.text = string.Empty;

        char[] delims = new char[] { '\n' };
        // One condition per line. Start_Diagnosis indexes this array with values read from pixels.
        mentalConditions_array = mentalConditions.text.Split(delims);

    }

    // Update is called once per frame
    void Update()
    {

    }


    IEnumerator Set_LocalImages_To_ImgComp()
    {
        if (!Directory.Exists(Application.persistentDataPath + "/doodles/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/doodles/");
        }
        for (int i = 0; i < button_imgs.Length; i++)
        {
            string fileName = Application.persistentDataPath + "/doodles/" + i.ToString() + ".png";
            if (File.Exists(fileName))
            {
                byte[] bytes;
                bytes = File.ReadAllBytes(fileName);

                // LoadImage resizes the texture to the file's own dimensions, so 256x256 is only
                // the starting size.
                Texture2D tempTex = new Texture2D(256, 256);
                tempTex.LoadImage(bytes);
                // Each branch adds exactly one texture, so raw_texture lines up with the button
                // indices that Start_Diagnosis uses.
                raw_texture.Add(tempTex);

                // A picture with no pure black pixel is treated as blank, and its button is
                // disabled and remembered.
                if (Check_BlankPicture(tempTex))
                {
                    blankButtons.Add(buttonComps[i]);

                    buttonComps[i].interactable = false;
                }
                else
                {
                    Texture2D tempTexCrop = new Texture2D(256, 144);

                    for (int j = 0; j < tempTexCrop.width; j++)
                    {
                        for (int k = 0; k < tempTexCrop.height; k++)
                        {
                            // Copies the middle rows into a 16:9 sprite. For a 256-high image the
                            // offset is (256-144)/2 = 56, so rows 56 to 199 are kept.
                            tempTexCrop.SetPixel(j, k, tempTex.GetPixel(j, k + ((tempTex.height - tempTexCrop.height) / 2)));
                        }
                    }
                    tempTexCrop.Apply();
                    Sprite tempSprite = Sprite.Create(tempTexCrop, new Rect(0, 0, tempTexCrop.width, tempTexCrop.height), new Vector2(.5f, .5f));

                    button_imgs[i].sprite = tempSprite;

                    buttonComps[i].interactable = true;
                }
                // Yields after each file that was found, spreading the loading over frames.
                yield return null;
            }
            else
            {

                buttonComps[i].interactable = false;
                print("error: " + fileName);

                // A missing slot gets an empty file and a blank 256x256 placeholder texture, and
                // its button stays disabled.
                FileStream newFile = File.Create(Application.persistentDataPath + "/doodles/" + i.ToString() + ".png");
                newFile.Close();
                raw_texture.Add(new Texture2D(256, 256));
            }

        }

    }

    void Button_Click()
    {
        // Stops every coroutine on this component first, so a new click does not overlap an
        // earlier resize.
        StopAllCoroutines();
        bool isButton = false;
        for (int i = 0; i < buttonRects.Length; i++)
        {
            if (buttonRects[i] == EventSystem.current.currentSelectedGameObject.GetComponent<RectTransform>())
            {
                isButton = true;
                break;
            }
        }
        print(EventSystem.current.currentSelectedGameObject.name);
        if (isButton)
        {
            clickedButton = EventSystem.current.currentSelectedGameObject;
        }
        clickedButton.transform.SetAsLastSibling();
        diagnosisPanel_rectTrans.transform.SetAsLastSibling();

        // A button already at maxSize shrinks back to its original size and the position saved
        // when it grew. Otherwise its current position is saved and it grows toward (-240, 0).
        if (clickedButton.GetComponent<RectTransform>().sizeDelta == maxSize)
        {
            StartCoroutine(GraduallyChangeButtonSize(clickedButton.GetComponent<RectTransform>(), maxSize, buttonSize_orig, clickedButton.GetComponent<RectTransform>().anchoredPosition, clickedButtonPosition, true));
        }
        else
        {
            clickedButtonPosition = clickedButton.GetComponent<RectTransform>().anchoredPosition ;
            StartCoroutine(GraduallyChangeButtonSize(clickedButton.GetComponent<RectTransform>(), buttonSize_orig, maxSize, clickedButton.GetComponent<RectTransform>().anchoredPosition, new Vector2(-240f, 0f), false));
        }
    }

    bool Check_BlankPicture(Texture2D pic)
    {
        bool blank = true;

        for (int i = 0; i < pic.width; i++)
        {
            for (int j = 0; j < pic.height; j++)
            {
                // The break leaves only the inner loop over rows.
                if (pic.GetPixel(i, j) == Color.black)
                {
                    blank = false;
                    break;
                }
            }
        }

        return blank;
    }

    /// <summary>
    /// enlarged means the button is at full size and is now being shrunk. The quit button is shown
    /// only in that case.
    /// </summary>
    IEnumerator GraduallyChangeButtonSize(RectTransform clickedButtonRect, Vector2 startSize, Vector2 endSize, Vector2 startPos, Vector2 endPos, bool enlarged)
    {
        quitButton.SetActive(enlarged);

        // When growing, the diagnosis for the clicked slot starts in parallel, and every other
        // non-blank button is disabled.
        if (!enlarged)
        {
            int index = 0;
            for (int i = 0; i < buttonRects.Length; i++)
            {
                if (buttonRects[i] == clickedButtonRect)
                {
                    index = i;
                    break;

                }
            }
            StartCoroutine(Start_Diagnosis(clickedButtonRect.GetComponent<Image>().sprite.texture, index));
        }

        if (!enlarged)
        {
            foreach (Button buttons in buttonComps)
            {
                if (clickedButtonRect.gameObject != buttons.gameObject)
                {
                    if (!blankButtons.Contains(buttons))
                    {
                        buttons.interactable = enlarged;
                    }
                }
            }
        }

        if (!enlarged)
        {
            diagnosisPanel_rectTrans.gameObject.SetActive(true);
        }

        Vector3 diagStart, diagEnd;
        diagnosisPanel_rectTrans.gameObject.SetActive(true);
        if (enlarged)
        {
            diagStart = Vector3.one;
            diagEnd = Vector3.zero;

        }
        else
        {
            diagStart = Vector3.zero;
            diagEnd = Vector3.one;
        }
        // Steps i by 0.1 with 10 ms real-time waits, so the time scale does not slow the
        // animation. The float sum can stop short of 1, so the end values are assigned after the
        // loop.
        for (float i = 0f; i <= 1f; i += 0.1f)
        {

            diagnosisPanel_rectTrans.localScale = Vector3.Lerp(diagStart, diagEnd, i);
            clickedButtonRect.sizeDelta = Vector2.Lerp(startSize, endSize, i);
            clickedButtonRect.anchoredPosition = Vector2.Lerp(startPos, endPos, i);
            yield return new WaitForSecondsRealtime(0.01f);

        }
        diagnosisPanel_rectTrans.localScale = diagEnd;
        if (enlarged)
        {
            diagnosisPanel_rectTrans.gameObject.SetActive(false);
        }

        clickedButtonRect.sizeDelta = endSize;
        clickedButtonRect.anchoredPosition = endPos;

        // Other non-blank buttons are re-enabled only after the shrink finishes.
        if (enlarged)
        {
            foreach (Button buttons in buttonComps)
            {
                if (clickedButtonRect.gameObject != buttons.gameObject)
                {
                    if (!blankButtons.Contains(buttons))
                    {
                        buttons.interactable = enlarged;
                    }
                }
            }
        }
    }

    public void QuitScene()
    {
        PlayerPrefs.SetInt("comingFromDoodles", 1);
        StartCoroutine(StartUp_Animation(false));
    }

    IEnumerator StartUp_Animation(bool starting_arg)
    {
        // Includes this object's own RectTransform, so the whole canvas content scales together.
        RectTransform[] rect_children = GetComponentsInChildren<RectTransform>();
        float timer = 0f;
        // Opening scales up from 0 and closing scales down from 1, in steps of 0.1 every 30 ms for
        // about ten steps.
        float lerpVal = starting_arg ? 0f : 1f;

        if (!starting_arg)
        {
            if (!SceneManager.GetSceneByBuildIndex(10).isLoaded)
            {
                // Scene 10 is loaded before this scene unloads at the end of the animation.
                SceneManager.LoadSceneAsync(10, LoadSceneMode.Additive);
            }
        }
        while (timer < 1f)
        {
            float scaleVal = lerpVal;
            foreach (RectTransform rect in rect_children)
            {
                rect.localScale = Vector3.one * scaleVal;
            }
            timer += 0.1f;
            lerpVal += starting_arg ? 0.1f : -0.1f;
            yield return new WaitForSecondsRealtime(0.03f);
        }

        foreach (RectTransform rect in rect_children)
        {
            rect.localScale = starting_arg ? Vector3.one : Vector3.zero;
        }
        if (!starting_arg)
        {
            SceneManager.UnloadSceneAsync(gameObject.scene);
        }
    }

    IEnumerator Start_Diagnosis(Texture2D texture, int index_arg)
    {

        percentageText.text = string.Empty;

        // Plays a waiting message with 1, 2, 3, 1 and then 2 dots over five rounds, 0.1 s per dot.
        for (int i = 0; i < 5; i++)
        {
            diagnosisText.text = LocalizationManager.LocalizeWord_ByInt(PlayerPrefs.GetString("language"), 52);
            for (int j = 0; j < (i % 3) + 1; j++)
            {
                diagnosisText.text += ".";
                yield return new WaitForSecondsRealtime(.1f);
            }

        }

        string analysis = "<b>" + LocalizationManager.LocalizeWord_ByInt(PlayerPrefs.GetString("language"), 49) + "</b>" + "\n\n";
        diagnosisText.text = analysis;
        percentageText.text = "\n\n";

        yield return new WaitForEndOfFrame();
        for (int i = 1; i <= 6; i++)
        {
            // Pixels (1,1) to (6,1) each pick one line from their own block of ten: red times 10
            // gives the offset within block i-1. Red 0.35 at i=3 gives 3 + 20 = 23. Green times
            // 100 is the percentage shown.
            int tenTimes_pixelVal = (int)(raw_texture[index_arg].GetPixel(i, 1).r * 10f) + ((i - 1) * 10);
            int percentage_pixelVal = (int)(raw_texture[index_arg].GetPixel(i, 1).g * 100f);

            analysis += mentalConditions_array[tenTimes_pixelVal] + ": \n";

            diagnosisText.text = analysis;
            percentageText.text += percentage_pixelVal.ToString() + "%\n";


            yield return new WaitForEndOfFrame();
        }

        string result = "\n<b><i>" + LocalizationManager.LocalizeWord_ByInt(PlayerPrefs.GetString("language"), 51) + "</i></b>";
        diagnosisText.text = analysis + result;

    }

}
