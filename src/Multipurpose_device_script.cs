/*
 * A pickup that spins its phone model each physics step. When the Player touches its trigger, it
 * disables its collider and line, then pulls itself toward the player while shrinking and fading a
 * message, and finally deactivates.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Multipurpose_device_script : MonoBehaviour 
{
    public LineRenderer lr;
    public Text text;
    GameObject player;
    public GameObject phoneModel;
	// Use this for initialization
	void Start () 
    {
        player = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void FixedUpdate () 
    {
        phoneModel.transform.localEulerAngles += new Vector3(0.0f, 1.0f, 0.0f);
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            BoxCollider bc = GetComponent<BoxCollider>();
            bc.enabled = false;
            lr.enabled = false;
            StartCoroutine(Acquire_Device());
        }
    }

    IEnumerator Acquire_Device()
    {
        // i steps by 0.01 every 0.03 real seconds, which is roughly a hundred steps or about three
        // seconds. Because each step lerps from the current position, the pull speeds up as i
        // grows.
        for(float i=0.0f;i<=1.0f;)
        {
            transform.position = Vector3.Lerp(transform.position, player.transform.position, i);
            transform.localScale = Vector3.Lerp(Vector3.one * 10.0f, Vector3.zero, i);
            text.text = "MPD ACQUIRED";
            text.color = Color.Lerp(Color.white, Color.clear, i);
            yield return new WaitForSecondsRealtime(0.03f);
            i += 0.01f;
        }
        transform.localScale = Vector3.zero;
        gameObject.SetActive(false);
    }
}
