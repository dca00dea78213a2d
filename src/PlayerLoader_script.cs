/*
 * Places the Player at the spawn point picked by the saved combinedLoadPoint, where each child of
 * this object is one spawn point indexed by its order in the hierarchy.
 */
using UnityEngine;

public class PlayerLoader_script : MonoBehaviour {
	GameObject player;

	public GameObject[] loader_objects;
	GameObject chosenLoaderObject;

	void Awake(){

		player = GameObject.FindGameObjectWithTag ("Player");
		print (PlayerPrefs.GetInt ("combinedLoadPoint"));

		// Replaces any Inspector array with the current children.
		loader_objects = new GameObject[transform.childCount];
		for (int i = 0; i < transform.childCount; i++){
			loader_objects[i] = transform.GetChild (i).gameObject;
		}
		chosenLoaderObject = loader_objects[PlayerPrefs.GetInt("combinedLoadPoint")];

		Vector3 chosenPos = chosenLoaderObject.transform.position;
		// Only X and Z come from the spawn point; the player keeps its own height. A saved index
		// at or beyond the child count throws.
		player.transform.position = new Vector3 (chosenPos.x , player.transform.position.y , chosenPos.z);
	}

	void Update(){

	}
}
