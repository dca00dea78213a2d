/*
 * Trigger volume that reports player contact. Enter and stay set playerCollide, store the player's
 * position and restart a 0.5 second timer, and exit clears the flag at once.
 */
using UnityEngine;
using System.Collections;

public class Enemy_Collider : MonoBehaviour {
    private Ray r;
	private Vector3 dir;
	private GameObject player;

	public Vector3 playerHeadOffset;
	public Vector3 colliderLocOffset;

	public bool playerRay;
	public bool playerCollide;
	public bool playerDetected;

	public Vector3 playerLastLocation;

	private RaycastHit hit = new RaycastHit();

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");

		playerRay = false;
		playerCollide = false;
		

	}
	
	// Update is called once per frame
	void Update () {
       
	}

	void OnTriggerEnter(Collider collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			playerCollide = true;
			playerLastLocation = collision.gameObject.transform.position;

			// StopAllCoroutines cancels the pending clear, so the flag stays true until 0.5
			// seconds after the last contact.
			StopAllCoroutines();
			StartCoroutine(UpdatePlayerCollide());
		}
	}
	IEnumerator UpdatePlayerCollide()
	{
		yield return new WaitForSeconds(0.5f);
		playerCollide = false;
	}

	void OnTriggerStay(Collider collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			playerCollide = true;
			playerLastLocation = collision.gameObject.transform.position;

			StopAllCoroutines();
			StartCoroutine(UpdatePlayerCollide());
		}
	}
	public void Reset()
    {
		playerCollide = false;
    }

	void OnTriggerExit(Collider collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			// Clears playerCollide at once, without waiting for the timer.
			StopAllCoroutines();
			playerCollide = false;
		}
	}
}
