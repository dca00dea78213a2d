/*
 * A spinning pickup that scales a tutorial UI panel up while the Player is inside its trigger and
 * back down after the player leaves. The scaling coroutines wait in real time, so they run even
 * while Time.timeScale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tuto_3d_item : MonoBehaviour
{
    public GameObject tuto_UI_obj;
    RectTransform tutoRect;
    float zAngle;

    bool coroutineRunning;

    GameObject player;


    // Use this for initialization
    void Start()
    {
        tutoRect = tuto_UI_obj.GetComponent<RectTransform>();
        // The panel starts at zero scale, invisible until the player arrives.
        tutoRect.localScale = Vector3.zero;

        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // Spins 75 degrees per second about z, keeps x and holds y at 0.
        zAngle += Time.deltaTime * 75;
        gameObject.transform.localEulerAngles = new Vector3(gameObject.transform.localEulerAngles.x,
                                                                0f, zAngle);

    }

    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.tag == "Player")
        {
            tuto_UI_obj.SetActive(true);

            // Stops any running grow or shrink first, so two coroutines never fight over the
            // scale.
            StopAllCoroutines();
            StartCoroutine(IncreaseTutoObjSize());
        }

    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            StopAllCoroutines();
            StartCoroutine(DecreaseTutoObjSize());
        }

    }

    IEnumerator IncreaseTutoObjSize()
    {
        coroutineRunning = true;

        // Steps 0, 0.08, and so on up to 0.96, one step about every 1/60 second, then snaps the
        // scale to exactly 1.
        for (float i = 0; i <= 1; i += 0.08f)
        {
            tutoRect.localScale = Vector3.one * i;
            yield return new WaitForSecondsRealtime(1f / 60f);
        }

        tutoRect.localScale = Vector3.one;
        coroutineRunning = false;
    }

    IEnumerator RunningChecker()
    {
        bool notClicked = true;
        while (notClicked)
        {
            if (Input.GetMouseButton(0) || Input.anyKey)
            {
                notClicked = false;
                StartCoroutine(DecreaseTutoObjSize());

            }

            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }

    IEnumerator DecreaseTutoObjSize()
    {
        coroutineRunning = true;
        // Scales down in 0.08 steps; the panel is then set to zero and switched off.
        for (float i = 1; i >= 0; i -= 0.08f)
        {
            tutoRect.localScale = Vector3.one * i;
            yield return new WaitForSecondsRealtime(1f / 60f);
        }

        tutoRect.localScale = Vector3.zero;
        tuto_UI_obj.SetActive(false);
        coroutineRunning = false;

        // Restores normal game speed when the panel closes.
        Time.timeScale = 1;

    }
}
