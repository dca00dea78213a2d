/*
 * A trigger that reacts when the Player enters. It shows the optional particle object, starts the
 * camera glitch for glitchTimer seconds and, two seconds later, moves the player to this object's
 * position plus teleport_destination. With graveyard set, the collider turns solid, the TrippyArea
 * event starts, and this component is disabled after the teleport. With disableSelfAfter set, the
 * whole object is switched off after the teleport.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

public class smoke_and_glitch : MonoBehaviour
{
    public GameObject particleSys;
    Input_script cam_input_script;
    public float glitchTimer = 2f;
    /// <summary>
    /// Shared by every instance, and counted in scaled time by WaitForSeconds.
    /// </summary>
    private static float secondsToTeleport = 2f;

    public Vector3 teleport_destination;

    private GameObject player;
    private CubeMover player_script;
    private NavMeshAgent player_agent;

    public bool disableSelfAfter;
    public bool graveyard;

    public TrippyArea trippyArea_script;

    void Start()
    {
        cam_input_script = FindObjectOfType<Input_script>();

        player = GameObject.FindGameObjectWithTag("Player");
        player_script = player.GetComponent<CubeMover>();
        player_agent = player.GetComponent<NavMeshAgent>();

        // The particle object is optional and stays hidden until the trigger fires.
        if(particleSys != null)
        particleSys.SetActive(false);

    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (particleSys != null)
                particleSys.SetActive(true);

            cam_input_script.StartGlitch_Coroutine(glitchTimer);
            StartCoroutine(TeleportPlayerToPosition());

            if(graveyard)
            {
                // From here on the volume blocks the player instead of acting as a trigger.
                GetComponent<BoxCollider>().isTrigger = false;
                trippyArea_script.Start_TriggerEvent();
            }
            

        }
    }

    IEnumerator TeleportPlayerToPosition()
    {
        yield return new WaitForSeconds(secondsToTeleport);

        //-------------------------------stop chase when teleporting player----------------

        player_script.enabled = false;
        // The mover and the NavMeshAgent are switched off while the transform is set, so neither
        // moves the player back, and they are switched on again once it has moved.
        player_agent.enabled = false;

        //-------teleport player------
        player.transform.position = transform.position + teleport_destination;
        //----------------------

        player_script.enabled = true;
        player_agent.enabled = true;

        //--------------------------

        if (disableSelfAfter)
        {
           GetComponent<BoxCollider>().enabled = false;
            gameObject.SetActive(false);
        }

        if(graveyard)
        {
            GetComponent<smoke_and_glitch>().enabled = false;
        }

    }

    private void OnDrawGizmos()
    {
        // Editor marker: a 3-unit cube at the teleport target.
        Gizmos.DrawCube (transform.position + teleport_destination,Vector3.one * 3);
    }
}
