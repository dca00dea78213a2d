/*
 * Flying patrol drone that moves between waypoints, chases the player its cone collider spots, and
 * alerts the nearest enemySc bot. FixedUpdate picks a state from Enemy_Collider.playerCollide and
 * detectionTimer: it chases while the player is seen, hovers in alert until the timer runs out,
 * then patrols again, with the cone material showing the state. Each step it also spins body and
 * propellers and records position, rotation and waypoint index into a history that InitiateRecall
 * jumps back into. Chasing is confined to the x range between the two doors in the drone's own
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class drone_enemy : MonoBehaviour
{
    public GameObject prop1;
    public GameObject prop2;
    public GameObject prop3;
    public GameObject prop4;
    public GameObject cone_collider;
    public GameObject spotlight;
    GameObject player;
    MeshRenderer enemy_col_meshRenderer;
    Enemy_Collider enemy_col;
    Light light;
    float bladeAngle, bodyAngle;
    public float bladeSpeed, bodySpinSpeed;
    float patrolSpeed, chaseSpeed;
    float detectionTimer;
    public GameObject[] moveTarget;
    public Material[] mats;
    int moveTargetNum = 0;
    bool moveTargetNumInc = true;
    float moveTargetTimer = 0;
    float distToTarget;
    float targetDistThresh, targetStayTimeAmount;
    bool botNotified = false;
    GameObject[] enemies;
    enemySc[] enemies_scripts;
    float yOrigin, yFloating;
    int pastFrames;
    Vector3[] playerPastPositions;
    Vector3[] playerPastRotations;
    int[] pastMoveTargetNum;
    Vector3 destPastPosition;
    Vector3 destPastRotation;
    int destMoveTargetNum;
    bool recalling;
    float recallFrameCount;
    float playTime;
    Input_script camInputScript;
    Transform[] sameSceneDoors_trans;
    float door_entry_xPos, door_exit_xPos;

    // Use this for initialization
    void Awake()
    {
        camInputScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();
        pastFrames = camInputScript.GetPastFrames();
        recallFrameCount = camInputScript.GetRecallFrameCount();
    }
    void Start()
    {
        //set to random point between obj0 pos and obj1 pos
        TargetLoc();
        //set random blade angle and body angle
        bladeAngle = Random.Range(0, 360);
        // Integer overload, so the starting angle is a whole degree from 0 to 359.
        bodyAngle = Random.Range(0, 360);
        targetDistThresh = 0.2f;
        targetStayTimeAmount = 0.6f;
        patrolSpeed = 0.015f;
        chaseSpeed = 0.05f;
        enemy_col = cone_collider.GetComponent<Enemy_Collider>();
        enemy_col_meshRenderer = cone_collider.GetComponent<MeshRenderer>();
        light = spotlight.GetComponent<Light>();
        light.color = new Color(1, 1, 1);
        enemy_col_meshRenderer.material = mats[1];
        // Negative, so the drone starts in patrol rather than alert.
        detectionTimer = -5f;

        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        player = GameObject.FindGameObjectWithTag("Player");
        enemies_scripts = new enemySc[enemies.Length];
        for (int i = 0; i < enemies.Length; i++)
            enemies_scripts[i] = enemies[i].GetComponent<enemySc>();
        yOrigin = transform.position.y;

        ResetPastFrames();
        // Keeps the first two doorScript objects sharing this drone's scene. The scene needs at
        // least two for the x range below.
        sameSceneDoors_trans = new Transform[2];
        doorScript[] doors = FindObjectsOfType<doorScript>();
        int doorCount = 0;
        foreach (doorScript door in doors)
        {
            if (door.gameObject.scene == gameObject.scene)
            {
                sameSceneDoors_trans[doorCount] = door.transform;
                doorCount++;
            }
            if (doorCount == 2)
                break;
        }
        // Entry is the smaller door x and exit the larger, whatever order the search returned them
        // in.
        door_entry_xPos = sameSceneDoors_trans[0].position.x < sameSceneDoors_trans[1].position.x ?
        sameSceneDoors_trans[0].position.x : sameSceneDoors_trans[1].position.x;
        door_exit_xPos = sameSceneDoors_trans[0].position.x > sameSceneDoors_trans[1].position.x ?
        sameSceneDoors_trans[0].position.x : sameSceneDoors_trans[1].position.x;
    }

    public void ResetPastFrames()
    {
        camInputScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();
        pastFrames = camInputScript.GetPastFrames();
        // Every slot starts at the current pose and waypoint, so recalling before the history
        // fills leaves the drone where it was at reset.
        playerPastPositions = new Vector3[pastFrames];
        playerPastRotations = new Vector3[pastFrames];
        pastMoveTargetNum = new int[pastFrames];
        for (int i = 0; i < playerPastPositions.Length; i++)
        {
            playerPastPositions[i] = transform.position;
            pastMoveTargetNum[i] = moveTargetNum;
        }
        for (int i = 0; i < playerPastRotations.Length; i++)
        {
            playerPastRotations[i] = transform.rotation.eulerAngles;
        }
    }

    void TargetLoc()
    {
        //location x of two targets
        //location z of two objs
        //random in between 0-1
        //and then derive a random point between, and fix the yvalue
        float random0to1 = Random.Range(0f, 1f);
        // Places the drone at a random point on the segment from the first to the second waypoint,
        // keeping its own height.
        Vector3 point = Vector3.Lerp(moveTarget[0].transform.position, moveTarget[1].transform.position, random0to1);
        transform.position = new Vector3(point.x, transform.position.y, point.z);

    }
    void Update()
    {
    }
    void FixedUpdate()
    {
        detectionTimer -= Time.fixedDeltaTime;
        playTime += Time.fixedDeltaTime;
        //Check if we detect a player
        if (enemy_col.playerCollide)
        {
            enemy_col_meshRenderer.material = mats[1];
            light.color = new Color(1, 1, 1);
            //Chase player
            ChasePlayer();
            //Continue chasing for amount of time, and notify a bot near by that a player has been found
            detectionTimer = 3.5f;
            // detectionTimer was just set to 3.5, so after losing sight the drone hovers in alert
            // for 3.5 seconds of fixed time. Notifications wait until 2 seconds after start or
            // Reset.
            if (playTime > 2)
            {
                NotifyNearBot();
            }
        }
        //If no player detected on my side, and notification wears off, enter normal patrol
        else if (detectionTimer < 0)
        {
            //reassign target number to random value between 2 objects
            TargetPatrol(Time.fixedDeltaTime);
            enemy_col_meshRenderer.material = mats[0];
            light.color = new Color(1, 1, 1);

        }
        //Otherwise if notification has not worn off but still had not seen a player
        else
        {
            // Alert state: the drone doesn't move, only the material changes.
            enemy_col_meshRenderer.material = mats[2];
            light.color = new Color(1, 1, 1);
        }
        spinBodyAndBlades(Time.fixedDeltaTime);

        //Record past player position 
        playerPastPositions[playerPastPositions.Length - 1] = transform.position;
        playerPastRotations[playerPastRotations.Length - 1] = transform.eulerAngles;
        pastMoveTargetNum[pastMoveTargetNum.Length - 1] = moveTargetNum;
        // Same shift as the other histories: the newest frame goes in the last slot and index 0
        // ends up oldest.
        for (int i = 0; i < playerPastPositions.Length - 1; i++)
        {
            playerPastPositions[i] = playerPastPositions[i + 1];
            playerPastRotations[i] = playerPastRotations[i + 1];
            pastMoveTargetNum[i] = pastMoveTargetNum[i + 1];
        }
    }
    void TargetPatrol(float timeDif)
    {
        Vector3 target = new Vector3(moveTarget[moveTargetNum].transform.position.x, 0, moveTarget[moveTargetNum].transform.position.z);
        Vector3 pos = new Vector3(transform.position.x, 0, transform.position.z);
        // Height is ignored, so a waypoint above or below still counts as reached within 0.2
        // units.
        distToTarget = Vector3.Distance(target, pos);
        //if we havent gotten to our target yet
        if (distToTarget > targetDistThresh)
        {
            Vector3 target_direction = moveTarget[moveTargetNum].transform.position - transform.position;
            target_direction = new Vector3(target_direction.x, 0, target_direction.z);
            target_direction.Normalize();
            target_direction *= patrolSpeed;
            // patrolSpeed times 40 per second: 0.015 × 40 = 0.6 units per second toward the
            // waypoint.
            transform.position = transform.position + target_direction * timeDif * 40;
        }
        //we reached our target so if 2 seconds pass, go to next target
        //if we havent recorded this target being reached yet
        if (distToTarget <= targetDistThresh)
        {
            // The wait accumulates only while within 0.2 units; after 0.6 seconds there the next
            // waypoint is chosen.
            moveTargetTimer += timeDif;
            //if we stayed there for a certain amount of time
            if (moveTargetTimer > targetStayTimeAmount)
            {
                //stayed there for amound of seconds, go to next target
                moveTargetTimer = 0;
                CycleMoveTargetNum();
            }
        }
    }

    void ChasePlayer()
    {
        // Heads for the last location the cone reported, flattened to the horizontal, at 0.05
        // units per fixed step, not scaled by time.
        Vector3 direction = enemy_col.playerLastLocation - transform.position;
        direction = new Vector3(direction.x, 0, direction.z);

        direction.Normalize();
        direction *= chaseSpeed;
        // Movement only applies while x is strictly between the entry and exit door positions.
        if (transform.position.x > door_entry_xPos)
        {
            if (transform.position.x < door_exit_xPos)
                transform.position = transform.position + direction;

        }


    }

    void NotifyNearBot()
    {
        int i = 0;
        // The list is re-read on each call, so it reflects current bots; at least one Enemy must
        // exist.
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        enemies_scripts = new enemySc[enemies.Length];
        for (int j = 0; j < enemies.Length; j++)
            enemies_scripts[j] = enemies[j].GetComponent<enemySc>();
        // A hacked current choice is always replaced by the next candidate; otherwise a candidate
        // wins only if it is closer and not hacked. With A hacked, then B, then C nearer than B,
        // the choice goes A, B, C. If every bot is hacked, the last one is kept.
        GameObject min = enemies[0];
        enemySc min_script = enemies_scripts[0];
        //find nearest bot
        foreach (GameObject enemyObj in enemies)
        {
            float min_dist = Vector3.Distance(transform.position, min.transform.position);
            float i_dist = Vector3.Distance(transform.position, enemyObj.transform.position);
            if (min_script.hacked)
            {
                min = enemyObj;
                min_script = enemies_scripts[i];
            }
            else if (i_dist < min_dist && !enemies_scripts[i].hacked)
            {
                min = enemyObj;
                min_script = enemies_scripts[i];
            }
            i++;
        }

        //if bot hasnt seen the player or hasnt been notified
        if (min_script.detectionTimer < 0 || !min_script.playerLocation_known)
        {
            //then notify him of player location
            min_script.detectionTimer = min_script.detectionSpinTimeAmount * 2;
            // Only a bot that is idle or has no player location gets alerted, for twice its
            // detectionSpinTimeAmount. That way, calling this every chasing step doesn't keep
            // re-alerting it.
            min_script.lines_parent.playerLastLocation = enemy_col.playerLastLocation;
            min_script.lines_parent.LinesLengthsToFull();
        }
    }
    void spinBodyAndBlades(float timeDif)
    {
        // Alert and chase spin the body at 1.5 times bodySpinSpeed per second, patrol at 2 times.
        // Angles wrap by subtracting 360 once they pass it.
        if (detectionTimer >= 0)
            bodyAngle += bodySpinSpeed * timeDif * 1.5f;
        else
            bodyAngle += bodySpinSpeed * timeDif * 2f;
        bladeAngle += bladeSpeed * timeDif;
        if (bladeAngle > 360)
            bladeAngle = bladeAngle - 360;
        if (bodyAngle > 360)
            bodyAngle = bodyAngle - 360;
        // Sets the whole local rotation each step, so the body only turns about y.
        transform.localEulerAngles = new Vector3(0, bodyAngle, 0);
        prop1.transform.localEulerAngles = new Vector3(0, bladeAngle, 0);
        prop2.transform.localEulerAngles = new Vector3(0, bladeAngle, 0);
        prop3.transform.localEulerAngles = new Vector3(0, bladeAngle, 0);
        prop4.transform.localEulerAngles = new Vector3(0, bladeAngle, 0);
    }

    void CycleMoveTargetNum()
    {
        //always goes back and forth from 0-2-0-2
        if (moveTargetNumInc)
            moveTargetNum++;
        else
            moveTargetNum--;
        // Ping-pong over the waypoints: with three, the index runs 0, 1, 2, 1, 0, 1, 2. Stepping
        // past either end flips direction and moves two back, so at least two waypoints are
        // needed.
        if (moveTargetNum == moveTarget.Length)
        {
            moveTargetNumInc = !moveTargetNumInc;
            moveTargetNum -= 2;
        }
        if (moveTargetNum < 0)
        {
            moveTargetNumInc = !moveTargetNumInc;
            moveTargetNum += 2;
        }
    }

    public void InitiateRecall(int frameNum)
    {
        // Only active drones rewind. The cone script stays disabled with its sighting cleared
        // until ExitRecall, and frameNum must lie inside the history.
        if (gameObject.activeInHierarchy)
        {
            recalling = true;
            enemy_col.enabled = false;
            enemy_col.playerCollide = false;
            transform.position = playerPastPositions[frameNum];
            transform.eulerAngles = playerPastRotations[frameNum];
        }
    }

    IEnumerator Recall()
    {
        recalling = true;
        destPastPosition = playerPastPositions[0];
        destPastRotation = playerPastRotations[0];
        destMoveTargetNum = pastMoveTargetNum[0];
        enemy_col.enabled = false;
        enemy_col.playerCollide = false;
        for (float i = 0; i < recallFrameCount; i++)
        {

            transform.position = Vector3.Lerp(transform.position, destPastPosition, i / recallFrameCount);
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, destPastRotation, i / recallFrameCount);
            yield return new WaitForFixedUpdate();

        }
        enemy_col.enabled = true;
        enemy_col.playerCollide = false;
        moveTargetNum = destMoveTargetNum;
        recalling = false;
    }
    public void ExitRecall()
    {
        // The cone detects again, starting with no sighting.
        enemy_col.enabled = true;
        enemy_col.playerCollide = false;
        moveTargetNum = destMoveTargetNum;
        recalling = false;
    }
    public void Reset()
    {
        // Returns to the starting patrol state, with notifications held off for another 2 seconds
        // of play.
        detectionTimer = -5f;
        playTime = 0;
        enemy_col.playerCollide = false;
        enemy_col.Reset();
    }
}
