/*
 * Turns this transform toward the player's head while the parent enemySc reports the player
 * caught, and resets its local rotation otherwise. With no enemySc parent, hookToEnemySc is forced
 * false and Update leaves the transform untouched.
 */
using UnityEngine;

public class police_neck_script : MonoBehaviour {

    private GameObject player;
    private Vector3 playerHeadOffset;

    private enemySc enemy_sc;
    public bool hookToEnemySc = true;

    // Use this for initialization
    void Start() {
        player = GameObject.FindGameObjectWithTag("Player");

        // Aim point is 1 unit above the player's origin; 6.5 is used when there is no enemySc
        // parent.
        playerHeadOffset = new Vector3(0, 1, 0);

        //find parent
        enemy_sc = GetComponentInParent<enemySc>();
        if (enemy_sc == null) {
            hookToEnemySc = false;
        }

        if (!hookToEnemySc) {
            playerHeadOffset = new Vector3(0, 6.5f, 0);
        }
    }

    // Update is called once per frame
    void Update() {
        if (hookToEnemySc) {
            if (enemy_sc.GetPlayerCaught()) {
                transform.LookAt(player.transform.position + playerHeadOffset);
            }
            else {
                transform.localEulerAngles = Vector3.zero;
            }
        }

    }
}
