/*
 * Plays a death animation while the CubeMover in the parents reports not alive. Update first moves
 * this object quickly from startPos toward endPos. It then advances a rotation value that it
 * copies to every child Giant_Hand_Death, and finally eases the object back. Meanwhile a coroutine
 * swaps the skinned mesh's materials and melts a private copy of its mesh, restoring both once
 * alive is true again. While alive, every value is reset so the next death replays from the start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Giant_Hand_Death_Parent : MonoBehaviour
{
    public float parent_lerpVal;
    public float positionLerp;

    Giant_Hand_Death[] giant_hand_death_children;

    static float animation_speed = 1.5f;

    public Vector3 startPos, endPos;
    CubeMover parent_script;

    public SkinnedMeshRenderer smr, hand_smr;
    Mesh smr_mesh;
    Vector3[] mesh_origPositions, mesh_updatedPositions;
    float smr_lerpVal;

    Material clothes, face;

    bool mesh_coroutineRunning;

    public bool goingUp = true;

    // Use this for initialization
    void Awake()
    {
        giant_hand_death_children = GetComponentsInChildren<Giant_Hand_Death>();
        parent_script = GetComponentInParent<CubeMover>();

        parent_lerpVal = 0;
        positionLerp = 0;

        // The mesh is copied so that vertex edits do not change the shared asset; the original
        // vertices are kept for both the melt and the restore.
        smr_mesh = Instantiate(smr.sharedMesh);

        mesh_origPositions = new Vector3[smr_mesh.vertices.Length];
        mesh_updatedPositions = new Vector3[smr_mesh.vertices.Length];

        for (int a = 0; a < mesh_origPositions.Length; a++)
        {
            mesh_origPositions[a] = smr_mesh.vertices[a];
            mesh_updatedPositions[a] = smr_mesh.vertices[a];
        }

        clothes = smr.materials[0];
        face = smr.materials[1];
    }

    // Update is called once per frame
    void Update()
    {
        positionLerp = Mathf.Clamp(positionLerp, 0f, 1f);

        // Resetting mesh_coroutineRunning here lets the next death start a new melt coroutine.
        if (parent_script.alive)
        {
            parent_lerpVal = 0;
            positionLerp = 0;
            smr_lerpVal = 0;

            hand_smr.enabled = false;
            smr.enabled = true;
            goingUp = true;
            mesh_coroutineRunning = false;
        }
        else
        {
            if (!mesh_coroutineRunning)
            {
                mesh_coroutineRunning = true;
                StartCoroutine(Melt_Coroutine());
            }

            if (goingUp)
            {
                // At speed 1.5, rising from 0 to 1 takes about 0.67 seconds, while falling at one
                // eighth of that rate takes about 5.3 seconds.
                positionLerp += Time.deltaTime * animation_speed;
            }
            else
            {
                positionLerp -= Time.deltaTime * animation_speed / 8f;
            }

            // Children start rotating once the object is past 0.9 of its rise. When their value
            // reaches 0.999 the object turns back, and once it drops below 0.9 the rotation stays
            // where it stopped.
            if (positionLerp > 0.9f)
                {
                    parent_lerpVal += Time.deltaTime * animation_speed;

                if (parent_lerpVal >= 0.999f)
                {
                    goingUp = false;
                }
                }
        }

        foreach (Giant_Hand_Death ghd in giant_hand_death_children)
        {
            ghd.lerpVal = parent_lerpVal;
        }
        transform.localPosition = Vector3.Lerp(startPos, endPos, positionLerp);
    }

    IEnumerator Melt_Coroutine()
    {
        Material[] aliveMat = new[] { clothes, face, clothes};
        Material[] deathMat = new[] { clothes, clothes, clothes };

        // All three slots get the clothes material while dead; aliveMat puts the face back in slot
        // 1 afterwards.
        smr.materials = deathMat;

        while(!parent_script.alive )
        {
            yield return new WaitForEndOfFrame();
            smr_lerpVal += Time.deltaTime * 1.2f;

            for (int i = 0; i < mesh_origPositions.Length; i++)
            {
                // Vertices spread to five times their x and z and flatten to y = 0; e.g. (1, 2,
                // 0.5) at smr_lerpVal 0.5 becomes (3, 1, 1.5). Mathf.Lerp clamps, so the shape
                // stops changing after about 0.83 seconds.
                var xPos = Mathf.Lerp(mesh_origPositions[i].x, mesh_origPositions[i].x * 5, smr_lerpVal);
                var yPos = Mathf.Lerp(mesh_origPositions[i].y, 0, smr_lerpVal);
                var zPos = Mathf.Lerp(mesh_origPositions[i].z, mesh_origPositions[i].z * 5, smr_lerpVal);

                mesh_updatedPositions[i] = new Vector3(xPos, yPos, zPos);
            }

            smr_mesh.vertices = mesh_updatedPositions;
            smr_mesh.RecalculateBounds();
            smr_mesh.RecalculateNormals();
            smr.sharedMesh = smr_mesh;
        }

        // Once alive again, the mesh returns from the fully spread shape to its original in 30
        // steps of 1/30, one per frame.
        for (float lerp_to_orig = 0; lerp_to_orig <= 1f; lerp_to_orig += 0.033333333f)
        {
            for (int i = 0; i < mesh_origPositions.Length; i++)
            {
                var xPos = Mathf.Lerp(mesh_origPositions[i].x * 5, mesh_origPositions[i].x, lerp_to_orig);
                var yPos = Mathf.Lerp(0, mesh_origPositions[i].y, lerp_to_orig);
                var zPos = Mathf.Lerp(mesh_origPositions[i].z * 5, mesh_origPositions[i].z, lerp_to_orig);

                mesh_updatedPositions[i] = new Vector3(xPos, yPos, zPos);
            }

            smr_mesh.vertices = mesh_updatedPositions;
            smr_mesh.RecalculateBounds();
            smr_mesh.RecalculateNormals();
            smr.sharedMesh = smr_mesh;

            yield return new WaitForEndOfFrame();
        }

        smr.materials = aliveMat;
    }
}
