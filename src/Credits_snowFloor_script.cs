/*
 * Fades the floor material to black while timeScale is 0 and back to white otherwise. The rate is
 * 2 per second, so a full fade takes about half a second.
 */
using UnityEngine;

public class Credits_snowFloor_script : MonoBehaviour {
    public Material mat;
    public MeshRenderer mr;
    float colorVal = 1.0f;

    // Use this for initialization
    void Start () {
        mr.material = mat;
    }
	
	// Update is called once per frame
	void Update () {
        
        mat.color = new Color(colorVal, colorVal, colorVal);
        colorVal = Mathf.Clamp(colorVal, 0, 1);

        if (Time.timeScale == 0) {
            // Unscaled time is needed here because deltaTime is zero while the game is paused.
            colorVal -= Time.unscaledDeltaTime * 2f;
        } else {
            colorVal += Time.unscaledDeltaTime * 2.0f;
        }

        
	}
}
