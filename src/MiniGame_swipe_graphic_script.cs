/*
 * Shows a swipe hint after 1.5 seconds without interaction, sliding the image right across -50..50
 * and wrapping back. Interacted_HideTutorial hides it and restarts the wait. Unscaled time keeps
 * it moving while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGame_swipe_graphic_script : MonoBehaviour 
{
    RectTransform rect;
    Image imageComp;
    [SerializeField]float touchedTimer;
    float leftEdge;
    float rightEdge;
    float xPos = -20.0f;
    float yPos = -50.0f;

    void Start()
    {
        rect = GetComponent<RectTransform>();
        imageComp = GetComponent<Image>();
        imageComp.enabled = false;
        leftEdge = -50.0f;
        rightEdge = 50.0f;
    }

    void Update()
    {
        touchedTimer += Time.unscaledDeltaTime;
        if(touchedTimer > 1.5f)
        {
            imageComp.enabled = true;
            rect.anchoredPosition = new Vector2(xPos, yPos);
            // At 100 units per second, one sweep from -50 to 50 takes one second.
            xPos += Time.unscaledDeltaTime * 100.0f;
            if(xPos > rightEdge)
            {
                xPos = leftEdge;
            }
        }
    }

    public void Interacted_HideTutorial()
    {
        xPos = leftEdge;
        touchedTimer = 0.0f;
        imageComp.enabled = false;
    }
}
