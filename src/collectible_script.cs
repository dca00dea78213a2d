/*
 * Serves two roles, chosen by whether the object has a Button. In a menu it shows a tape as
 * unlocked or locked from PlayerPrefs and plays its clip. In a level it spins, marks its tape
 * collected on player contact, and unlocks the End object when it is the last Collectible.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class collectible_script : MonoBehaviour
{
    Vector3 rotateAngle;
    float rotateSpeed;
    public int tapeNumber;
    string tapeString, tempTapeNumString;
    bool UIMode = false;
    public AudioClip clip;
    GameObject endPyramid;
    CameraControl camControl;

    // Use this for initialization
    void Awake()
    {
        Init();
        if (!UIMode)
        {
            endPyramid = GameObject.FindGameObjectWithTag("End");
            camControl = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraControl>();
        }
    }
    public void Init()
    {
        tempTapeNumString = tapeNumber.ToString();
        tapeString = "tape_" + tempTapeNumString;
        //if button is present, set UI to true
        if (GetComponent<Button>())
            UIMode = true;
        //get player pref of the tape number
        if (UIMode)
        {
            Text tempText = transform.GetChild(0).GetComponent<Text>();
            // A key never set reads as 0, so uncollected tapes show LOCKED.
            if (PlayerPrefs.GetInt(tapeString) == 1)
            {
                GetComponent<Button>().interactable = true;
                tempText.color = new Color(1, 1, 1);
                tempText.text = "#" + tempTapeNumString;
            }
            else
            {
                GetComponent<Button>().interactable = false;
                tempText.color = new Color(0.5f, 0.5f, 0.5f);
                tempText.text = "LOCKED";
            }
        }

        if (!UIMode)
        {
            tapeNumber = SceneManager.GetActiveScene().buildIndex;
            rotateAngle = new Vector3(0, 1, 0);
            rotateSpeed = 1.0f;
        }
        // In a level, tapeNumber is the scene's build index and the key uses one less. Collecting
        // in build index 3 writes "tape_2", the key a menu button with tapeNumber 2 checks.
        tempTapeNumString = (tapeNumber - 1).ToString();
        tapeString = "tape_" + tempTapeNumString;
    }
    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        // In menu mode rotateAngle stays zero, so only level pickups turn, one degree per fixed
        // step about y.
        transform.Rotate(rotateAngle * rotateSpeed);
    }

    //For in-game collectibles
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            PlayerPrefs.SetInt(tapeString, 1);
            // The count still includes this object, so 1 means this is the last tape in the scene.
            int tape_count = GameObject.FindGameObjectsWithTag("Collectible").Length;
            if (tape_count == 1)
            {
                endPyramid.GetComponent<EndGoal>().Unlock();
            }
            Destroy(this.gameObject);
        }
    }

    public void PlayTape()
    {
        GameObject tapePlayer = GameObject.FindGameObjectWithTag("TapePlayer");
        tapePlayer.GetComponent<AudioSource>().clip = clip;
        tapePlayer.GetComponent<AudioSource>().volume = 1;
        tapePlayer.GetComponent<AudioSource>().time = 0;
        tapePlayer.GetComponent<AudioSource>().Play();
    }
}
