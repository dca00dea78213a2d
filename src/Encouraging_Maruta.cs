/*
 * Runs a roadside character that, once the player comes close, downloads an image and shows it in
 * a speech bubble. Two things are read out of that image's pixels: a user name and a country code.
 * The country code picks a bundled flag picture. UpdateDontRun handles distance checks, starts the
 * download once, and drives imageLerpVal. SetColor turns that value into a staged fade-in of the
 * bubble and its contents. FetchOnlineMSG and ShowText give a second path that shows plain text
 * fetched from the server, fading it in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityStandardAssets.CinematicEffects;

public class Encouraging_Maruta : MonoBehaviour {

    GameObject player;
    float distance;

    int frameCounter;
    int frameCounterThresh = 10;

	public GameObject canvas_obj;
	public Image speechBox;
    public Text message;
    public Image imageBox_in_speechBox;

    public Image flag_image;

    [SerializeField]
    Texture2D tex;

    [SerializeField]
    Texture2D flag;

    [SerializeField]
    string flagFileName;

    CountryCodes countryCodes_script;
    bool activated;

    bool disappearTimerStarted;
    float disappearTimer;

    bool imageLoaded;
    float imageLerpVal;

    Animator anim;

    // Use this for initialization
    void Start () {
        player = GameObject.FindGameObjectWithTag("Player");
        canvas_obj.SetActive(false);
        speechBox.enabled = false;
        message.enabled = false;

        countryCodes_script = GetComponent<CountryCodes>();
        anim = GetComponentInChildren<Animator>();
        // Each instance gets a random animation speed between 0.8 and 1.2, so several characters
        // don't move in step.
        anim.speed = Random.Range(0.8f,1.2f);
    }

    void UpdateDontRun()
	{
        // The character removes itself once the player is more than 50 units past it along x.
        if (transform.position.x + 50f < player.transform.position.x)
        {
            Destroy(gameObject);
        }

        if (!activated)
        {
            frameCounter++;
            // The distance check runs only every 11th call, when frameCounter passes 10. The
            // activated flag makes sure the download starts once.
            if (frameCounter > frameCounterThresh)
            {
                frameCounter = 0;
                float dist = Vector3.Distance(transform.position, player.transform.position);
                if (dist < 5f)
                {
                    StartCoroutine(FetchOnlineImg());
                    activated = true;
                }
            }
        }

        if (imageLoaded)
        {
            float dist = Vector3.Distance(transform.position, player.transform.position);
            // Within 2 units the fade value rises at 1.5 per second, and outside that range it
            // falls at the same rate. The clamp keeps it between 0 and 1.
            if (dist < 2f)
            {
                imageLerpVal += Time.deltaTime * 1.5f;
            }
            else
            {
                imageLerpVal -= Time.deltaTime * 1.5f;
            }
        }

        imageLerpVal = Mathf.Clamp(imageLerpVal, 0f, 1f);
        SetColor(imageLerpVal);
	}

    IEnumerator FetchOnlineMSG()
    {
        WWW www = new WWW("http://game-server.example/encouragement.php?gimme=awegaweg");
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            print("error fetching encouraging text");
        }
        else
        {
            canvas_obj.SetActive(true);
            speechBox.enabled = true;
            message.enabled = true;

            message.text = www.text;
            StartCoroutine(ShowText());
            disappearTimerStarted = true;
        }
    }

    IEnumerator ShowText()
    {
        speechBox.color = Color.clear;
        message.color = Color.clear;

        // The fade is driven by frame time, so it takes about one second. The box reaches alpha
        // 0.8 and the text reaches full alpha.
        for (float f = 0f; f <= 1f; f += Time.deltaTime)
        {
            float hueColor = 1f;
            speechBox.color = new Color(hueColor, hueColor, hueColor, f * 0.8f);
            message.color = new Color(1f, 1f, 1f, f);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator FetchOnlineImg()
    {
        WWW www = new WWW("http://www.game-server.example/maruta_image_fetch.php?random=3");
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            print("error loading img");
        }
        else
        {
            // Every element starts transparent, so SetColor can fade them in from zero.
            imageBox_in_speechBox.color = Color.clear;
            speechBox.color = Color.clear;
            flag_image.color = Color.clear;
            message.color = Color.clear;

            canvas_obj.SetActive(true);
            speechBox.enabled = true;
            disappearTimerStarted = true;
            message.enabled = true;

            tex = www.texture;
            Sprite spr = Sprite.Create(www.texture, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100);
            imageBox_in_speechBox.sprite = spr;

            message.text = DecryptUserName(tex);

            // The same texture holds both the user name, along row 0, and the country code, along
            // column 0.
            StartCoroutine(LoadFlagImage(DecryptBinaryToCountryCode(tex)));

            imageLoaded = true;

            print("country code: " + DecryptBinaryToCountryCode(tex));
        }   
    }

    void SetColor(float lerpVal)
    {
        float hueColor = 1f;
        Color baseColor = new Color(hueColor, hueColor, hueColor, 1f);

        // The first half of the range fades in only the bubble, at alpha lerpVal*2. In the second
        // half the image, flag and text fade in at (lerpVal-0.5)*4, so they reach full at 0.75.
        // For example, 0.6 gives 0.4.
        if (lerpVal < 0.5f)
        {
            speechBox.color = Color.Lerp(Color.clear, baseColor, lerpVal * 2f);
        }
        else
        {
            speechBox.color = baseColor;

            float newLerpVal = (lerpVal - 0.5f) * 4f;
            imageBox_in_speechBox.color = new Color(hueColor, hueColor, hueColor, newLerpVal);
            flag_image.color = Color.Lerp(Color.clear, baseColor, newLerpVal);
            message.color = Color.Lerp(Color.clear, Color.black, newLerpVal);
        }
    }

    IEnumerator LoadFlagImage(string countryCode)
    {
        string pathStart = Application.streamingAssetsPath;
        string fileName =  pathStart + "/flags-mini/" + countryCode + ".png";
        WWW www = new WWW("file://" + fileName);



        // On Android, streaming assets are inside the package, so the path is rebuilt with the jar
        // scheme and replaces the file URL built above.
        if (Application.platform == RuntimePlatform.Android)
        {
            pathStart = Application.dataPath + "!/assets"; 
            fileName = pathStart + "/flags-mini/" + countryCode + ".png";
            www = new WWW("jar:file://" + fileName);
        }


        yield return www;

        flag = www.texture;

        // A texture 8 pixels wide is treated as a failed load. The loader starts again with "us"
        // and stops here, so that second run sets the sprite and the size itself.
        if (flag.width == 8)
        {
            StartCoroutine(LoadFlagImage("us"));
            yield break;
        }
        else
        {
            Sprite spr = Sprite.Create(flag, new Rect(0, 0, flag.width, flag.height), new Vector2(0.5f, 0.5f), 100);
            flag_image.sprite = spr;
        }

        // The width is fixed at 5 and the height follows the aspect ratio. A 16×11 flag gives an
        // aspect of about 1.45 and a height of about 3.44.
        float aspect = (float)flag.width / flag.height;
        flag_image.GetComponent<RectTransform>().sizeDelta = new Vector2(5f, 5f / aspect);
    }

    string DecryptBinaryToCountryCode(Texture2D texture)
    {
        string binaryString = string.Empty;
        // Column 0 is read upward from y = 0. Green adds a 0 bit, black adds a 1 bit, white ends
        // the read, and any other colour is skipped. For example, green, black, black, white gives
        // "011", which is 3. That number is passed to CountryCodes.
        for (int i = 0; i < texture.height; i++)
        {
            Color targPix = texture.GetPixel(0, i);

            if (targPix == Color.green)
            {
                binaryString += "0";
            }

            if (targPix == Color.black)
            {
                binaryString += "1";
            }

            if (targPix == Color.white)
            {
                break;
            }
        }
        string code = countryCodes_script.Return_CountryCode(System.Convert.ToInt32(binaryString, 2));
        return code.ToLower();
    }

    string DecryptUserName(Texture2D tex)
    {

        List<char> charList = new List<char>();
        // Reading starts at x = 1, because pixel (0,0) belongs to the code column. Each pixel's
        // red channel times 255 becomes one character code, and the first green or black pixel
        // ends the name.
        for (int i = 1; i < tex.width; i++)
        {
            Color pix = tex.GetPixel(i, 0);

            if (pix == Color.green || pix == Color.black)
            {
                break;
            }
            charList.Add((char)((int)(pix.r * 255f)));
        }

        char[] charArray = charList.ToArray();

        string result = charArray.Length > 0 ? new string(charArray) : RandomCharacters();

        // An empty name, or either of these placeholder names, is replaced by 8 random lowercase
        // letters.
        if (result == "uninitialized" || result == "devuser00000000")
        {
            result = RandomCharacters();
        }

        return result;
    }
    string RandomCharacters()
    {
        string letters = "abcdefghijklmnopqrstuvwxyz";
        string result = string.Empty;

        for (int i = 0; i < 8; i++)
        {
            result += letters[Random.Range(0, letters.Length)];
        }

        return result;
    }
}
