using UnityEngine;
using UnityEngine.UI;

public class timer : MonoBehaviour {

	private System.Double time;
	private Text text;
	private CubeMover player_script;

	// Use this for initialization
	void Start () {
		text = GetComponent<Text> ();
		player_script = GameObject.FindGameObjectWithTag("Player").GetComponent<CubeMover> ();
	}
	
	// Update is called once per frame
	void Update () {
		time = System.Math.Round(player_script.playerTimer, 2);
		text.text = time.ToString ("N2");
	}
    private void OnDestroy() {
    }
}
