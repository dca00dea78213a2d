/*
 * Drives a settings menu whose toggles read and write PlayerPrefs keys and update matching button
 * sprites or image alpha. Start caches components, restores the master volume and the background
 * music volume from saved values, and stores a default name when none exists. Update then re-reads
 * the name, the joystick setting and the low-power flag every frame, so the display follows
 * changes made anywhere. Toggles flip 0/1 integer prefs as 1 minus the current value and pass the
 * new state to the Input_script on the main camera.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

public class MainSettingScript : MonoBehaviour {

	TouchScreenKeyboard keyboard;
	public GameObject NameObj;
	Text NameObj_text;
	public GameObject InputFieldObj;

	public Sprite audioSprite;
	public Sprite audioMuteSprite;
	public Sprite joystickSprite;
	public Sprite tapSprite;
	public Sprite BGM_Sprite;
	public Sprite BGM_Mute_Sprite;

	public GameObject audioButton;
	public GameObject joystickButton;
	public GameObject tapTouchButton;
	Image soundButtonImg;
	Image joystickButtonImg;
	Image tapTouchButtonImg;

	public Image BatteryFullImg;
	public Image BatteryLowImg;

	public Image muteButton;
	public Image slowmo_speed;
	public Image normal_speed;
	public Image music_Img_comp;

	/// <summary>
	/// Both colours are white; soundOn is opaque and soundOff is 30% alpha, reused as on/off
	/// highlights for several images.
	/// </summary>
	Color soundOn;
	Color soundOff;

	bool lowPowerMode = false;

	Input_script input_script;

	AudioSource BGM_Source;

	void Start (){

		soundOn = new Color (1, 1, 1, 1);
		soundOff = new Color (1, 1, 1, 0.3f);
		input_script = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent <Input_script>();
		NameObj_text = NameObj.GetComponent <Text>();
		joystickButtonImg = joystickButton.GetComponent <Image>();

		// Volume is stored inverted, so a missing key, read as 0, means full volume.
		AudioListener.volume = 1 - PlayerPrefs.GetFloat ("VolumeReverse");

		DetermineSoundButtonColor ();
		DetermineJoystickButtonColor ();
		DetermineSlowmoColor ();

		if (PlayerPrefs.GetString("name").Length == 0){
			DisplayRandomName ();
		}

		if (GameObject.FindGameObjectWithTag ("BGM") != null){
			BGM_Source = GameObject.FindGameObjectWithTag ("BGM").GetComponent <AudioSource>();
			// The BGM object is found by tag and may be absent; PressBGM returns early while
			// BGM_Source stays null.
			BGM_Source.volume = PlayerPrefs.GetFloat ("BGM_volume");
			DetermineBGMButtonImg ();
		}
	}


	void Update (){
		NameObj_text.text = PlayerPrefs.GetString ("name");
		DetermineJoystickButtonColor ();

		if (PlayerPrefs.GetInt("lowPowerMode") == 1){
			BatteryFullImg.color = soundOff;
			BatteryLowImg.color = soundOn;
		} else {
			BatteryFullImg.color = soundOn;
			BatteryLowImg.color = soundOff;
		}
	}

	public void SetNewName(Text newName){
		newName.text.ToUpper ();
		// Stores the name in uppercase; the Text component itself keeps the typed case.
		PlayerPrefs.SetString ("name", newName.text.ToUpper());
	}

	void DisplayRandomName(){
		PlayerPrefs.SetString ("name", "UNKNOWN");
		NameObj_text.text = "UNKNOWN";
	}

	public void ToggleInputField (){
		if (InputFieldObj.activeSelf){
			InputFieldObj.SetActive (false);
		} else {
			InputFieldObj.SetActive (true);
		}

		if (PlayerPrefs.GetString("name").Length == 0){
			PlayerPrefs.SetString ("name", "UNKNOWN");
		}
	}

	public void PressSoundButton(){
		print (AudioListener.volume);
		// The comparison is exact: any volume other than exactly 1 is treated as muted and
		// restored to 1.
		if (AudioListener.volume == 1){
			AudioListener.volume = 0;
			PlayerPrefs.SetFloat ("VolumeReverse", 1);
		} else {
			AudioListener.volume = 1;
			PlayerPrefs.SetFloat ("VolumeReverse", 0);
		}

		DetermineSoundButtonColor ();
	}

	public void PressBGM(){
		if (BGM_Source == null){
			return;
		}
		// Unmuting sets a fixed 0.3 rather than an earlier level; the saved value is what Start
		// and DetermineBGMButtonImg read.
		if (BGM_Source.volume > 0f){

			BGM_Source.volume = 0f;
			PlayerPrefs.SetFloat ("BGM_volume", 0f);
		} else {
			music_Img_comp.sprite = BGM_Sprite;
			BGM_Source.volume = 0.3f;
			PlayerPrefs.SetFloat ("BGM_volume", 0.3f);
		}

		DetermineBGMButtonImg ();
	}

	void DetermineSoundButtonColor(){
	}

	void DetermineJoystickButtonColor(){
		if (PlayerPrefs.GetInt ("joystick") == 0){
			joystickButtonImg.sprite = tapSprite;
		} else {
			joystickButtonImg.sprite = joystickSprite;
		}
	}

	void DetermineBGMButtonImg(){
		if (PlayerPrefs.GetFloat ("BGM_volume") == 0f){
			music_Img_comp.sprite = BGM_Mute_Sprite;
		} else{
			music_Img_comp.sprite = BGM_Sprite;
		}
	}

	public void SetLowPowerMode(){
		// 1 minus the stored value swaps 0 and 1; a missing key reads as 0, so the first press
		// turns low power on.
		PlayerPrefs.SetInt("lowPowerMode", 1 - PlayerPrefs.GetInt ("lowPowerMode"));
		if (PlayerPrefs.GetInt("lowPowerMode") == 1){
			lowPowerMode = true;
		} else {
			lowPowerMode = false;
		}

		if (lowPowerMode){
			float aspectRatio = (float)PlayerPrefs.GetInt("deviceWidth") / (float)PlayerPrefs.GetInt("deviceHeight");
			int newHeight = 720;
			int newWidth = Mathf.FloorToInt (newHeight / aspectRatio);
		} else {
			int width = PlayerPrefs.GetInt("deviceWidth");
			int height = PlayerPrefs.GetInt("deviceHeight");
		}

		int width_2 = PlayerPrefs.GetInt("deviceWidth");
		int height_2 = PlayerPrefs.GetInt("deviceHeight");

		input_script.lowPowerMode = lowPowerMode;

	}
		

	public void DeleteLocalData(){
		// Clears every key, including name, volumes and control settings; Update then shows an
		// empty name until one is set again.
		PlayerPrefs.DeleteAll ();
	}

	IEnumerator DeleteOnlineData(){

		string InputURL = "http://deletion.example/php/?deleteDevice=";

		WWW hs_get = new WWW (InputURL);
		yield return hs_get;
		// Success is judged only by the absence of a request error.
		if (hs_get.error != null)
		{
			print ("couldn't connect to delete");
		} else
		{
			print ("successfully deleted");
		}

	}

	public void JoyStick(){

		// Same 0/1 swap; DetermineJoystickButtonColor shows the tap sprite for 0 and the joystick
		// sprite for 1.
		PlayerPrefs.SetInt ("joystick", 1 - PlayerPrefs.GetInt ("joystick"));
		DetermineJoystickButtonColor ();

		input_script.Set_Joystick_OR_Tap ();
	}

	public void SlowMo(){
		PlayerPrefs.SetInt ("slowmo", 1 - PlayerPrefs.GetInt ("slowmo"));
		DetermineSlowmoColor ();

		// slowmo 0, the default, means automatic slow motion is on, matching the highlight
		// DetermineSlowmoColor gives it.
		if (PlayerPrefs.GetInt ("slowmo") == 0){
			input_script.autoSlowMo = true;
		} else {
			input_script.autoSlowMo = false;
		}
	}

	void DetermineSlowmoColor(){
		if (PlayerPrefs.GetInt ("slowmo") == 0){
			slowmo_speed.color = soundOn;
			normal_speed.color = soundOff;
		} else {
			slowmo_speed.color = soundOff;
			normal_speed.color = soundOn;
		}
	}

	public void LoadAdditive_SkillsScene(){
		SceneManager.LoadSceneAsync ("skillManager", LoadSceneMode.Additive);
	}

	public void Open_InfiniteLevel(){
	}

	public void ShowLeaderboard(){

	}

	public void Setting_Scene_Load(){
		// Loads by build index on top of the current scene without unloading it.
		SceneManager.LoadSceneAsync (45, LoadSceneMode.Additive);
	}
}
