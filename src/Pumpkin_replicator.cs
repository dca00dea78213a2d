/*
 * Scatters pumpkinCount copies of pumpkin_orig at random points in a 200 by 200 square around the
 * world origin, at height 0.15, parented to this object.
 */
using UnityEngine;

public class Pumpkin_replicator : MonoBehaviour
{
    public GameObject pumpkin_orig;
    public int pumpkinCount;

    // Use this for initialization
    private void Start()
    {
        for (int i = 0; i < pumpkinCount; i++)
        {
            GameObject go = Instantiate(pumpkin_orig);
            go.transform.position = new Vector3(Random.Range(-100f, 100f), 0.15f, Random.Range(-100f, 100f));
            go.transform.parent = transform;
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
