/*
 * Does two jobs in the jail scene. If the player dies while the combinedLoadPoint preference is 0
 * and then comes back alive, it pauses the tutorial enemy's script and NavMeshAgent for two
 * seconds while it turns the robot body to 90 degrees on y. Separately, whenever the player's x
 * lies between -106.59 and -50, it moves the first checkpoint to playerPos_moveCheckpoint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class jail_scene_robot_angle_lock : MonoBehaviour
{

    GameObject enemyBod;
    public GameObject robotBod;

    enemySc enemyScript;
    UnityEngine.AI.NavMeshAgent enemyNav;

    GameObject player;
    CubeMover player_script;
    float timer;

    public Vector3 playerPos_moveCheckpoint;
    Transform beginningCheckpoint_t;

    bool wasDead = false;

    // Use this for initialization
    void Start ()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        player_script = player.GetComponent<CubeMover>();
        beginningCheckpoint_t = GameObject.FindGameObjectWithTag("CheckpointSys").transform.GetChild(0);

        enemyBod = robotBod.transform.parent.gameObject;
        enemyScript = enemyBod.GetComponent<enemySc>();
        enemyNav = enemyBod.GetComponent<UnityEngine.AI.NavMeshAgent>();


    }

    // Update is called once per frame
    void Update ()
    {
        if(!player_script.alive)
        {
            if (PlayerPrefs.GetInt("combinedLoadPoint") == 0)
            {
                wasDead = true;
            }
        }

        // wasDead is cleared here so the turn runs once per respawn and not on every frame.
        if (wasDead && player_script.alive)
        {
            wasDead = false;
            StartCoroutine(RotateTutorialEnemyBod());
        }

        if (player.transform.position.x > -106.59f)
        {
            if (player.transform.position.x < -50)
            {
                beginningCheckpoint_t.transform.position = playerPos_moveCheckpoint;
            }
        }

    }



    IEnumerator RotateTutorialEnemyBod()
    {
        float timer = 0;
        enemyScript.enabled = false;
        enemyNav.enabled = false;

        while (timer < 2)
        {
            // Lerp clamps its factor, so once timer passes 1 the angles snap to the target for the
            // rest of the two seconds.
            robotBod.transform.localEulerAngles = Vector3.Lerp(robotBod.transform.localEulerAngles, new Vector3(0, 90, 0), timer);
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        enemyNav.enabled = true;
        enemyScript.enabled = true;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(playerPos_moveCheckpoint, 1);
    }
}
