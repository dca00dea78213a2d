/*
 * At start, routes the assigned camera's output into the given render texture and enables that
 * camera.
 */
using UnityEngine;

public class SetRenderTexture : MonoBehaviour {

	// Use this for initialization
    public Camera cam;
    public RenderTexture renderTexture;

	void Start () {

        cam.targetTexture = renderTexture;
        cam.enabled = true;

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
