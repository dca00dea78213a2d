/*
 * Ripples a plane's mesh vertically with a sine of each vertex's distance from a fixed local
 * point. The sine's frequency grows as sinVal rises each frame. Start snapshots the vertices,
 * applies one distortion and starts a loop. The loop rebuilds the mesh from the snapshot while the
 * player is within 30 units.
 */
using UnityEngine;
using System.Collections;

public class Plane_Messup : MonoBehaviour 
{
    MeshFilter mf;
    MeshRenderer mr;
    Vector3[] originalVertices;
    Mesh mesh;
    GameObject playerObj;
    float sinVal;
    float distance;
    float messUp_Amount = 0.7f;
    float sinVal_increment = 0.01f;
    // Use this for initialization
    void Start () 
    {
        mf = GetComponent<MeshFilter>();
        mr = GetComponent<MeshRenderer>();
        originalVertices = new Vector3[mf.mesh.vertices.Length];
        int counter = 0;
        foreach(Vector3 x in mf.mesh.vertices )
        {
            originalVertices[counter] = new Vector3(x.x, x.y, x.z);
            print(originalVertices[counter]);
            counter += 1;
        }
        mesh = mf.mesh;
        playerObj = GameObject.FindGameObjectWithTag("Player");
        MessUp(2.0f);
        StartCoroutine(MessUp_Coroutine());
	}

    void Update()
    {
        distance = Vector3.Distance(transform.position, playerObj.transform.position);
        // sinVal grows per frame rather than per second, so the ripple frequency climbs faster at
        // higher frame rates.
        sinVal += sinVal_increment;
    }
    


    void MessUp(float messup_arg)
    {
        Vector3[] changedVertices = new Vector3[originalVertices.Length];
        for (int i = 0; i < originalVertices.Length; i++)
        {
            // The distance from (0, 0.3, 0) in mesh space sets the ring pattern. Vertices at equal
            // distance move together.
            float distance_with_point = Vector3.Distance(new Vector3 (0.0f, 0.3f, 0.0f), originalVertices[i]);
            float y_val = Mathf.Sin(distance_with_point * sinVal * 0.5f) * messup_arg;
            changedVertices[i] = originalVertices[i] + new Vector3(0.0f, y_val, 0.0f);
        }
        mesh.vertices = changedVertices;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        mf.mesh = mesh;
    }

    IEnumerator MessUp_Coroutine()
    {
        bool truth = true;
        while(truth)
        {
            if(distance < 30.0f) 
            {
                MessUp(messUp_Amount); 
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }
}
