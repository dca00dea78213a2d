using UnityEngine;

public class glow_goal : MonoBehaviour {

	public Material mat;
	private MeshRenderer mr;

	private float x, y;


	// Use this for initialization
	void Start () {
		mr = GetComponent<MeshRenderer> ();
		mr.material = mat;
		x = 0;
		y = 0;
	}

	// Update is called once per frame
	void Update () {
		y += -Time.deltaTime / 4;
		mat.mainTextureOffset = new Vector2 (x, y);
	}
}
