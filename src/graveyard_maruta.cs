/*
 * Twitches the neck and three spine joints to new random angles every 0.05 to 0.08 seconds. After
 * Start_ClumpUpToPlayer is called, a coroutine also slides the object toward the player each frame
 * and turns it to face them on the y axis only.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class graveyard_maruta : MonoBehaviour {

    public GameObject neckJoint_obj;
    public GameObject spine2_obj;
    public GameObject spine1_obj;
    public GameObject spine_obj;

    GameObject player;

    float timer = 0;
    float timerThresh = 0.05f;

    void Start ()
    {
		
	}

	void Update ()
    {
        timer += Time.deltaTime;
		if(timer > timerThresh)
        {
            // The threshold is picked again each time, so the twitches come at uneven intervals.
            timerThresh = Random.Range(0.05f,0.08f);
            NeckJointGlitch();
            timer = 0;
        }
	}

    void NeckJointGlitch()
    {
        neckJoint_obj.transform.localEulerAngles = new Vector3(Random.Range(20f, 40f), 0, Random.Range(-15f, 15f));
        spine2_obj.transform.localEulerAngles = new Vector3(Random.Range(0f, 10f), Random.Range(-10f, 10f), Random.Range(-5f, 5f));
        spine1_obj.transform.localEulerAngles = new Vector3(Random.Range(0f, 10f), Random.Range(-10f, 10f), Random.Range(-5f, 5f));
        spine_obj.transform.localEulerAngles = new Vector3(Random.Range(0f, 10f), Random.Range(-10f, 10f), Random.Range(-5f, 5f));
    }

    public void Start_ClumpUpToPlayer()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine(ClumpUpToPlayer());
    }

    IEnumerator ClumpUpToPlayer()
    {

        float lerpVal = 0;

        Vector3 rotateAngle = UnityEngine.Random.onUnitSphere;
        Vector3 heightVec = new Vector3(0, Random.Range(1f, 2f), 0);

        // lerpVal never changes inside the loop, so the loop runs until the coroutine stops or the
        // object is destroyed.
        while(lerpVal > -1f)
        {
            Vector3 dirToPlayer = (player.transform.position - transform.position).normalized;

            // Each frame moves the object a twentieth of a unit, whatever the frame time.
            transform.position += dirToPlayer / 20;
            transform.LookAt(player.transform);
            // Zeroing x and z keeps the body upright when the player is higher or lower.
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
            yield return new WaitForEndOfFrame();
        }

    }
}
