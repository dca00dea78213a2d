/*
 * Runs a snow level's screen fades: a white cover fades out at the start, then once the player
 * reaches the end marker the cover fades to black and the loading screen loads with level 0
 * selected.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SnowLevel_FadeInOut : MonoBehaviour
{
    public Image endWhite;
    public GameObject endPosObj;

    // Use this for initialization
    void Start ()
    {
        endWhite.gameObject.SetActive(true);
        endWhite.color = Color.white;
        StartCoroutine(StartFade());
    }

    // Update is called once per frame
    void Update ()
    {
	}

    IEnumerator StartFade()
    {
        yield return new WaitForSecondsRealtime(2);
        {
            // Alpha falls by 0.005 per step at about 60 steps a second, so the fade takes roughly
            // 3.3 seconds.
            for (float i = 1; i >= 0; i -= 0.005f)
            {
                endWhite.color = new Color(1, 1, 1, i);
                yield return new WaitForSecondsRealtime(1f / 60f);
            }
        }
        endWhite.color = Color.clear;
        endWhite.enabled = false;

        float playerDistToEnd = 100;
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Vector3 endPos = endPosObj.transform.position;
        // Checks the Player-tagged object's distance to the end marker 30 times a second until it
        // is within 3 units.
        while (playerDistToEnd > 3)
        {
            playerDistToEnd = Vector3.Distance(endPos, player.transform.position);
            yield return new WaitForSecondsRealtime(1f / 30f);
        }

        // The image comes back while still fully transparent, so nothing shows until the black
        // fade begins.
        endWhite.enabled = true;
        yield return new WaitForSecondsRealtime(5);
        {
            for (float i = 0; i <= 1; i += 0.005f)
            {
                endWhite.color = new Color(0, 0, 0, i);
                yield return new WaitForSecondsRealtime(1f / 60f);
            }
        }
        yield return new WaitForSecondsRealtime(1f);
        PlayerPrefs.SetInt("SelectedLevel", 0);
        UnityEngine.SceneManagement.SceneManager.LoadScene("loadingScreen");
    }
}
