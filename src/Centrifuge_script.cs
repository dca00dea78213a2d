/*
 * Spins this object about Y. The speed eases toward spinSpeedThresh while the wire parent's power
 * is above 0.1, and toward 0 otherwise. The children tilt with the speed, and a sound replays when
 * the speed rises. Each fixed step also stores the speed, angle, audio time and cool-off into
 * history arrays sized from the camera's Input_script. InitiateRecall reads those arrays to
 * restore an earlier frame. ResetPastFrames must create the arrays before FixedUpdate writes to
 * them.
 */
using UnityEngine;
using System.Collections;

public class Centrifuge_script : MonoBehaviour {


	public float spinSpeedThresh;
	public float spinSpeedRatio;
	public float spinSpeed = 0;
	public float yAngle;

	public GameObject wireParent_Obj;
	private WIres_parent wireParent_script;

	public Transform[] children;

	/// <summary>
	/// Awake reads indices 0 to 4, so at least five entries are needed. Only the source at index 4
	/// is played.
	/// </summary>
	public GameObject[] audioFiles;
	private float whooshThresh = 0;
	public float spinAngleWhooshFrequency;

	private AudioSource whoosh1;
	private AudioSource whoosh2;
	private AudioSource whoosh3;
	private AudioSource whoosh4;
	private AudioSource airRelease1;
	private AudioSource airRelease2;
	private AudioSource clutch;
	private AudioSource grind;
	private AudioSource squeak;

	private AudioSource total;

	/// <summary>
	/// It starts high, so the first speed-up can play the sound at once.
	/// </summary>
	private float audioCoolOff = 100;

	public float audioStartSpeed;
	public float audioCoolOffThresh;

	private int pastFrames;
	
	/// <summary>
	/// Index 0 holds the oldest frame and pastFrames - 1 the newest.
	/// </summary>
	private float[] pastSpinSpeed;
	private float[] pastYAngle;
	private float[] pastAudioTime;
	private float[] pastAudioCoolOff;
	
	private float destSpinSpeed;
	private float destYAngle;
	private float destAudioTime;
	private float destAudioCoolOff;

	private bool recalling = false;
	
	private float recallFrameCount;
	
	
	private Input_script camInputScript;
	
	//previous frame's components
	private float prevSpinSpeed;



	void Awake () {

		yAngle = 0;
		wireParent_script = wireParent_Obj.GetComponent<WIres_parent> ();
		whoosh1 = audioFiles [0].GetComponent<AudioSource> ();
		whoosh2 = audioFiles [1].GetComponent<AudioSource> ();
		whoosh3 = audioFiles [2].GetComponent<AudioSource> ();
		whoosh4 = audioFiles [3].GetComponent<AudioSource> ();
	    total = audioFiles [4].GetComponent<AudioSource> ();
	}
	
	// Use this for initialization
	void Start () {
		ResetPastFrames ();

	}

	public void ResetPastFrames(){

		//Recall Stuff
		camInputScript = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Input_script>();
		recallFrameCount = camInputScript.GetRecallFrameCount ();
		pastFrames = camInputScript.GetPastFrames ();
		
		//creating variables for past frames
		pastSpinSpeed = new float[pastFrames];
		pastYAngle = new float[pastFrames];
		pastAudioTime = new float[pastFrames];
		pastAudioCoolOff = new float[pastFrames];

		// Filling with the current angle makes a recall made before the history fills keep the
		// object where it is.
		for (int i = 0; i < pastFrames; i++) {
			pastSpinSpeed[i] = 0;
			pastYAngle[i] = yAngle;
			pastAudioTime[i] = 0;
			pastAudioCoolOff[i] = audioCoolOff;
		}
	}
	// Update is called once per frame
	void Update () {
		// The angle is integrated in FixedUpdate but applied here, once per rendered frame.
		transform.localEulerAngles = new Vector3 (0, yAngle, 0);


	}

	void FixedUpdate()
	{
		if (wireParent_script.powerLevel > 0.1f) {
						// With a threshold of 100 starting from 0, the speed becomes 2 after one
						// step and about 3.96 after two.
						spinSpeed = Mathf.Lerp (spinSpeed, spinSpeedThresh, 0.02f);
				} else {
						spinSpeed = Mathf.Lerp (spinSpeed,0, 0.01f);		
				}

		yAngle += spinSpeed * Time.fixedDeltaTime;

		// The angle wraps only once it passes 2000, so 2005 becomes 205.
		if (yAngle > 2000) {
						yAngle = yAngle%360;
				}

		foreach (Transform child in children) {
						// Each child tilts about X in proportion to the absolute speed, and its
						// own Y rotation is kept.
						child.localEulerAngles = new Vector3 (Mathf.Abs(spinSpeed) * spinSpeedRatio, child.localEulerAngles.y, 0);
				}

		PlayAudio ();

		prevSpinSpeed = spinSpeed;
		StoreRecallInfo ();
	}
	
	void StoreRecallInfo()
	{
		// The newest value goes into the last slot, then everything shifts one place toward index
		// 0, and the oldest value is dropped.
		pastSpinSpeed [pastFrames - 1] = spinSpeed;
		pastYAngle [pastFrames - 1] = yAngle;
		pastAudioTime [pastFrames - 1] = total.time;
		pastAudioCoolOff [pastFrames - 1] = audioCoolOff;
		for (int p = 0; p < (pastFrames-1); p++) {
			pastSpinSpeed [p] = pastSpinSpeed [p+1];
			pastYAngle [p] = pastYAngle [p+1];
			pastAudioTime [p] = pastAudioTime [p+1];
			pastAudioCoolOff [p] = pastAudioCoolOff [p+1];
		}
	}

	void PlayAudio()
	{
		
		
		audioCoolOff += Time.fixedDeltaTime;
		// The sound plays only while the speed is rising and the cool-off has passed its
		// threshold. If it is already playing, it restarts from the beginning.
		if (spinSpeed > prevSpinSpeed && audioCoolOff > audioCoolOffThresh) {

						if (total.isPlaying) {
								total.time = 0;
				}		
					audioCoolOff = 0;
					total.Play ();	

		}

	}

	
	//Recalling
	
	public void InitiateRecall(int frameNum)
	{
		// The call is ignored while the object is inactive. frameNum indexes the history, where 0
		// is the oldest frame.
		if (gameObject.activeInHierarchy) {
						recalling = true;
						spinSpeed = pastSpinSpeed [frameNum];
						yAngle = pastYAngle [frameNum];
	
				
						if (total != null) {
								total.time = pastAudioTime [frameNum];
						}
						audioCoolOff = pastAudioCoolOff [frameNum];
		
		
	}
	}
	
	/// <summary>
	/// The loop has no yield, so all its steps run within one frame. The assignments after it set
	/// the final state.
	/// </summary>
	IEnumerator Recall(){
		
		recalling = true;
		
		destSpinSpeed = pastSpinSpeed [0];
		destYAngle = pastYAngle [0];
		destAudioTime = pastAudioTime [0];
		destAudioCoolOff = pastAudioCoolOff [0];
		
		for (float i = 0; i < recallFrameCount; i++) {
			
			spinSpeed = Mathf.Lerp (spinSpeed, destSpinSpeed, i/recallFrameCount);
			yAngle = Mathf.Lerp (yAngle, destYAngle, i/recallFrameCount);
			total.time = Mathf.Lerp (total.time, destAudioTime, i/recallFrameCount);
			audioCoolOff = Mathf.Lerp (audioCoolOff, destAudioCoolOff, i/recallFrameCount);

		}
		
		spinSpeed = destSpinSpeed;
		yAngle = destYAngle;
		total.time = destAudioTime;
		audioCoolOff = destAudioCoolOff;

		total.Play ();
		yield return new WaitForSeconds (0.1f);
		recalling = false;
	}
	
	/// <summary>
	/// The sound resumes from the time that InitiateRecall stored.
	/// </summary>
	public void ExitRecall()
	{
		if (total != null) {
			
			total.Play();
		}
		
		recalling = false;
		
	}



}
