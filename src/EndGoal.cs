/*
 * Level exit that the player's collision code checks: Unlock marks it open, swaps child materials,
 * turns a fake door into a trigger and shows its extra objects, then rotates the pipe.
 */
using UnityEngine;
using System.Collections;

public class EndGoal : MonoBehaviour {

	private LineRenderer lr;
	private GameObject player;
	private Vector3 linePosPlayerHeight;
	public Material unlockMat;
	public GameObject pipeParent;
	public bool unlocked;
	public GameObject EndAudio_obj;
	private AudioSource endAudio;

	public bool fakeDoor;
	public GameObject[] fakeOutEnableObjects;

	void Awake()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		// Hidden here in Awake so that an Unlock in Start, or later, can show them.
		foreach (GameObject it in fakeOutEnableObjects) {
			it.SetActive (false);
		}
	}

		// Use this for initialization
	void Start () {

		if (unlocked == true) {
			Unlock ();
		}

		endAudio = EndAudio_obj.GetComponent<AudioSource>();
					
	}

	//called when requirement is met to make this end
    public void Unlock()
    {
        unlocked = true;

        foreach (MeshRenderer it in transform.GetComponentsInChildren<MeshRenderer>())
        {
            it.material = unlockMat;
        }

        if (fakeDoor)
        {
            GetComponent<BoxCollider>().isTrigger = true;
            foreach (GameObject it in fakeOutEnableObjects)
            {
                it.SetActive(true);
            }
        }

        StartCoroutine(SpinLockCyl());
    }

    public void PlayerWins()
    {
		endAudio.Play();
    }

	/// <summary>
	/// Lerps the pipe's z rotation from 0 to 180 degrees over 101 steps (i = 50 gives 90) and waits
	/// one fixedDeltaTime between steps.
	/// </summary>
	IEnumerator SpinLockCyl(){
		float count = 100f;
		float angle = 0;
		for(float i = 0; i <= count; i++){
			angle = Mathf.Lerp (0f, 180, i/count);
			pipeParent.transform.localEulerAngles = new Vector3(0,0,angle);
			yield return new WaitForSeconds (Time.fixedDeltaTime);
		}
		yield return null;
	}

    // Update is called once per frame
    void Update () {
	}

	void FixedUpdate()
	{

	}
}
