/*
 * Runs a wandering figure that walks between ten fixed spots taken from the children of
 * targets_obj. Each time it arrives it picks a new random spot, unless playerFound is set. Two
 * endless coroutines give the spine, neck and arms new random poses every 0.03 to 2 seconds.
 * SetPlayerDest sends it to the player at speed 20. The Reset coroutine disables every figure's
 * collider, waits two seconds, then returns each one to a random spot at speed 2.5 with
 * playerFound cleared.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class memory_maruta : MonoBehaviour
{

    static float distThreshold = 0.1f;
    static float agent_speed_increment = 0.1f;
    static float agent_maxSpeed = 3f;

    NavMeshAgent agent;
    Animator anim;
    public GameObject r_1, r_2, r_3, l_1, l_2, l_3, spine0, spine1, spine2, neck, head;

    public GameObject targets_obj;
    Vector3[] targets = new Vector3[10];

    float speed;
    Vector3 agentPosition;
    CubeMover player_script;

    CapsuleCollider col;

    public bool playerFound = false;

    memory_maruta[] memory_maruta_scripts;

    Input_script cam_input_script;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        col = GetComponent<CapsuleCollider>();
        col.enabled = false;

        cam_input_script = FindObjectOfType<Input_script>();

        // With both flags off, the agent plans and simulates the path but does not move or turn
        // the transform itself.
        agent.updatePosition = false;
        agent.updateRotation = false;
        anim = GetComponentInChildren<Animator>();

        speed = agent_maxSpeed;


        // targets_obj needs at least ten children; only the first ten are read.
        for (int i = 0; i < targets.Length; i++)
        {
            targets[i] = targets_obj.transform.GetChild(i).transform.position;
        }

        transform.position = targets[Random.Range(0, targets.Length)];

        StartCoroutine(RandomizeSpineAngle());
        StartCoroutine(RandomizeArmAngle());

        player_script = FindObjectOfType<CubeMover>();

        memory_maruta_scripts = FindObjectsOfType<memory_maruta>();
    }
    void Update()
    {
        // Dividing by 2.5 plays the walk at its normal rate at speed 2.5. At speed 20 it plays
        // eight times faster.
        anim.speed = agent.speed / 2.5f;

        if (agent.remainingDistance > distThreshold)
        {
            // corners[1] is the next bend of the path after the current position. The y is
            // flattened so the figure turns only about the vertical axis.
            transform.LookAt(new Vector3(agent.path.corners[1].x, transform.position.y, agent.path.corners[1].z));
        }
        else
        {
            // Once playerFound is set, it stops choosing new spots and keeps its current goal.
            if(!playerFound)
                agent.SetDestination(targets[Random.Range(0, targets.Length)]);
        }

        anim.SetBool("walk", agent.remainingDistance > distThreshold);

    }
    IEnumerator RandomizeSpineAngle()
    {
        int i = 0;
        // i never changes, so this loop lasts for the object's life.
        while (i == 0)
        {
            spine0.transform.localEulerAngles = GetRangedAngle(-25, 25, -25, 25, 0, 0);
            spine1.transform.localEulerAngles = GetRangedAngle(-25, 25, -25, 25, 0, 0);
            spine2.transform.localEulerAngles = GetRangedAngle(-25, 25, -25, 25, 0, 0);
            neck.transform.localEulerAngles = GetRangedAngle(-30, 30, 0, 0, 0, 0);
            yield return new WaitForSeconds(Random.Range(0.03f, 2));
        }
    }

    IEnumerator RandomizeArmAngle()
    {
        int i = 0;
        while (i == 0)
        {
            // Example: r_1 gets a y angle from -55 to 0 and a z angle from -45 to 45, while l_1
            // mirrors it with y from 0 to 55.
            r_1.transform.localEulerAngles = GetRangedAngle(0, 0, -55, 0, -45, 45);
            r_2.transform.localEulerAngles = GetRangedAngle(0, 0, -80, 0, 0, 0);
            r_3.transform.localEulerAngles = GetRangedAngle(0, 0, 0, 0, -90, 0);
            l_1.transform.localEulerAngles = GetRangedAngle(0, 0, 0, 55, -45, 45);
            l_2.transform.localEulerAngles = GetRangedAngle(0, 0, 0, 80, 0, 0);
            l_3.transform.localEulerAngles = GetRangedAngle(0, 0, 0, 0, 0, 90);
            yield return new WaitForSeconds(Random.Range(0.03f, 2));
        }

    }
    Vector3 GetRangedAngle(float x1, float x2, float y1, float y2, float z1, float z2)
    {
        Vector3 angle = new Vector3(Random.Range(x1, x2), Random.Range(y1, y2), Random.Range(z1, z2));
        return angle;
    }

    private void OnDrawGizmos()
    {

    }

    public void SetPlayerDest()
    {
        agent.SetDestination(player_script.gameObject.transform.position);
        agent.speed = 20;
    }
    private void OnCollisionEnter(Collision col)
    {

    }

    public void SetPosition()
    {
        // Disabling the agent before the move and enabling it after makes the agent start again
        // from the new position.
        agent.enabled = false;
        transform.position = targets[Random.Range(0, targets.Length)];
        agent.enabled = true;

    }

    IEnumerator Reset()
    {
        foreach (memory_maruta mm in memory_maruta_scripts)
        {
            mm.col.enabled = false;
        }

        yield return new WaitForSeconds(2);

        foreach (memory_maruta mm in memory_maruta_scripts)
        {
            mm.playerFound = false;
            mm.agent.speed = 2.5f;
            mm.SetPosition();
            mm.col.enabled = true;
        }
    }
}
