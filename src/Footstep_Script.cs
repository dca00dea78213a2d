/*
 * Places footprint sprites under each foot and plays step sounds while the player object moves.
 * Even-indexed children form the left pool and odd-indexed children the right, and each pool is
 * reused in turn. Each physics step, a foot can step if it is below the height threshold, has not
 * already stepped, and its timer has passed 0.8 seconds. A step drops the next footprint at the
 * foot and fades it. One shared timer limits sounds from both feet to one per 0.35 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Footstep_Script : MonoBehaviour
{
    public GameObject leftFoot, rightFoot;
    private GameObject player;
    /// <summary>
    /// Next footprint slot in each pool; both wrap to zero at the end of the pool.
    /// </summary>
    int currentLeft, currentRight;
    public Transform[] leftFootPrints, rightFootPrints;
    private SpriteRenderer[] leftSR, rightSR;

    public bool leftFootStepped, rightFootStepped;
    private float timer_leftFoot, timer_rightFoot;
    private float footstepTimeThresh;

    private float audioPlaybackTimeThresh, audioPlaybackTimer;
    public AudioSource[] footstepSounds_left, footstepSounds_right;

    private float footprintHeight = 0.16f;
    float footstepHeight;

    //whether or not the player is moving
    bool playerMoving;
    //player's past position.
    Vector3 playerPastPos;
    // the amount of movement on the player required for it 
    // to count as movement (i.e. tiny jiggles don't count).
    public float playerMovementDelta;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerPastPos = player.transform.position;

        // Expects an even number of children so each pool gets half; with 6 children, indices 0,
        // 2, 4 go left and 1, 3, 5 go right.
        leftFootPrints = new Transform[transform.childCount / 2];
        rightFootPrints = new Transform[transform.childCount / 2];

        leftSR = new SpriteRenderer[leftFootPrints.Length];
        rightSR = new SpriteRenderer[rightFootPrints.Length];

        for (int a = 0; a < transform.childCount; a++)
        {
            if (a % 2 == 0)
            {
                leftFootPrints[a / 2] = transform.GetChild(a);
                leftSR[a / 2] = transform.GetChild(a).GetComponent<SpriteRenderer>();
            }
            else
            {
                rightFootPrints[(a - 1) / 2] = transform.GetChild(a);
                // For odd a, a / 2 and (a - 1) / 2 give the same integer index.
                rightSR[a / 2] = transform.GetChild(a).GetComponent<SpriteRenderer>();
            }
        }

        timer_leftFoot = 0;
        timer_rightFoot = 0;
        footstepTimeThresh = 0.8f;
        footstepHeight = 0.15f;

        audioPlaybackTimeThresh = 0.35f;
        audioPlaybackTimer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate()
	{
        // Movement is measured against the position stored at the end of the previous physics
        // step.
        playerMoving = Vector3.Distance(playerPastPos, player.transform.position) > playerMovementDelta;

        if (playerMoving)
        {
            timer_leftFoot += Time.fixedDeltaTime;
            timer_rightFoot += Time.fixedDeltaTime;
            audioPlaybackTimer += Time.fixedDeltaTime;
        }
		else
		{
            // While the player stands still, the timers sit one physics step below the threshold,
            // so a grounded foot can step almost as soon as movement resumes.
            timer_leftFoot = footstepTimeThresh - Time.fixedDeltaTime;
            timer_rightFoot = footstepTimeThresh - Time.fixedDeltaTime;
        }

        if (!leftFootStepped && ( timer_leftFoot> footstepTimeThresh) )
        {
            if (leftFoot.transform.position.y < footstepHeight)
            {
                leftFootStepped = true;
                print("left foot");
                // The footprint keeps the foot's x and z but sits at a fixed height of 0.16.
                leftFootPrints[currentLeft].position = new Vector3(leftFoot.transform.position.x, footprintHeight, leftFoot.transform.position.z);
                StartCoroutine(FootstepFade(leftSR[currentLeft]));

                if (audioPlaybackTimer > audioPlaybackTimeThresh)
                {
                    // Scaling Random.value by Length - 1 and rounding gives a valid index; with
                    // four clips, indices 0 and 3 come up half as often as 1 and 2.
                    footstepSounds_left[Mathf.RoundToInt(Random.value * (footstepSounds_left.Length - 1))].Play();
                    audioPlaybackTimer = 0;
                }

                currentLeft++;
                if (currentLeft == leftFootPrints.Length)
                {
                    currentLeft = 0;
                }

                timer_leftFoot = 0;
            }
        }

        // The foot is re-armed only after it rises to the height threshold, so one ground contact
        // leaves a single footprint.
        if (leftFoot.transform.position.y >= footstepHeight)
        {
            leftFootStepped = false;
        }

        if (!rightFootStepped && timer_rightFoot > footstepTimeThresh)
        {
            if (rightFoot.transform.position.y < footstepHeight)
            {
                rightFootStepped = true;
                print("right foot");
                rightFootPrints[currentRight].position = new Vector3(rightFoot.transform.position.x, footprintHeight, rightFoot.transform.position.z);
                StartCoroutine(FootstepFade(rightSR[currentRight]));

                if (audioPlaybackTimer > audioPlaybackTimeThresh)
                {
                    audioPlaybackTimer = 0;
                    footstepSounds_right[Mathf.RoundToInt(Random.value * ((footstepSounds_right.Length - 1)))].Play();
                }

                currentRight++;
                if (currentRight == rightFootPrints.Length)
                {
                    currentRight = 0;
                }

                timer_rightFoot = 0;
            }
        }

        if (rightFoot.transform.position.y >= footstepHeight)
        {
            rightFootStepped = false;
        }

        playerPastPos = player.transform.position;
    }

	IEnumerator FootstepFade(SpriteRenderer arg)
	{
        Color footstepCol = new Color(0f, 0f, 0f, 150f / 255f);
        
        arg.color = footstepCol;
        yield return new WaitForSeconds(1f);

        // After a one-second hold at alpha 150/255, about 100 steps of 1/60 second fade the sprite
        // to clear over roughly 1.7 seconds.
        for (float i = 0; i <= 1f; i += 0.01f)
        {
            arg.color = Color.Lerp(footstepCol, Color.clear, i);
            yield return new WaitForSeconds(1 / 60f);
        }
	}

}
