/*
 * Drives the player's Animator from its NavMeshAgent. At rest it shows idle, and while moving it
 * picks walk or run from Input_script's input flag, with speed scaled to agent speed. When the
 * player is not alive it shows death. During recall it uses unscaled time and sets walk speed from
 * how fast the recall slider moves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class baby_maruta_animation : MonoBehaviour {

	private Animator anim;
	private NavMeshAgent agent;
	private CubeMover playerScript;
	private Rigidbody rbd;
	private bool idlePlayed = false;


	[SerializeField] private float walkAnimSpeed;
	[SerializeField] private float runAnimSpeed;

	private Input_script input_script;

	private bool gettingUp;
	private bool playGetUpAnimAtStart;
	private bool GettingUpAnimPlayed;


	private float prevFrameSliderVal = 1f;
	private Slider recallSliderComp;
	private int sliderFrameCount;

	[SerializeField] private float scrollingSpeed;

	void Start () {
		anim = GetComponent<Animator>();
		agent = GetComponentInParent<NavMeshAgent> ();
		playerScript = GetComponentInParent<CubeMover> ();
		rbd = playerScript.gameObject.GetComponent<Rigidbody>();
		walkAnimSpeed = 4.5f;
		runAnimSpeed = 6.8f;
		input_script = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Input_script> ();

		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh save also sets this.
		if (PlayerPrefs.GetInt ("combinedLoadPoint") == 0) {playGetUpAnimAtStart = true;}

		// The slider is found as child 21 of the UI-tagged object, so reordering those children
		// changes which object is read.
		recallSliderComp = GameObject.FindGameObjectWithTag ("UI").transform.GetChild(21).GetComponent<Slider> ();
	}
	
	void Update () {

		if (playerScript.alive) {
			// idlePlayed makes idle start once per life; the death branch clears it.
			if (idlePlayed == false) {anim.Play ("idle");  idlePlayed = true;}


			if (input_script.recalling == true) {
				anim.updateMode = AnimatorUpdateMode.UnscaledTime;
				anim.SetInteger ("walk", 1);
				// Rate is the slider change per unscaled second, taken as absolute so backward
				// scrubbing also animates. For example, a change of 0.01 over 0.02 s gives 0.5 and
				// an anim.speed of 5.
				scrollingSpeed = ReturnScrollingSpeed (Time.unscaledDeltaTime);
				anim.speed = Mathf.Abs(scrollingSpeed * 10f);
				SetPrevFrameSliderVal ();
			} else {

				anim.updateMode = AnimatorUpdateMode.Normal;

				if (agent.velocity.magnitude == 0) {
					anim.SetInteger ("walk", 0);
					anim.speed = 1f;
				} else {
					if (input_script.inputScript_detected == true) {
						anim.SetInteger ("walk", 2);
						// Speed is normalized so an agent speed of 6.8 plays the run clip at 1x.
						anim.speed = agent.speed / runAnimSpeed;
					} else {
						anim.SetInteger ("walk", 1);
						anim.speed = agent.speed / walkAnimSpeed;
					}
				}

			}
		}

		if (playerScript.alive == false) {
			anim.Play ("death");
			idlePlayed = false;
		}
	}

	public void GetUp() {
		gettingUp = false;
	}

	IEnumerator gettingUpCounter() {
		gettingUp = true;

		float timer = 0;

		agent.enabled = false;

		transform.localPosition = new Vector3(0f, -0.4f, 0f);

		while (timer < 3.2f) {
			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		transform.localPosition = new Vector3(0f, -0.58f, 0f);
		playGetUpAnimAtStart = false;

		gettingUp = false;

		agent.enabled = true;

	}

	public bool return_gettingUpBool() {
		return gettingUp;
	}

	private float ReturnScrollingSpeed(float deltaTime) {
		return (recallSliderComp.value - prevFrameSliderVal) / deltaTime;
	}

	private void SetPrevFrameSliderVal() {
		prevFrameSliderVal = recallSliderComp.value;
	}

	public Animator Return_Animator() {
		return anim;
	}
}
