/*
 * Builds and rebuilds a random level and carries or resets the player's skills between levels.
 * Start builds the first level; touching this trigger saves the current skill values and rebuilds,
 * while a dead player causes a delayed rebuild with skills reset to 1. RandomGeneration locks
 * player control, swaps the level objects, finds the new player and writes the saved skill values
 * into it. For ten seconds after each rebuild starts, Update keeps removing the wall nearest the
 * end of a broken path until a path from the fixed start point to the exit exists.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using System.Collections;

public class Teleporter : MonoBehaviour {
    public Vector3 destination;
    public float levelRadius;
    public GameObject editObjects;
    public Edit_boxes edit_boxes_script;
    private CubeMover player_script;
    /// <summary>
    /// Keeps a single DeathRegen running while the player stays dead; it clears 1.5 seconds after
    /// that rebuild begins.
    /// </summary>
    private bool regenerating;

    public Image BlackFade;

    public Text terminalCount;

    /// <summary>
    /// These values are written onto the player that each rebuild creates: copied from the player
    /// on exit, or reset on death.
    /// </summary>
    private float hackLevel, rewindLevel, slowmoLevel, timer;

    /// <summary>
    /// Seconds since the latest rebuild began; reset at the start of RandomGeneration.
    /// </summary>
    private float levelClearPathTimer;

    public Transform dottedArea;

	// Use this for initialization
	void Start () {
        StartCoroutine(RandomGeneration(true));
	}
	
	// Update is called once per frame
	void Update () {
	    // player_script stays null until the first rebuild has found the player, so nothing is
	    // checked before that.
	    if (player_script != null && !regenerating && !player_script.alive) {
            regenerating = true;
            StartCoroutine(DeathRegen());
        }
        // At 60 frames per second the ten-second window gives about 600 passes, and each pass
        // removes at most one wall.
        if (levelClearPathTimer < 10.0f) {
            ClearPathForPlayer();
        }
        levelClearPathTimer += Time.deltaTime;
    }

    void OnTriggerEnter(Collider col) {
        // The skill values are read now, before the rebuild replaces the player.
        if (col.gameObject.tag == "Player") {
            PlayerSkills skillScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerSkills>();
            hackLevel = skillScript.hackLevel;
            rewindLevel = skillScript.rewindLevel;
            slowmoLevel = skillScript.slowmoLevel;
            timer = skillScript.timer;
            StartCoroutine(RandomGeneration(false));
        }
    }
    
    IEnumerator DeathRegen() {
        yield return new WaitForSeconds(1.5f);
        terminalCount.text = "0";

        PlayerSkills skillScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerSkills>();
        // Death discards progress: every skill level goes back to 1 and the timer to 0.
        hackLevel = 1;
        rewindLevel = 1;
        slowmoLevel = 1;
        timer = 0f;

        StartCoroutine(RandomGeneration(false));
        // The flag stays set until the rebuild has had time to create a living player, so the dead
        // one cannot trigger a second rebuild.
        yield return new WaitForSeconds(1.5f);
        regenerating = false;
    }

    IEnumerator RandomGeneration(bool atStart) {
        levelClearPathTimer = 0.0f;

        // Player input and movement are locked, and the agent walks toward dottedArea during the
        // one-second pause.
        if (!atStart) {
            Input_script inputScript = FindObjectOfType<Input_script>();
            inputScript.enabled = false;
            CubeMover cubeMover = FindObjectOfType<CubeMover>();
            cubeMover.enabled = false;
            
            cubeMover.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(dottedArea.position);
            // Realtime waiting keeps this pause one second even when Time.timeScale is lowered.
            yield return new WaitForSecondsRealtime(1.0f);
        }

        editObjects.SetActive(true);
        // Each stage gets its own end-of-frame wait, so its changes land before the next stage
        // runs.
        yield return new WaitForEndOfFrame();

        if (!atStart) {
            edit_boxes_script.DeleteObjects();
        }
        yield return new WaitForEndOfFrame();

        edit_boxes_script.Randomize();
        yield return new WaitForEndOfFrame();

        edit_boxes_script.InstantiateObjects();
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        // The player is looked up again after instancing, so the death check in Update watches the
        // new player.
        player_script = playerObj.GetComponent<CubeMover>();
        yield return new WaitForEndOfFrame();

        editObjects.SetActive(false);

        PlayerSkills skillScript = playerObj.GetComponent<PlayerSkills>();
        skillScript.hackLevel = hackLevel;
        skillScript.rewindLevel = rewindLevel;
        skillScript.slowmoLevel = slowmoLevel;
        skillScript.timer = timer;
        yield return new WaitForEndOfFrame();

        // One immediate pass, before the Update passes, that can open a blocked exit.
        ClearPathForPlayer();
    }

    /// <summary>
    /// Turns off camera control and the player's agent for a frame while the camera moves to the
    /// player plus its offset, then turns both back on.
    /// </summary>
    IEnumerator TeleportPlayer() {
        GameObject cameraObj = GameObject.FindGameObjectWithTag("MainCamera");
        CameraControl camControl = cameraObj.GetComponent<CameraControl>();

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        UnityEngine.AI.NavMeshAgent playerAgent = player.GetComponent<UnityEngine.AI.NavMeshAgent>();

        camControl.enabled = false;
        playerAgent.enabled = false;
        yield return new WaitForEndOfFrame();

        Vector3 difference = destination - player.transform.position;
        cameraObj.transform.position = player.transform.position + camControl.cameraOffset;
        yield return new WaitForEndOfFrame();

        camControl.enabled = true;
        playerAgent.enabled = true;
    }

    void OnDrawGizmos() {
        Gizmos.DrawWireSphere(destination, levelRadius);
    }

    void ClearPathForPlayer() {
        bool tryAgain = false;

        // Both ends are fixed world points, so the check assumes the level's start and exit are
        // always placed here.
        Vector3 beginPath = new Vector3(-16, 0.68f, 0);
        // exit block position
        Vector3 endPath = new Vector3(16, 0.68f, 0);

        NavMeshPath path = new NavMeshPath();
        NavMesh.CalculatePath(beginPath, endPath, NavMesh.AllAreas, path);

        // When no complete path exists, the last corner marks where the partial path stops short.
        if (path.status != NavMeshPathStatus.PathComplete && path.corners.Length > 0) {
            print("path sucks for exit");
            // destroy the wall closest to where the path ends
            GameObject closestWall = null;
            float shortestDist = 10000.0f;
            GameObject[] walls = GameObject.FindGameObjectsWithTag("Wall");
            for (int i = 0; i < walls.Length; ++i) {
                // The wall nearest that stopping point is taken as the one blocking the route.
                float dist = Vector3.Distance(path.corners[path.corners.Length - 1], walls[i].transform.position);
                if (dist < shortestDist) {
                    closestWall = walls[i];
                    shortestDist = dist;
                }
            }

            print("path wall destroyed");
            // It is removed at once, so the next pass no longer finds it among the tagged walls.
            DestroyImmediate(closestWall);
        }
        
        if (tryAgain) {
            ClearPathForPlayer();
        }
    }

    /// <summary>
    /// Sends the score through Unity's Social API and logs whether the report succeeded.
    /// </summary>
    void ReportScore(long score) {
        Debug.Log("Reporting score " + score + " on leaderboard com.draroto.johnny.level1");

        Social.ReportScore(score, "com.draroto.johnny.level1", success =>
        {
            Debug.Log(success ? "Reported score successfully" : "Failed to report score");
        });
    }
}
