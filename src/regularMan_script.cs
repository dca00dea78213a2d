/*
 * Builds a randomized wandering pedestrian with a proximity info card. Awake writes a random
 * citizen ID and score into the card text, and puts a random shirt texture in material slot 0 and
 * a random pants color in slot 2. Update wanders the agent: once within 10 units of its goal it
 * plays idle and picks a new random point, otherwise it plays the walk clip. The card's image and
 * text fade and grow while the player is within 20 units and shrink and fade otherwise. Each value
 * is clamped every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class regularMan_script : MonoBehaviour {

    private Animator anim;
    private NavMeshAgent agent;
    private SkinnedMeshRenderer smr;

    public Material[] smrMats;

    public Texture[] shirtTextures;

    public GameObject canvas_obj;
    private RectTransform canvas_rect;

    public Image image_comp;
    public Text text_comp;

    private GameObject player;
    private static float size = 300;

    private bool showCanvasStuff;
    private float scaleVal;

    public RectTransform image_rect;
    private float image_rect_scaleVal;
    public RectTransform text_rect;
    private float text_rect_scaleVal;

    private float image_alphaVal;
    private float text_alphaVal;

    /// <summary>
    /// Floors a random float from 0–10 to an int, used as one digit of the ID.
    /// </summary>
    private int RInt() {
        return Mathf.FloorToInt(Random.Range(0f, 10f));
    }

    private void Awake() {
        anim = GetComponentInChildren<Animator>();
        agent = GetComponent<NavMeshAgent>();
        smr = GetComponentInChildren<SkinnedMeshRenderer>();

        // Produces text of the form "CITIZEN ID: d-ddd-d" followed by a line with a random 0–100
        // score.
        text_comp.text = "CITIZEN ID: " +
            RInt().ToString() + "-" + RInt().ToString() + RInt().ToString() + RInt().ToString() + "-" + RInt().ToString()
            + "\nScore: "
            + Random.Range(0.0f, 100.0f).ToString();

        Material texMat = new Material(Shader.Find("Standard"));
        texMat.mainTexture = shirtTextures[Mathf.FloorToInt(Random.Range(0f, shirtTextures.Length))];

        Material pantsMat = new Material(Shader.Find("Standard"));
        // Cases 0, 1 and 2 give black, blue and a brown pants color.
        switch (Mathf.FloorToInt(Random.Range(0f, 3f))) {
            case 0:
                pantsMat.color = new Color(0.0f, 0.0f, 0.0f);
                break;
            case 1:
                pantsMat.color = new Color(0.0f, 0.0f, 1.0f);
                break;
            case 2:
                pantsMat.color = new Color(0.403f, 0.2f, 0.0f);
                break;
        }

        // smrMats needs at least three entries; slot 1 keeps its assigned material.
        smrMats[0] = texMat;
        smrMats[2] = pantsMat;

        // The whole array is assigned so the renderer picks up the new slot 0 and 2 materials
        // together.
        smr.materials = smrMats;

        player = GameObject.FindGameObjectWithTag("Player");

        canvas_rect = canvas_obj.GetComponent<RectTransform>();

        scaleVal = 0;

        //transparency
        image_alphaVal = 0;
        text_alphaVal = 0;
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

        // Animator speed tracks the agent's speed, e.g. speed 15 plays at 1.
        anim.speed = agent.speed / 15;

        // Destination Stuff
        if (agent.remainingDistance < 10) {
            anim.Play("idle");
            PickRandomDestination();
        }
        else {
            anim.Play("walk_regularMan");
        }

        //Canvas Stuff
        if (Vector3.Distance(transform.position, player.transform.position) < 20) {
            showCanvasStuff = true;
        }
        else {
            showCanvasStuff = false;
        }

        if (showCanvasStuff) {
            // The image grows at 0.5 per second to its 97/200 cap (about 1 s); the text grows at
            // 0.1 per second to 5/200 (0.25 s).
            image_rect_scaleVal += Time.deltaTime / 2;
            text_rect_scaleVal += Time.deltaTime / 10;

            // Alphas rise at 0.5 per second, capped at 90/255 for the image and 141/255 for the
            // text, and fall at 0.2 per second.
            image_alphaVal += Time.deltaTime / 2;
            text_alphaVal += Time.deltaTime / 2;
        }
        else {
            image_rect_scaleVal -= Time.deltaTime / 3;
            text_rect_scaleVal -= Time.deltaTime / 10;

            image_alphaVal -= Time.deltaTime / 5;
            text_alphaVal -= Time.deltaTime / 5;
        }


        scaleVal = Mathf.Clamp(scaleVal, 0, 1);

        // Clamping after each change keeps values from running past the limits, so a reversal
        // starts shrinking or fading immediately.
        image_alphaVal = Mathf.Clamp(image_alphaVal, 0, 90.0f / 255.0f);
        text_alphaVal = Mathf.Clamp(text_alphaVal, 0, 141.0f / 255.0f);

        image_comp.color = new Color(1, 1, 1, image_alphaVal);
        text_comp.color = new Color(1, 1, 1, text_alphaVal);

        image_rect_scaleVal = Mathf.Clamp(image_rect_scaleVal, 0, 97.0f / 200.0f);
        text_rect_scaleVal = Mathf.Clamp(text_rect_scaleVal, 0, 5.0f / 200.0f);

        image_rect.localScale = new Vector3(image_rect_scaleVal,
                                             image_rect_scaleVal,
                                             image_rect_scaleVal);

        text_rect.localScale = new Vector3(text_rect_scaleVal,
                                             text_rect_scaleVal,
                                             text_rect_scaleVal);
    }

    private void PickRandomDestination() {
        // A point on a radius-300 sphere flattened to y = 0, e.g. (0.6,0.8,0) × 300 becomes
        // (180,0,0), so goals fall within 300 units of the origin.
        Vector3 destination = Random.onUnitSphere * size;
        agent.SetDestination(new Vector3(destination.x, 0, destination.z));
    }

}
