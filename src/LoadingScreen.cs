/*
 * Reads the level index saved in PlayerPrefs, adjusts the background music for a few specific
 * indices, then loads that scene asynchronously while a spinner graphic turns every frame. Awake
 * caches the level and the spinner's RectTransform before Start launches the loading coroutine, so
 * the coroutine relies on Awake having run. An index at or beyond the build scene count falls back
 * to scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour{


	public GameObject spinGraphic;
	public Text text_comp;
	RectTransform rectTrans;

	float timer;
	bool loading;
	AsyncOperation async;

	int selectedLevel;

	//load line
	public RectTransform lineTrans;
	float lineWidth = 100f;
	float lineHeight = 0.5f;
	int count = 0;
	
	void Awake(){
		// Resets the time scale so the deltaTime-driven fades below still advance if the previous
		// scene left time paused or slowed.
		Time.timeScale = 1;
		selectedLevel = PlayerPrefs.GetInt ("SelectedLevel");
		rectTrans = spinGraphic.GetComponent <RectTransform>();			

	

	}
	void Start(){
		StartCoroutine(LoadLevelStart());
	}

	IEnumerator LoadLevelStart(){

		if (GameObject.FindGameObjectWithTag ("BGM") != null){
			AudioSource bgmSource = GameObject.FindGameObjectWithTag ("BGM").GetComponent <AudioSource>();
			if (bgmSource != null){
				
				//rapid decrease if in final cut-scene
				if (selectedLevel == 51){
					// Volume drops by half a unit per second, so a volume of 0.3 reaches zero
					// after about 0.6 seconds, and the scene load waits for it.
					while (bgmSource.volume > 0f){
						bgmSource.volume -= Time.deltaTime/2f;
						yield return new WaitForEndOfFrame();
					}
				}
				
				//lower BGM after pressing play
				float lerpVal = 0f;
				float BGM_volume_float = PlayerPrefs.GetFloat ("BGM_volume");
				if (selectedLevel == 3){
					// lerpVal grows by 0.5 per second, so the music ramps from silence to the
					// saved BGM volume over about two seconds before loading begins.
					while (lerpVal <= 1f){
						lerpVal += Time.deltaTime/2f;
						bgmSource.volume = Mathf.Lerp (0f, BGM_volume_float, lerpVal);
						yield return new WaitForEndOfFrame();
					}
				}
				
				//stop BGM after watching final cut-scene
				if (selectedLevel == 50){
					Destroy (GameObject.FindGameObjectWithTag("BGM"));
				}
			}
		}
		
		print (SceneManager.sceneCountInBuildSettings + ": build scene count");
		//clamp the selected level to the amount of full levels in the game
		if (selectedLevel >= SceneManager.sceneCountInBuildSettings){
			print ("too high");
			selectedLevel = 0;
		}
		
		print ("loading level number: " + PlayerPrefs.GetInt ("combinedLoadPoint"));
		print ("loading scene: " + selectedLevel);
		async = SceneManager.LoadSceneAsync (selectedLevel);
		// Activation is allowed at once, so the new scene replaces this one as soon as loading
		// finishes; Activate_Scene sets the same flag.
		async.allowSceneActivation = true;
		yield return async;
	}

	public void Activate_Scene(){
		async.allowSceneActivation = true;
	}

	IEnumerator Dots(){
		bool truth = true;

		while(truth){
			// count cycles 0, 1, 2, 3, 0, so the text shows zero to three trailing dots, changing
			// every 0.1 seconds.
			SetText (count);
			yield return new WaitForSeconds (0.1f);
			if (count < 3){
				count ++;
			} else {
				count = 0;
			}
		}
	}

	void SetText(int count_arg){

		switch (count_arg){
			case 0: text_comp.text = "LOADING"; break;
			case 1: text_comp.text = "LOADING." ; break;
			case 2: text_comp.text = "LOADING.." ; break;
			case 3: text_comp.text = "LOADING..."; break;
		}

	}

	void Update () {
		// Turns 10 degrees per frame, so the spin speed follows the frame rate, not elapsed time.
		rectTrans.localEulerAngles -= new Vector3 (0, 0, 10);
	}
}
