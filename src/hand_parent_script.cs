/*
 * Drives a giant hand that chases the player from behind. Awake places it 22 to 27 units behind
 * the player on x and hides any RewindButton object. With followPlayer set, the NavMeshAgent
 * steers to the player every frame; otherwise the agent is turned off and the hand slides along +x
 * at 4.35 units per second. Every frame it also marks the player as detected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
public class hand_parent_script : MonoBehaviour
{
    public NavMeshAgent agent;

    GameObject player;
    public GameObject hand_reference;
    CubeMover player_script;

    giantHand_script[] hand_anim_scripts;
    hand_parent_script[] hand_parent_scripts;


    public bool followPlayer;
    public bool rotate = true;

    GameObject rewindButton_obj;

    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        transform.position = new Vector3(player.transform.position.x - Random.Range(22f,27f), transform.position.y, transform.position.z);

        rewindButton_obj = GameObject.Find("RewindButton");
        if(rewindButton_obj != null)
        {
            rewindButton_obj.SetActive(false);
        }
    }
    void Start ()
    {
        agent = GetComponent<NavMeshAgent>();
        player = GameObject.FindGameObjectWithTag("Player");
        player_script = player.GetComponent<CubeMover>();
        player_script.hands_present = true;


        hand_reference.transform.localPosition = new Vector3(0, -0.076f, -1f);
        hand_anim_scripts = FindObjectsOfType<giantHand_script>();
        hand_parent_scripts = FindObjectsOfType<hand_parent_script>();

        agent.SetDestination(transform.position + new Vector3(300, 0, 0));
        agent.speed = 5f;

        if(followPlayer)
        {
        }
        else
        {
            agent.enabled = false;
        }
    }
	
	void Update ()
    {
        if(followPlayer)
        {
            agent.SetDestination(player.transform.position);
            // Subtracting the parent's own angles from (0, 0, 270) offsets the parent's rotation,
            // so the hand keeps roughly the same facing as the parent turns.
            hand_reference.transform.localEulerAngles = new Vector3(0, 0, 270) - transform.localEulerAngles;
        }
        else
        {
            transform.position += new Vector3(4.35f * Time.deltaTime, 0, 0);
        }


        player_script.detected = true;
    }


    IEnumerator SpeedChange()
    {
        agent.speed = Random.Range(3f, 4.5f);

        yield return new WaitForSeconds(0.5f);

        // Each run picks a speed from 3 to 4.5, then starts a fresh copy of itself after half a
        // second.
        StartCoroutine(SpeedChange());
    }
}
