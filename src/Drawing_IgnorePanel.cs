/*
 * Shows through the public hovering flag whether the pointer is over this UI element. The flag is
 * set on pointer enter and cleared on exit, so other code can poll it.
 */
using UnityEngine;
using UnityEngine.EventSystems;	// Import This To Use Click, Enter events

public class Drawing_IgnorePanel : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	public bool hovering;

	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        
    }

    public void OnPointerEnter(PointerEventData eventData) {			// When mouse hovers over
		hovering = true;
    }

	public void OnPointerExit(PointerEventData eventData) {
		hovering = false;
	}

}
