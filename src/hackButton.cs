/*
 * Runs the hack button on the HUD. Each frame it works out whether hacking is active (pressed)
 * from touches inside the button, the auto-hack toggle, the pause state and whether the player is
 * alive. It also starts the engage sound on the first frame of a press. ShowIcon and HideIcon are
 * called from outside to blink or dim the hack prompt icon. In Awake it gathers the
 * SecurityTerminal scripts from objects tagged Collectible.
 */
using UnityEngine;
using UnityEngine.UI;

public class hackButton : MonoBehaviour {
    public bool pressed;
    private Image image_comp;
    private RectTransform rect;
    private SecurityTerminal[] terminalScripts;
    public Sprite mobileHack, desktopHack, hackOpen;
    /// <summary>
    /// iconTimer counts up in ShowIcon, and timerChangeRate sets each half of the blink cycle in
    /// seconds.
    /// </summary>
    private float iconTimer, timerChangeRate = 0.4f;
    private Color altColor;
    private bool autoHack;
    private Image buttonImgComp;
    private UI_script parent_uiScript;
    private CubeMover player_script;

    public AudioSource hackAura, hackAuraEngage_sound;
    private bool hackAuraEngagePlayed;

    private void Awake() {
        image_comp = transform.GetChild(0).GetComponent<Image>();
        rect = GetComponent<RectTransform>();
        buttonImgComp = transform.GetChild(1).GetComponent<Image>();
        parent_uiScript = GetComponentInParent<UI_script>();

        image_comp.color = Color.clear;

        // The tag search runs twice: once to size the array and once to fill it, so both calls
        // must return the same set of objects.
        terminalScripts = new SecurityTerminal[GameObject.FindGameObjectsWithTag("Collectible").Length];
        int index = 0;
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Collectible")) {
            terminalScripts[index] = obj.GetComponent<SecurityTerminal>();
            index++;
        }

        if (Application.isMobilePlatform) {
            image_comp.sprite = mobileHack;
        }

        // Translucent white, 15% alpha, used for the dimmed icon state.
        altColor = new Color(1f, 1f, 1f, .15f);
    }

    // Use this for initialization
    void Start () {
        // Auto-hack starts on, and Toggle_Autohack flips it and returns the new state.
        autoHack = true;
        player_script = GameObject.FindGameObjectWithTag("Player").GetComponent<CubeMover>();
        onMobile = Application.isMobilePlatform;
    }

    public bool Toggle_Autohack() {
        autoHack = !autoHack;
        return autoHack;
    }

    // Update is called once per frame
    void Update () {
        foreach (SecurityTerminal script in terminalScripts) {
            if (script.unlocking) {
                break;
            }
        }

        hackAura.volume = pressed ? 1 : 0;
        // Uses the pressed value left by the previous frame, because touch input is read further
        // down. The latch makes the engage sound play once per press and re-arm when pressed turns
        // false.
        if (!hackAuraEngagePlayed && pressed) {
            hackAuraEngage_sound.time = 0;
            hackAuraEngage_sound.Play();
            hackAuraEngagePlayed = true;
        }
        if (!pressed) {
            hackAuraEngagePlayed = false;
        }
        hackAura.volume = 0;

        // Any active touch inside the button sets pressed, and a touch ending anywhere clears it.
        // Touches are read in order, so a later touch in the same frame overrides an earlier one.
        foreach (Touch touch in Input.touches) {
            if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) {
                if (RectTransformUtility.RectangleContainsScreenPoint(rect, touch.position)) {
                    pressed = true;
                }
            }
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                pressed = false;
            }
        }
        if (autoHack) {
            pressed = true;
        }

        // Runs last, so pausing (timeScale 0) or the player's death cancels both touch input and
        // auto-hack.
        if (Time.timeScale == 0 || !player_script.alive) pressed = false;

        // The button graphic is shown only in manual mode and only when the UI is not paused.
        buttonImgComp.enabled = !autoHack && !parent_uiScript.paused;
    }

    private bool onMobile;
    public void ShowIcon() {
        // Example with timerChangeRate 0.4: from 0 to 0.4 s the open sprite shows in full white,
        // from 0.4 to 0.8 s the platform hack sprite shows dimmed, and past 0.8 s the timer wraps
        // to 0. While paused the icon stays frozen.
        if (Time.timeScale > 0) {
            iconTimer += Time.deltaTime;
            if (iconTimer > timerChangeRate) {
                image_comp.sprite = onMobile ? mobileHack : desktopHack;
                image_comp.color = altColor;
            } else {
                image_comp.sprite = hackOpen;
                image_comp.color = Color.white;
            }
            if (iconTimer > timerChangeRate * 2) {
                iconTimer = 0;
            }
        }
    }
    public void HideIcon() {
        if (Time.timeScale > 0) {
            image_comp.color = altColor;
            image_comp.sprite = hackOpen;
        }
    }
}
