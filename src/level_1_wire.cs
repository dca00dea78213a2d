/*
 * Draws a flickering 10-point line. Each frame, every point jumps to a randomly chosen child's
 * position plus up to 0.2 units of random offset on each axis.
 */
using UnityEngine;
using UnityEngine.UI;

public class level_1_wire : MonoBehaviour {

    LineRenderer glass_lightning;
    int glass_lightning_count;
    float scale = 0.2f;

    void Start ()
    {
        glass_lightning = GetComponent<LineRenderer>();
        glass_lightning_count = 10;
        glass_lightning.SetVertexCount(glass_lightning_count);
        glass_lightning.SetWidth(0.03f,0.03f);
	}

    void Update()
    {
        Vector3[] tempPositions = new Vector3[glass_lightning_count];

        for(int i = 0; i < glass_lightning_count; i++)
        {
            // The object needs at least one child for this pick.
            Vector3 floatChild = transform.GetChild(Mathf.FloorToInt(Random.Range(0f, transform.childCount))).transform.position;
            Vector3 randomPos = new Vector3(Random.Range(-scale, scale), Random.Range(-scale, scale), Random.Range(-scale, scale));
            tempPositions[i] = floatChild + randomPos;
        }
        glass_lightning.SetPositions(tempPositions);
    }
}
