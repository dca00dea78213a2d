/*
 * Passes player contact with one wire segment on to the parent WireScript and the player's
 * CubeMover. Contact only happens while WireScript has this segment's BoxCollider enabled, which
 * is during the danger window.
 */
using UnityEngine;

public class WireChildren : MonoBehaviour
{
    WireScript wireScript;

    // Use this for initialization
    void Start()
    {
        wireScript = transform.parent.GetComponent<WireScript>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnCollisionStay(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            // A fresh coin flip on each contact step makes the arc to the player flicker.
            if (Random.value < 0.5f)
                wireScript.playerShocked = true;
            else
                wireScript.playerShocked = false;
            col.gameObject.GetComponent<CubeMover>().Electrocute();
        }
    }
    void OnCollisionExit(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            wireScript.playerShocked = false;
            col.gameObject.GetComponent<CubeMover>().SetCoveredMaterial();
        }
    }
}
