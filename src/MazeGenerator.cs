/*
 * Fills a rectangle with copies of a template wall on a regular grid, each shifted slightly and
 * turned 0 or 90 degrees, then after 500 physics steps frees the rigidbody constraints of every
 * object tagged Wall.
 */
using UnityEngine;

public class MazeGenerator : MonoBehaviour {

	public GameObject wall;

	int counter;

	public int x0;
	public int x1;
	public int y0;
	public int y1;

	public int xSpace;
	public int ySpace;
	// Use this for initialization
	void Start () {
		
		// Instantiate copies the inactive state, which is why each copy is activated below.
		wall.SetActive (false);
		GenerateMaze ();
	}

	void GenerateMaze (){
		for (int x = x0; x < x1; x += xSpace){
			for (int y = y0; y < y1; y += ySpace){

				GameObject newWall = Instantiate (wall);
				// The integer Range overload returns -2, -1, 0 or 1, never 2.
				float randomFloat = Random.Range (-2, 2);
				float randomFloat2 = Random.Range (-2, 2);
				newWall.transform.position = new Vector3 (x + randomFloat, newWall.transform.position.y, y + randomFloat2);
				// Range(0, 2) gives 0 or 1, so the turn is 0 or 90 degrees.
				newWall.transform.eulerAngles = new Vector3 (0f, Mathf.Floor (Random.Range(0,2)) * 90f, 0f);
				newWall.SetActive (true);
				newWall.transform.parent = transform;
			}
		}
	}

	void FixedUpdate(){
		counter ++;

		// Runs once, after about 10 seconds with the default 0.02 s fixed step.
		if (counter == 500){
			GameObject[] gos = GameObject.FindGameObjectsWithTag("Wall");
			foreach (GameObject go in gos)
			{
				go.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			}
		}
	}
}
