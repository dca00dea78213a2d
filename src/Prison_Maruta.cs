/*
 * Keeps the child mesh hidden and, from a coroutine started in Awake, shows it for a single frame
 * at random intervals of 5 to 20 seconds, forever.
 */
using System.Collections;
using UnityEngine;

public class Prison_Maruta : MonoBehaviour
{
    // Use this for initialization
    private MeshRenderer mr;

    private void Awake()
    {
        mr = GetComponentInChildren<MeshRenderer>();
        StartCoroutine(blinkRandomly());
    }

    // Update is called once per frame
    private void Update()
    {

    }

    private IEnumerator blinkRandomly()
    {
        bool truth = true;
        mr.enabled = false;
        while (truth)
        {
            yield return new WaitForSeconds(Random.Range(5f, 20f));
            mr.enabled = true;
            yield return null;
            mr.enabled = false;
        }
    }
}
