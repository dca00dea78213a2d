/*
 * Shows or hides a wall by giving every listed mesh renderer and collider the same enabled value,
 * so a hidden wall neither draws nor blocks.
 */
using UnityEngine;

public class Boss_Level_Wall: MonoBehaviour {

	GameObject player;
	CubeMover player_script;

	public MeshRenderer[] mr_group;

	public Collider[] colliders;

	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
		player_script = player.GetComponent<CubeMover> ();
	}

	void Update () {
	}

	public void EnableDisableWall(bool enabool){
		foreach (MeshRenderer mr in mr_group) {
			mr.enabled = enabool;
		}
		foreach (Collider coll in colliders) {
			coll.enabled = enabool;
		}
	}
}
