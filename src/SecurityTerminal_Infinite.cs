/*
 * Adds endless-mode scoring to a SecurityTerminal on the same object. When the terminal first
 * reports unlocked, it adds one to the counter shown in infiniteTextComp and saves a new best
 * under "InfiniteCount". For the first 10 seconds it also checks for a navmesh path from the fixed
 * player start to the terminal, removing the nearest wall while no complete path exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class SecurityTerminal_Infinite : MonoBehaviour {

	SecurityTerminal terminal_script;
	public Text infiniteTextComp;
	public Text record;
	bool counted;
	CubeMover player_script;

	float clearPathTimer;
	// Use this for initialization
	void Start () {
		terminal_script = GetComponent<SecurityTerminal>();


		string s = LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.UI, 64, PlayerPrefs.GetString("language"));



		char[] splitchar = {'(', ')',' '};
		
	    // Splits the localized label on parentheses and spaces. Languages whose code contains "ar"
	    // take the last piece and all others take the first, which becomes the caption for the
	    // saved record.
	    string[] subStrings = s.Split(splitchar);
		foreach(string sub in subStrings){
			print(sub);
		}
		
		s = PlayerPrefs.GetString("language").ToLower().Contains("ar") ? subStrings[subStrings.Length-1] : subStrings[0];

		record.text=  s + ": " + PlayerPrefs.GetInt("InfiniteCount").ToString();

		player_script = FindObjectOfType<CubeMover>();
	}
	
	// Update is called once per frame
	void Update () {
		if(terminal_script.unlocked && !counted){
			// The counter text must be a plain integer or int.Parse throws; counted makes this
			// happen once per terminal.
			int infCount = int.Parse(infiniteTextComp.text) + 1;
			if(infCount>PlayerPrefs.GetInt("InfiniteCount")){
				PlayerPrefs.SetInt("InfiniteCount",infCount);
			}
			
			infiniteTextComp.text=infCount.ToString();
			counted=true;
		}

		

		if(clearPathTimer<10){
			DrawPathToPlayerStart();
		}
		clearPathTimer+=Time.deltaTime;
		
	}

	void DrawPathToPlayerStart(){
		// The path target is 2 units along -x from the terminal.
		Vector3 playerStart = new Vector3(-16, 0.68f, 0);
		UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();
		UnityEngine.AI.NavMesh.CalculatePath(playerStart, transform.position + new Vector3(-2,0,0), UnityEngine.AI.NavMesh.AllAreas, path);

		for(int i=0;i<path.corners.Length-1;i++){
			Debug.DrawLine(path.corners[i],path.corners[i+1],Color.magenta);
		}

		// Only one wall, the Wall-tagged object nearest the path's last corner, is removed per
		// call. Removal repeats each frame until the path completes or 10 seconds pass.
		if(path.status != UnityEngine.AI.NavMeshPathStatus.PathComplete && path.corners.Length > 0){
			GameObject walltodestroy = null;
			float minDist=10000;
			foreach(GameObject wall in GameObject.FindGameObjectsWithTag("Wall")){
				float distToCheck = Vector3.Distance(path.corners[path.corners.Length-1],wall.transform.position);
				if(distToCheck<minDist){
					walltodestroy = wall;
					minDist=distToCheck;
				}
			}
			
			if(walltodestroy != null){
				print("terminal wall destroyed");
				Debug.DrawLine(walltodestroy.transform.position,walltodestroy.transform.position + new Vector3(0,2,0),Color.red,10);
				DestroyImmediate(walltodestroy);
			}
		}
	}
}
