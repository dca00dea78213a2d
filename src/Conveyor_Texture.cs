/*
 * Scrolls a material's texture along V at 4 units per second, which moves the belt pattern.
 * Randomize_Angles gives each child a random yaw.
 */
using UnityEngine;

public class Conveyor_Texture : MonoBehaviour {
    public Material mat;
    float offsetY;
    float speed;

	// Use this for initialization
	void Start () {
        speed = 4;
	}
	
	// Update is called once per frame
	void Update () {
        offsetY += Time.deltaTime * speed;
        // The offset is set on the material asset itself, so every renderer that shares it scrolls
        // together.
        mat.mainTextureOffset = new Vector2(0, offsetY);

       
	}

    public void Randomize_Angles() { 
        for(int i = 0; i < transform.childCount; i++) {
            // The value is rounded to whole degrees, so the yaw can be any whole number from 0 to
            // 270, not only a multiple of 90.
            transform.GetChild(i).localEulerAngles = new Vector3(0, Mathf.Round(Random.value * 3 * 90), 0);

        }
    }
}
