/*
 * Plays a random "pose" animation state at start and again on the first frame. It then recounts
 * frames toward a random threshold and, each time the threshold passes, switches pose with a 20%
 * chance.
 */
using UnityEngine;

public class SkellyBallet : MonoBehaviour
{



    float counter;
    float counterThresh;
    Animator anim;

    CubeMover player_script;
    bool started=false;
    // Use this for initialization
    void Start()
    {
		anim = GetComponent<Animator>();
        // Only the first wait is a plain frame count; later waits are set from the current frame
        // time.
        counterThresh = Random.Range(500f,1000f);
        ChangePose();

        player_script = GameObject.FindGameObjectWithTag("Player").GetComponent<CubeMover>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!started){
            ChangePose();
            started=true;
        }
        counter++;
        if (counter > counterThresh)
        {
            counter = 0;
            if(Random.value>0.8f)
                ChangePose();

            // Dividing seconds by deltaTime turns 10–20 seconds into frames at the current rate;
            // at 0.02 s per frame that is 500–1000 frames.
            counterThresh = Random.Range(10f/Time.deltaTime,20f/Time.deltaTime);
        }
    }

    void ChangePose()
    {
        // Rounding a value from 0 to 6 gives pose0 to pose6, with pose0 and pose6 half as likely
        // as the rest.
        string poseToPlay = "pose"+ Mathf.RoundToInt(Random.Range(0.0f,6.0f));

        anim.Play(poseToPlay);


    }
}
