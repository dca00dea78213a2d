/*
 * When the player comes within 5 units, fades an image to opaque over 1.2 seconds, writes load
 * settings to PlayerPrefs and loads scene index 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BackToMainGame : MonoBehaviour {
	
	GameObject player;

	bool loading = false;
	public Image whiteImg;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
		float dis = Vector3.Distance(transform.position, player.transform.position);
		// The loading flag stops the distance check from starting a second fade on later frames.
		if(dis < 5f && !loading)
		{
			loading = true;
			StartCoroutine(FadeToWhite_BackToMain());
		}
	}

	IEnumerator FadeToWhite_BackToMain()
	{
		float counter = 0f;

		whiteImg.gameObject.SetActive(true);

		while(counter<1.2f)
		{
			counter += Time.deltaTime;
			// Alpha equals elapsed seconds, so the image is fully opaque after about one second
			// and the loop ends at 1.2.
			whiteImg.color = new Color(0f,0f,0f,counter);

			yield return new WaitForEndOfFrame();
		}

		// Stored before the load so the next scene can read them.
		PlayerPrefs.SetInt("combinedLoadPoint",17);
		PlayerPrefs.SetInt("SelectedLevel",3);

		SceneManager.LoadScene(1);

	}
}
