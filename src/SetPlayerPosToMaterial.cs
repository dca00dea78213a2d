/*
 * Each frame copies the player's world x position into the "_PlayerPos" float of every listed
 * material.
 */
using UnityEngine;

public class SetPlayerPosToMaterial : MonoBehaviour {

	// Use this for initialization
    Transform playerTrans;
    public Material[] materials;
	void Start () {
		playerTrans = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {

        foreach(Material material in materials)
            material.SetFloat("_PlayerPos", playerTrans.position.x);
	}
}
