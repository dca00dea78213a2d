/*
 * Gives every child mesh renderer one shared material. An endless coroutine then switches each
 * renderer on only while the tagged player is within 100 units of it, checking a few renderers per
 * frame.
 */
using UnityEngine;
using System.Collections;

public class All_Mesh_to_RenderTexture : MonoBehaviour {
	// meshrenderers are collected into an array when put on script enable
	private MeshRenderer[] allMR;
		
	// put material for render texture in, the same one that is in the renderTexture component.
	public Material renderMat;
	
	// GameObject that we want to see
	private GameObject player;

	public GameObject WavyFloor;

	void Start() {	
		player = GameObject.FindGameObjectWithTag("Player");
		
		// set the mat of the meshrederer to the same as that in the rendertexture mat		
		allMR = GetComponentsInChildren<MeshRenderer>() ;
		foreach (MeshRenderer r in allMR) {
			r.material = renderMat;
		}

		StartCoroutine(Enable_Disable_Mesh());
	}

	void Update() {
	}

	IEnumerator Enable_Disable_Mesh() {
		bool hello = true;
		while (hello) {
			int count = 0;
			foreach (MeshRenderer mr in allMR) {
				float distance = Vector3.Distance (player.transform.position, mr.gameObject.transform.position);
				if (distance < 100) {
					mr.enabled = true;
				} else {
					mr.enabled = false;
				}
				
				count++;
				// Yielding after every tenth renderer spreads out each pass: with 35 renderers it
				// pauses after 10, 20 and 30, then once more at the end, so a full sweep takes
				// four frames.
				if (count % 10 == 0) {
					yield return new WaitForEndOfFrame();
				}
			}
			yield return new WaitForEndOfFrame();
		}

	}
}
