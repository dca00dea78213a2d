/*
 * Tuning panel for three enemy values stored in PlayerPrefs under "patrolSpeed", "chaseSpeed" and
 * "hackSpeed". Start loads the sliders, Update shows the stored values to two decimals, and the
 * setters copy slider values back into PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugSlider : MonoBehaviour {

	public GameObject slider1;
	public GameObject slider2;
	public GameObject slider3;
	public GameObject text1;
	public GameObject text2;
	public GameObject text3;

	private Slider slider1_comp;
	private Slider slider2_comp;
	private Slider slider3_comp;

	private Text text1_comp;
	private Text text2_comp;
	private Text text3_comp;

	public GameObject introScreenbot;

	void Start(){
		slider1_comp = slider1.GetComponent<Slider> ();
		slider2_comp = slider2.GetComponent<Slider> ();
		slider3_comp = slider3.GetComponent<Slider> ();

		slider1_comp.value = PlayerPrefs.GetFloat ("patrolSpeed");
		slider2_comp.value = PlayerPrefs.GetFloat ("chaseSpeed");
		slider3_comp.value = PlayerPrefs.GetFloat ("hackSpeed");

		text1_comp = text1.GetComponent<Text> ();
		text2_comp = text2.GetComponent<Text> ();
		text3_comp = text3.GetComponent<Text> ();

		SetDefault ();
	}

	/// <summary>
	/// GetFloat gives 0 for a missing key, so any value that is missing or zero is replaced by its
	/// default; Update runs this every frame, so a slider moved to 0 snaps back.
	/// </summary>
	private void SetDefault()
	{
		if (PlayerPrefs.GetFloat ("patrolSpeed") == 0) {
			PlayerPrefs.SetFloat ("patrolSpeed", 0.7f);
			slider1_comp.value = PlayerPrefs.GetFloat ("patrolSpeed");
		}
		if (PlayerPrefs.GetFloat ("chaseSpeed") == 0) {
			PlayerPrefs.SetFloat ("chaseSpeed", 2.65f);
			slider2_comp.value = PlayerPrefs.GetFloat ("chaseSpeed");
		}
		if (PlayerPrefs.GetFloat ("hackSpeed") == 0) {
			PlayerPrefs.SetFloat ("hackSpeed", 15f);
			slider3_comp.value = PlayerPrefs.GetFloat ("hackSpeed");
		}
	}

	void Update(){

		SetDefault ();
		text1_comp.text = PlayerPrefs.GetFloat ("patrolSpeed").ToString("N2");
		text2_comp.text = PlayerPrefs.GetFloat ("chaseSpeed").ToString("N2");
		text3_comp.text = PlayerPrefs.GetFloat ("hackSpeed").ToString("N2");
		// The panel's children are shown only while two or more touches or Left Shift are held,
		// and introScreenbot is shown the rest of the time.
		if (Input.touchCount >= 2 || Input.GetKey (KeyCode.LeftShift)) {
			introScreenbot.SetActive (false);
			for(int i = 0; i < transform.childCount; i++){
				transform.GetChild (i).gameObject.SetActive (true);
			}
		} else {
			introScreenbot.SetActive (true);
			for(int i = 0; i < transform.childCount; i++){
				transform.GetChild (i).gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// These only store the current slider value; nothing in this class calls them.
	/// </summary>
	public void SetPatrolSpeed(){
		PlayerPrefs.SetFloat ("patrolSpeed", slider1_comp.value);
	}
	public void SetChaseSpeed(){
		PlayerPrefs.SetFloat ("chaseSpeed", slider2_comp.value);
	}
	public void SetHackSpeed(){
		PlayerPrefs.SetFloat ("hackSpeed", slider3_comp.value);
	}
}
