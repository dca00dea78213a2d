/*
 * Shows a hint when the player enters this trigger. It builds a text canvas from a Resources
 * prefab, picks a font from the saved language, and types the text one letter at a time, either
 * itself or through the camera control's ShowText. After firing it disables its own collider and
 * the listed colliders and objects, so it runs once. When run, Fade_Destroy fades the text and
 * destroys the canvas and this object, but only after typing is done.
 */
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

using UnityEngine.UI;

public class Info_collider : MonoBehaviour {

    CameraControl cam_control;
    private float overviewCanvas_text_alpha = 1f;

    public string col_text;

    public BoxCollider [] boxColliders;
    public Vector3 TextOffsetPos;

    GameObject player;
    CubeMover player_script;

    public bool InstantiateCanvas;

    public Vector3 angle = new Vector3(90f, 0f, 0f);

    public int textSize = 20;

    GameObject overviewCanvas;
    Text overviewCanvas_text;
    AudioScript audioScript;

    private bool textShowed = false;

    public GameObject [] disableObjs;

    public bool levelEndText;

    public Font roboto, arial;

	void Start () {
        // Objects tagged MainCamera (with CameraControl) and Player must exist at Start, or these
        // lookups throw.
        cam_control = GameObject.FindGameObjectWithTag("MainCamera").GetComponent <CameraControl>();
        player = GameObject.FindGameObjectWithTag("Player");
        player_script = player.GetComponent<CubeMover>();

         textShowed = false;
        // Forces this box to be an enabled trigger, so OnTriggerEnter fires when the player walks
        // in.
        GetComponent<BoxCollider>().enabled = true;
        GetComponent<BoxCollider>().isTrigger = true;

        print(player);

    }
	
	void OnTriggerEnter (Collider col) {

        if (col.gameObject.tag == "Player") {

            // Each entry creates a new canvas from the overviewCanvas prefab. Its first child must
            // hold the Text.
            overviewCanvas = (GameObject)Instantiate(Resources.Load("overviewCanvas"));

            overviewCanvas_text = overviewCanvas.transform.GetChild(0).GetComponent<Text>();

            // A saved language containing "en" in any letter case selects roboto, and every other
            // value selects arial.
            if(PlayerPrefs.GetString("language").ToLower().Contains("en")) {
                overviewCanvas_text.font = roboto;
            }
            else {
                overviewCanvas_text.font = arial;
            }

            Vector3 textboxColliderPos = transform.position;

            // Level-end text is right-aligned and moved 12 units along +x, and other text moves 4
            // units along -x. For example, x = 10 becomes 22 or 6.
            if (levelEndText) {
                overviewCanvas_text.alignment = TextAnchor.MiddleRight;
                textboxColliderPos = transform.position + new Vector3(12f, 0f, 0f);
            }
            else {
                textboxColliderPos = transform.position + new Vector3(-4f, 0f, 0f); 
            }

            
            audioScript = GameObject.FindGameObjectWithTag("AudioFolder").GetComponent<AudioScript>();

            //NOTE: Can only instantiate text either here or in cam_control but not both

            if (InstantiateCanvas) {
                // Only this path uses the shifted position. The camera path gets the unshifted
                // transform position.
                StartCoroutine(ShowText(col_text, textboxColliderPos, textSize, angle, TextOffsetPos));
            }
            else {
                StartCoroutine(cam_control.ShowText(col_text, this.transform.position, textSize, angle, TextOffsetPos));
            }
            // Disabling these stops the hint from firing again. This object is skipped so the
            // typing coroutine keeps running.
            GetComponent<Collider>().enabled = false;

            foreach (BoxCollider b in boxColliders) {
                b.enabled = false;
            }

            foreach (GameObject g in disableObjs) {
                if (g != this.gameObject) { 
                g.SetActive(false);
                }
            }

            }

    }

    public IEnumerator ShowText(string text_col, Vector3 colPos, int fontSize, Vector3 angle, Vector3 offset) {
        // Height is a fixed base plus offset.y, while x and z come from colPos, so the canvas
        // hangs above the trigger.
        float textCanvasHeight = 0.099999964f + offset.y;
        Vector3 canvasPos = new Vector3(colPos.x, textCanvasHeight, colPos.z);
        overviewCanvas.GetComponent<RectTransform>().anchoredPosition3D = canvasPos;

        overviewCanvas.GetComponent<RectTransform>().eulerAngles = angle;

        // Starting at 5 means Fade_Destroy's clamp holds alpha at 0.8 for about 4.2 seconds before
        // it visibly fades.
        overviewCanvas_text_alpha = 5f;
        overviewCanvas_text.fontSize = fontSize;
        overviewCanvas_text.text = string.Empty;
        
        yield return new WaitForSeconds(Time.deltaTime);
        
        char[] charArray = text_col.ToCharArray();

        // Each pass rebuilds the first i+1 characters, so "Hi!" shows "H", "Hi", then "Hi!". Each
        // step plays a typing sound and waits two fixed steps.
        for (int i = 0; i < charArray.Length; i++) {
            char[] tempCharArray = new char[i + 1];

            for (int a = 0; a < tempCharArray.Length; a++) {
                tempCharArray[a] = charArray[a];
            }

            string inputString = new string(tempCharArray);
            
            overviewCanvas_text.text = inputString;


            audioScript.PlayTyping();

                yield return new WaitForSeconds(Time.fixedDeltaTime * 2f);
            }


        // Fade_Destroy destroys nothing until this flag is set.
        textShowed = true;

        yield return null;
    }

    /// <summary>
    /// Runs one frame's fade step, then restarts itself after yielding. It repeats every frame
    /// until the canvas and this object are destroyed.
    /// </summary>
    IEnumerator Fade_Destroy() {
        float clampedAlpha = Mathf.Clamp(overviewCanvas_text_alpha, 0f, 0.8f);
        overviewCanvas_text.color = new Color(1f, 1f, 1f, clampedAlpha);
        overviewCanvas_text_alpha -= Time.deltaTime;

        if (textShowed && clampedAlpha <= 0f ) {
            print("destroying info text");
            Destroy(overviewCanvas);
            Destroy(this.gameObject);
        }
        yield return null;
        StartCoroutine(Fade_Destroy());
    }


}
