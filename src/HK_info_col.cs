/*
 * Shows a one-time floating caption when the tagged Player comes near. Once the player is within 5
 * units along z, it spawns the "overviewCanvas" prefab from Resources and places it above this
 * object. It types col_text into the canvas one character at a time, then fades the text out and
 * destroys both the canvas and this object. On trigger it also disables its own collider and
 * deactivates every object in disableObjs except itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HK_info_col : MonoBehaviour {

    public string col_text;
    public int textSize;

    public Vector3 TextOffsetPos; //height
    public Vector3 angle = new Vector3(90, 0, 0);

    private GameObject overviewCanvas;
    private Text overviewCanvas_text;
    private RectTransform overviewCanvas_text_rect;

    private bool textShowed;
    private bool InstantiateCanvas = true;

    public GameObject[] disableObjs;
    private bool triggered;

    private GameObject player;

    private float overviewCanvas_text_alpha = 1.0f;

    // Use this for initialization
    void Start() {
        textShowed = false;
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update() {
        // Only the z axis is compared, so the player's x and height are ignored; triggered keeps
        // this from firing twice.
        if (Mathf.Abs(transform.position.z - player.transform.position.z) < 5 && !triggered) {
            TriggerEventPlayerCLose();
        }
    }

    void TriggerEventPlayerCLose() {
        triggered = true;

        overviewCanvas = Instantiate(Resources.Load("overviewCanvas")) as GameObject;
        // The prefab's first child must hold both the Text and its RectTransform.
        overviewCanvas_text = overviewCanvas.transform.GetChild(0).GetComponent<Text>();
        overviewCanvas_text_rect = overviewCanvas.transform.GetChild(0).GetComponent<RectTransform>();

        overviewCanvas_text_rect.sizeDelta = new Vector2(1000, 1000);
        overviewCanvas_text_rect.localScale = new Vector3(2.5f, 2.5f, 2.5f);

        if (InstantiateCanvas) {
            StartCoroutine(ShowText(col_text, transform.position, textSize, angle, TextOffsetPos));
        }

        //disable collider
        GetComponent<Collider>().enabled = false;

        foreach (GameObject obj in disableObjs) {
            // This object is skipped because deactivating it would stop the typing and fade
            // coroutines running on it.
            if (obj != gameObject) {
                obj.SetActive(false);
            }
        }
    }

    public IEnumerator ShowText(string text_col, Vector3 colPos, int fontSize, Vector3 angle, Vector3 offset) {

        // Only the offset's y is used, as the canvas height; x and z come from this object's
        // position.
        float textCanvasHeight = offset.y;

        Vector3 canvasPos = new Vector3(colPos.x, textCanvasHeight, colPos.z);

        overviewCanvas.GetComponent<RectTransform>().anchoredPosition3D = canvasPos;

        overviewCanvas.GetComponent<RectTransform>().eulerAngles = angle;

        // Starting alpha at 5 while the color is clamped to 0.8 holds the text fully shown for
        // about 4.2 seconds before the visible fade begins.
        overviewCanvas_text_alpha = 5.0f;

        overviewCanvas_text.fontSize = fontSize;
        overviewCanvas_text.text = string.Empty;

        yield return new WaitForSeconds(Time.deltaTime);

        // Each step rebuilds the first i+1 characters and waits two fixed steps, e.g. 0.04 s per
        // character at a 0.02 step.
        for (int i = 0; i < text_col.ToCharArray().Length; i++) {
            char[] tempCharArray = new char[i + 1];

            for (int j = 0; j < tempCharArray.Length; j++) {
                tempCharArray[j] = text_col.ToCharArray()[j];
            }

            string inputString = new string(tempCharArray);
            overviewCanvas_text.text = inputString;
            yield return new WaitForSeconds(Time.fixedDeltaTime * 2);
        }
        textShowed = true;

        StartCoroutine(Fade_Destroy());

        yield return null;
    }

    IEnumerator Fade_Destroy() {
        // Runs once per frame by restarting itself after yield null, lowering alpha by frame time
        // until the clamped value reaches 0 after typing is done.
        float clampedAlpha = Mathf.Clamp(overviewCanvas_text_alpha, 0, 0.8f);

        overviewCanvas_text.color = new Color(1, 1, 1, clampedAlpha);
        overviewCanvas_text_alpha -= Time.deltaTime;

        if (textShowed && clampedAlpha <= 0) {
            print("destroying info text");
            Destroy(overviewCanvas);
            Destroy(gameObject);
        }
        yield return null;

        StartCoroutine(Fade_Destroy());
    }
}
