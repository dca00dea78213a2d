/*
 * Implements the EventSystem pointer enter and exit interfaces, but every handler and lifecycle
 * method is empty, so it only holds two flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Gameplay_UI_script : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    public bool beingClicked = false;
    bool slowMoButton = false;

    void Awake() {
    }

    void Start () {
        }
	
	// Update is called once per frame
	void Update () {
    }

    public void OnPointerEnter (PointerEventData eventData)
	{
        
	}
    public void OnPointerExit(PointerEventData eventData) {
        }
}
