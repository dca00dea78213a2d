/*
 * Grows a 100-ring TubeRenderer tube from this object's start point. At each step a coroutine
 * moves a head point by Perlin noise, mostly upward, and sets every ring not yet grown to that
 * point with a radius that is 0.2 smaller per step. Growth ends after 100 steps or once the radius
 * drops to 1. After step 50, each step has a 15 percent chance to clone this object at the head,
 * and the clone grows its own branch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Proc_tube : MonoBehaviour
{
    private TubeRenderer tr;
    private float x;
    private float y;
    private float z;
    private float randSize = 20;

    private int count;
    private float heighRand = 8;
    public Vector3 position;
    private float perlinIncrement = 0.1f;
    private bool spawned = false;
    private float startingRadius;
    private float radius;

    // Use this for initialization
    private void Start()
    {
        tr = GetComponent<TubeRenderer>();
        tr.vertices = new TubeRenderer.TubeVertex[100];

        position = transform.position;
        // Higher tubes start thinner: at y 0 the radius is 20, at y 300 it is 10.
        startingRadius = 20f - transform.position.y / 30f;
        x = Random.Range(0f, 100f);
        y = Random.Range(0f, 100f);
        z = Random.Range(0f, 100f);
        radius = startingRadius;
        for (int i = 0; i < 100; i++)
        {
            tr.vertices[i] = new TubeRenderer.TubeVertex(position, radius, Color.red);
        }
        transform.localPosition = Vector3.zero;
        StartCoroutine(Grow_Incrementally());
    }

    private IEnumerator Grow_Incrementally()
    {
        position += new Vector3((Mathf.PerlinNoise(x, y) - 0.5f) * randSize, Mathf.PerlinNoise(y, z) * heighRand, (Mathf.PerlinNoise(z, x) - 0.5f) * randSize);
        x += perlinIncrement;
        y += perlinIncrement;
        z += perlinIncrement;

        radius = startingRadius - count * 0.2f;

        for (int i = 1; i < 100; i++)
        {
            // Every ring beyond the current count follows the head, so unfinished rings stack at
            // the tip and the tube appears to extend.
            if (i > count)
            {
                tr.vertices[i] = new TubeRenderer.TubeVertex(position, radius, Color.red);
            }
        }
        count += 1;
        yield return new WaitForSeconds(0.03f);
        if (count < 100 && radius > 1f)
        {
            StartCoroutine(Grow_Incrementally());
            if (count > 50 && Random.value < 0.15f)
            {
                GameObject proc_tube_obj = Instantiate(gameObject, position, Quaternion.identity, transform.parent);
            }
        }
        else
        {
            StopCoroutine(Grow_Incrementally());
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
