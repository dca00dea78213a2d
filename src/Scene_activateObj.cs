using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

//this script goes into an 'empty' game object in the scene that has the lock and alarm as children
//this script finds the player's distance from the level center and activates the level's children with it

public class Scene_activateObj : MonoBehaviour {

	public Vector3 centerOffset; //arena center's offset from the center of this gameObject's transform position

	Vector3 levelCenter; //center of the level 
	float levelRadius = 45.0f; //radius in which this level is activated
	GameObject player; //player gameObject

	List <GameObject> childrenToActivate = new List <GameObject> (); //list of children to activate or deactivate
	GameObject[] childrenToActivate_array; //array version of above
	SecurityTerminal[] terminal_scripts; //terminal scripts of all the terminals in the level
	LevelEnd_continuous levelEnd; //end script of this level
	WireScript [] wire_scripts; //wire scripts of all the wires in the level

	float distance; //distance to player from the center of the level
	public bool perspectiveCam; //use perspective or orthographic camera for this level
	public Vector3 camOffset; //camera's offset when using perspective view
	Camera cam; //main camera
	CameraControl cam_control; //camera control script

    bool memoryLevel; //is this a memory level
    List <GameObject> memoryFurnitures; //list of furnitures found in this memory level
    public bool furnituresFloat = true; //furnitures float in this memory level

    bool childrenActivated; //keeps track of whether children have already been activated

	void Awake () {
        //cache memory furnitures
        if (SceneManager.GetActiveScene ().name.Contains ("memory")) {
            memoryLevel = true;
            memoryFurnitures = new List <GameObject> ();
        }

		levelCenter = transform.position + centerOffset; //set the center of the level first

		//collect objects to activate here
		foreach (Transform child in transform) {
            if (child.gameObject.name.Contains ("Enemies") || child.gameObject.name.Contains ("security") || child.gameObject.name.Contains ("turret") || child.gameObject.name.Contains ("Furnitures")) {
				childrenToActivate.Add (child.gameObject);
			}
            //cache memory furnitures
            if (child.gameObject.name.Contains ("Furnitures") && memoryLevel) {
                for (int y = 0; y < child.childCount; y ++) {
                    memoryFurnitures.Add (child.GetChild(y).gameObject);
                }
            }
		}

        //add memory float script to all children (we do this in the beginning because they gotta be activated anyway)
        if (memoryLevel && furnituresFloat) {
            StartCoroutine (Add_MemoryScript_Furnitures ());
        }

		childrenToActivate_array = childrenToActivate.ToArray(); //list to array

		terminal_scripts = GetComponentsInChildren <SecurityTerminal> (); //get terminals in this level
		levelEnd = GetComponentInChildren <LevelEnd_continuous> (); //get the end script
		wire_scripts = GetComponentsInChildren <WireScript> (); //get wire scripts

		player = GameObject.FindGameObjectWithTag ("Player"); //reference to the player

		cam = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent <Camera> (); //get the main camera
		cam_control = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent <CameraControl> (); //get camera control script
	}
	void Update () {
		
		distance = Vector3.Distance (player.transform.position, levelCenter); //find distance player from level's center

		if (distance < levelRadius) { //activate if player is close enough
			ActivateChildren (true);
		} else { //deactivate if player is far
			ActivateChildren (false);
		}
	}
	void ActivateChildren (bool arg) { //this deactivates children when player is out of focus, then reactivates children when the player comes closer

		if (arg) {
			//change the orientation of the level if this is a perspective one
			if (perspectiveCam) {
				cam.orthographic = false;
				cam_control.cameraOffset = camOffset;
			}
		} else {
			//lock up puzzles and stuff unless this is a memory level
            if (!memoryLevel) {
                ReLock ();
            }
		}

		//activate/de-activate all children first
		foreach (GameObject child in childrenToActivate_array) {
			child.SetActive (arg);
		}
        childrenActivated = arg; //set children activated bool
	}
	public void ReLock () { //called when player dies to relock all terminals

		if (terminal_scripts == null) {
			
			//if terminals are not here, find them
			terminal_scripts = GetComponentsInChildren <SecurityTerminal> ();
			levelEnd = GetComponentInChildren <LevelEnd_continuous> ();
			wire_scripts = GetComponentsInChildren <WireScript> ();
		}

		if (terminal_scripts != null) {
			foreach (SecurityTerminal terminal in terminal_scripts) {
				terminal.ReLock (); //relock all terminal scripts
			}
		}

		if (wire_scripts != null) {
			foreach (WireScript wire in wire_scripts) {
				wire.playerKilled = false; //turn this bool off
			}
		}

		if (levelEnd != null) {
			levelEnd.ReLock ();
		}
	}
	public void Lock_LevelEnd () { //lets the script lock stuff when hooked to the Jammer Prefab's end 
		if (levelEnd != null) {
			levelEnd.ReLock ();
		}
	}

	void OnDrawGizmos () {
		Gizmos.DrawWireSphere (transform.position + centerOffset, levelRadius);
	}

    IEnumerator Add_MemoryScript_Furnitures () {
        foreach (GameObject memoryItem in memoryFurnitures) {
            memoryItem.AddComponent <memory_object_Float> ();
            yield return new WaitForEndOfFrame ();
        }
    }
}
