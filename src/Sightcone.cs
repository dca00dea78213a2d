/*
 * Gives a sight cone its own copy of its material, fed by a 64×64 render texture from the assigned
 * camera. It sets the cone's forward direction to +x and hands the copy to enemy_lines.
 */
using UnityEngine;

public class Sightcone : MonoBehaviour {

	public MeshRenderer mr;
    Material mat;
    public Camera cam;
    public enemy_lines enemyLines;
	// Use this for initialization
	void Start () {
        // Copying the material keeps texture and vector changes off other renderers that share the
        // original.
        mat = Instantiate(mr.material);
        RenderTexture rendTex = new RenderTexture(64, 64, 0);
        rendTex.enableRandomWrite = true;
        cam.targetTexture = rendTex;
        mat.SetTexture("_MainTex", rendTex);
        mr.material = mat;
        mat.SetVector("_ForwardDir", Vector3.right);
        enemyLines.sightconeGPU_Mat = mat;
	}
	
	// Update is called once per frame
	void Update () {

	}
}
