/*
 * Ends the game when the player reaches this object. Bloom grows as the player comes closer, and
 * entering the trigger fades the screen to white, then shows the end credits image and an exit
 * button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CinematicEffects;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Ending_Fade : MonoBehaviour {
    public Image whiteImg;
    public Image endCredits;
    public Button end_exit;
    public Bloom bloom_comp;
    GameObject player;
    BoxCollider boxCol;
    static float playerDistance = 10f;
    public float brightnessCurve = 0.3f;

    // Use this for initialization
    void Start () {
        player = GameObject.FindGameObjectWithTag("Player");
        boxCol = GetComponent<BoxCollider>();
        end_exit.onClick.AddListener(ExitToMain);
    }
	
	// Update is called once per frame
	void Update () {
        float dist = Vector3.Distance(transform.position, player.transform.position);
        if (dist < 100f)
        {
            bloom_comp.enabled = true;
            // Intensity is (10 - distance) × 0.3, clamped to 0–1.5. At 8 units that gives 0.6, at
            // 5 units or less it is 1.5, and beyond 10 units it is 0.
            bloom_comp.settings.intensity = (playerDistance - dist) * brightnessCurve;
            bloom_comp.settings.intensity = Mathf.Clamp(bloom_comp.settings.intensity, 0f, 1.5f);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            StartCoroutine(FadeToWhite());
        }
    }

    IEnumerator FadeToWhite()
    {
        // The collider is turned off first so the fade can't be started again.
        boxCol.enabled = false;
        whiteImg.gameObject.SetActive(true);
        // Alpha rises by 0.02 each frame, so each fade takes about 51 frames, whatever the frame
        // rate.
        for (float f = 0f; f <= 1f; f += 0.02f)
        {
            whiteImg.color = new Color(1f, 1f, 1f, f);
            yield return new WaitForEndOfFrame();
        }

        endCredits.gameObject.SetActive(true);
        for (float f = 0f; f <= 1f; f += 0.02f)
        {
            endCredits.color = new Color(1f, 1f, 1f, f);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(2f);
        end_exit.gameObject.SetActive(true);
    }

    void ExitToMain()
    {
        // This loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }
}
