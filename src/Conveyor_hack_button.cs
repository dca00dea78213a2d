/*
 * Gives other scripts a pressed state they can read through return_pressedState. On non-mobile
 * platforms it also starts the first level through Intro_text when Fire3 goes down.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Conveyor_hack_button : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler {

    /// <summary>
    /// The pointer callbacks set this flag, and Update replaces it every frame with Input.anyKey.
    /// </summary>
    [SerializeField]
    bool pressed;   // Ends up being the public boolean
    bool isPC;
    float pcTimer;
    public Intro_text intro_text_script;

	// Use this for initialization
	void Start () {
        isPC = !Application.isMobilePlatform;		
	}
	
	// Update is called once per frame
	void Update () {
        // Use AnyKey, doesn't need separate escape loading mechanism like scrolls
        pressed = Input.anyKey;

        // Use Fire3 which might be left alt or left ctrl
        if(isPC) {
            // GetButtonDown is true only on the frame the button goes down, so holding it calls
            // LoadFirstLevel once.
            if(Input.GetButtonDown("Fire3")) {
                intro_text_script.LoadFirstLevel();
            }
        }

	}


    // For UI clicking
    public void OnPointerDown(PointerEventData eventData) {
        pressed = true;
    }
    public void OnPointerUp(PointerEventData eventData) {
        pressed = false; 
    }
    public void OnPointerEnter(PointerEventData eventData) { }
    public void OnPointerExit(PointerEventData eventData) { }

    public bool return_pressedState() {
        return pressed;
    }

}
