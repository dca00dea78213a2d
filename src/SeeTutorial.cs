/*
 * Draws a fixed button near the top-left corner that opens a tutorial web page.
 */
using UnityEngine;

public class SeeTutorial : MonoBehaviour
{
    void OnGUI()
    {
        if (GUI.Button(new Rect(20f, 20f, 200f, 60f), "-- See Tutorial --\nLearn how to use Simple IK")) {
            Application.OpenURL("http://www.takohi.com/use-simple-ik-on-unity/");
        }
    }
}
