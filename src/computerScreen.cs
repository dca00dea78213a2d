/*
 * Animates a scribble on a screen: twenty line points spaced 0.05 apart in x from -0.47, each at a
 * random height within ±0.4. The scribble is shown only while the player is within 3 units.
 */
using UnityEngine;

public class computerScreen : MonoBehaviour
{
    LineRenderer lr;
    const float playerDistThresh = 3;
    GameObject player;
    int lineCount = 20;
    int frameUpdate = 10;

    // Use this for initialization
    void Start()
    {
        lr = GetComponent<LineRenderer>();
        lr.positionCount = lineCount;
        for (float i = 0; i < lineCount; i++)
        {
            Vector3 lineRandomPos = new Vector3(-0.47f + (1.0f / lineCount) * i, Random.Range(-0.4f, 0.4f), -1);
            lr.SetPosition((int)i, lineRandomPos);
        }
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void FixedUpdate()
    {
        float distance = Vector3.Distance(this.transform.position, player.transform.position);
        lr.enabled = distance < playerDistThresh;
        // frameUpdate starts at 10, so the first step redraws. After that, the reset to 0 and the
        // increment make it redraw every third fixed step.
        if (frameUpdate > 2)
        {
            frameUpdate = 0;
            for (float i = 0; i < lineCount; i++)
            {
                Vector3 lineRandomPos = new Vector3(-0.47f + (1.0f / lineCount) * i, Random.Range(-0.4f, 0.4f), -1);
                lr.SetPosition((int)i, lineRandomPos);
            }
        }
        frameUpdate++;
    }
}
