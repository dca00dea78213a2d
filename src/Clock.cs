/*
 * Deforms this object's mesh with Perlin noise while the player is within 30 units. On player
 * contact it clears the recall meter, switches the camera to perspective and plays a sound from
 * its start. Start copies the mesh, stores its original vertices and gives each vertex a random
 * noise offset. Update rebuilds the vertices from those originals on every frame the player is
 * close.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class Clock : MonoBehaviour
{
    Mesh mesh;
    MeshFilter mf;
    Vector3[] origVertices;
    Vector3[] newVertices;
    public int divisionNum = 1;

    float[] counterNums;
    public float counterIncrement;
    public float counterMin;
    public float counterMax;

    public UnityStandardAssets.CinematicEffects.Bloom bloom_script;
    public EdgeDetection edgeDection_script;
    public CameraControl camControl;
    Input_script inputScript;

    GameObject player;

    public AudioSource clockToDream_sound;

    // Use this for initialization
    void Start ()
    {
        mf = GetComponent<MeshFilter>();
        // Edits go to this copy, which is assigned back to the filter after each update.
        mesh = Instantiate(mf.mesh);
        origVertices = new Vector3[mesh.vertices.Length];
        newVertices = new Vector3[mesh.vertices.Length];
        counterNums = new float[mesh.vertices.Length];
        for (int i = 0; i < mesh.vertices.Length; i++)
        {
            origVertices[i] = mesh.vertices[i];
            // A random start between 0 and 100 for each vertex puts each one at a different point
            // of the noise.
            counterNums[i] = Random.Range(0f,100f);
        }

        player = GameObject.FindGameObjectWithTag("Player");
    }
	
	// Update is called once per frame
	void Update () {
        float pd = Vector3.Distance(player.transform.position, transform.position);

        // Beyond 30 units, the mesh keeps its last shape.
        if (pd < 30f)
        {
            for (int i = 0; i < mesh.vertices.Length; i++)
            {
                counterNums[i] += counterIncrement;
                // Only every divisionNum-th vertex moves, so divisionNum must be at least 1. With
                // 3, vertices 0, 3, 6 and so on are scaled while the rest stay at their original
                // positions.
                if (i % divisionNum == 0)
                {
                    // Noise times counterMax, clamped to the range counterMin to counterMax,
                    // scales the original vertex, so it moves along its direction from the mesh
                    // origin. Example: with counterMax 1.2, counterMin 0.9 and noise 0.5, the
                    // factor is 0.6, which is clamped up to 0.9.
                    float t = Mathf.PerlinNoise(counterNums[i], 0) * counterMax;
                    t = Mathf.Clamp(t, counterMin, counterMax);
                    newVertices[i] = origVertices[i] * t;
                }
                else
                {
                    newVertices[i] = origVertices[i];
                }
            }
            mesh.vertices = newVertices;
            mesh.RecalculateBounds();
            // Bounds and normals are recomputed after every change.
            mesh.RecalculateNormals();
            mf.mesh = mesh;
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            inputScript = camControl.gameObject.GetComponent<Input_script>();
            inputScript.Zero_RecallMeter();
            camControl.Set_Perspective_True(true);
            // Setting time to 0 restarts the clip from its beginning even if it was already
            // playing.
            clockToDream_sound.time = 0f;
            clockToDream_sound.Play();
        }
        
    }
}
