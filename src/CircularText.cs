/*
 * Lays out child UI elements in a circle of radius 20 around this element. The whole circle turns
 * 20 degrees per second of unscaled time, so it keeps turning while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircularText : MonoBehaviour {
    RectTransform rect;
    float zVal;

    RectTransform[] rect_children;
    Text[] text_children;

    void Start () {
        rect = GetComponent<RectTransform>();
        rect_children = GetComponentsInChildren<RectTransform>();
        text_children = GetComponentsInChildren<Text>();

        // The array holds this object's own RectTransform at index 0 plus every active descendant,
        // so the loop starts at 1 but the circle is split into Length slots. With 3 children there
        // are 4 slots, 90 degrees apart, and the 0-degree slot stays empty.
        float iterValue_x = (Mathf.PI * 2) / (rect_children.Length);
        float baseDistFromParent = 20.0f;

        for (int i = 1; i < rect_children.Length; i++)
        {
            rect_children[i].anchoredPosition = new Vector2(
                Mathf.Sin(iterValue_x * i) * baseDistFromParent,
                Mathf.Cos(iterValue_x * i) * baseDistFromParent
                );
            // Each element is rotated by its own angle on the circle.
            rect_children[i].localEulerAngles = new Vector3(
                0f,
                0f,
                (iterValue_x * i) * Mathf.Rad2Deg
                );
        }
    }

    void Update () {
        zVal += Time.unscaledDeltaTime * 20f;
        rect.localEulerAngles = new Vector3(0f, 0f, zVal);
    }
}
