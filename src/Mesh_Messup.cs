/*
 * Distorts this object's mesh with Perlin noise that grows with its x-distance ahead of the
 * player. Start snapshots the original vertices and starts a looping coroutine. Update recomputes
 * the distance and a clamped amount each frame. The coroutine rebuilds the mesh from the snapshot
 * while the player is within range.
 */
using UnityEngine;
using System.Collections;

public class Mesh_Messup : MonoBehaviour 
{
    public float messUp_Amount;
    MeshFilter mf;
    MeshRenderer mr;
    Vector3[] originalVertices;
    Mesh mesh;
    GameObject playerObj;
    float distance = 100.0f;
    // Use this for initialization
    void Start () 
    {
        mf = GetComponent<MeshFilter>();
        mr = GetComponent<MeshRenderer>();
        // The vertices are copied once so that each MessUp offsets from the undistorted shape
        // instead of compounding.
        originalVertices = new Vector3[mf.mesh.vertices.Length];
        int counter = 0;
        foreach (Vector3 x in mf.mesh.vertices)
        {
            originalVertices[counter] = new Vector3(x.x, x.y , x.z);
            counter += 1;
        }
        mesh = mf.mesh;
        playerObj = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine(MessUp_Coroutine_Instruction());
    }

    void Update()
    {
        Vector3 start_pos = new Vector3(transform.position.x, 0.0f, 0.0f);
        Vector3 end_pos = new Vector3(playerObj.transform.position.x, 0.0f, 0.0f);
        // The distance is signed and measured along x only: it is positive while this object is
        // ahead of the player and negative once the player has passed it.
        distance = transform.position.x - playerObj.transform.position.x;
        // The amount is 0 up to 4 units away and then grows one for one, capped at 20. For
        // example, a distance of 10 gives 6.
        messUp_Amount = distance - 4.0f;
        messUp_Amount = Mathf.Clamp(messUp_Amount, 0.0f, 20.0f);
    }

    void MessUp(float messup_arg)
    {
        Vector3[] changedVertices = new Vector3[originalVertices.Length];
        for (int i = 0; i < originalVertices.Length; i++)
        {
            // Only even-indexed vertices get noise offsets. Odd ones keep their original
            // positions.
            if (i % 2 == 0)
            {
                float x_val = Mathf.PerlinNoise(originalVertices[i].x, originalVertices[i].y)
                    * messup_arg;
                float y_val = Mathf.PerlinNoise(originalVertices[i].y, originalVertices[i].z)
                    * messup_arg;
                float z_val = Mathf.PerlinNoise(originalVertices[i].z, originalVertices[i].x)
                    * messup_arg;
                changedVertices[i] = originalVertices[i] + new Vector3(x_val, y_val, z_val);
            }
            else
            {
                changedVertices[i] = originalVertices[i];
            }
        }
        mesh.vertices = changedVertices;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        mf.mesh = mesh;
    }

    IEnumerator MessUp_Coroutine_Instruction()
    {
        // A random first delay staggers the initial distortion across instances.
        yield return new WaitForSeconds(Random.Range(0.0f, 1.0f));
        MessUp(8.0f);
        bool keepRunning = true;
        while(keepRunning)
        {
            // The mesh is rebuilt only while the distance is in 0..25. Outside that range the last
            // shape stays.
            if(distance < 25.0f && distance >= 0.0f) 
            {
                MessUp(messUp_Amount ); 
            }
            float waitTime = Time.deltaTime * (distance/3.0f);
            waitTime = Mathf.Clamp(waitTime, Time.deltaTime, Time.deltaTime * 10.0f);
            yield return new WaitForSeconds(waitTime);
        }
    }
}
