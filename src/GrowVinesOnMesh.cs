/*
 * Grows a vine-like tube over the parent's mesh by chaining nearest points. Start samples up to
 * 100 world points from the parent PickRandomPointOnMesh at random, converts them to this object's
 * local space, and sizes the TubeRenderer's vertex array to match. VineCycle then repeatedly finds
 * the nearest unused point to the last placed vertex. It moves that vertex and every later one
 * onto that point, so the tube's end advances one point per short random delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrowVinesOnMesh : MonoBehaviour {
    private PickRandomPointOnMesh parentMeshPointsScript;

    private Vector3[] origPointsOnMesh;
    private Vector3[] reducedPointsOnMesh;
    private List<Vector3> usedPoints;

    private TubeRenderer tr;
    private int counter;

    // Use this for initialization
    void Start() {
        parentMeshPointsScript = GetComponentInParent<PickRandomPointOnMesh>();
        origPointsOnMesh = parentMeshPointsScript.getMeshPointsToWorld();

        // Shorten the length of origPointsOnMesh to avoid over proliferation
        int meshPointsLen = (origPointsOnMesh.Length > 100) ? 100 : origPointsOnMesh.Length;
        reducedPointsOnMesh = new Vector3[meshPointsLen];
        // Randomly choose from the PickRandomPointOnMesh script
        for (int i = 0; i < reducedPointsOnMesh.Length; i++) {
            // Sampling is with replacement, so the same mesh point can appear more than once.
            reducedPointsOnMesh[i] = transform.InverseTransformPoint(origPointsOnMesh[Random.Range(0, origPointsOnMesh.Length)]);
        }

        usedPoints = new List<Vector3>();


        tr = GetComponent<TubeRenderer>();
        tr.vertices = new TubeRenderer.TubeVertex[reducedPointsOnMesh.Length];

        for (int i = 0; i < reducedPointsOnMesh.Length; i++) {
            tr.vertices[i] = new TubeRenderer.TubeVertex(Vector3.zero, 0.0f, Color.red);
        }

        // Vertex 0 sits at the local origin with radius 0.1 as the vine's root; the rest start
        // with radius 0 until VineCycle moves them.
        tr.vertices[0] = new TubeRenderer.TubeVertex(Vector3.zero, 0.1f, Color.red);

        // Generate vines
        StartCoroutine(VineCycle());
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Linear scan for the closest point that is not at zero distance and not already used; only
    /// points closer than 1000 qualify, and if none does, Vector3.zero is returned and recorded as
    /// used.
    /// </summary>
    private Vector3 Return_Next_NearestPoint(Vector3 currentPos) {
        float closestDist = 1000;
        Vector3 closestPoint = Vector3.zero;

        for (int i = 0; i < reducedPointsOnMesh.Length; i++) {
            float distance = Vector3.Distance(currentPos, reducedPointsOnMesh[i]);
            if (distance < closestDist && distance != 0 && !usedPoints.Contains(reducedPointsOnMesh[i])) {
                closestDist = distance;
                closestPoint = reducedPointsOnMesh[i];
            }
        }

        // Add point to checked list
        usedPoints.Add(closestPoint);

        return closestPoint;
    }

    private IEnumerator VineCycle() {
        while (counter < reducedPointsOnMesh.Length) {
            // counter indexes the last placed vertex, so the search starts from the vine's current
            // tip.
            Vector3 nextPoint = Return_Next_NearestPoint(tr.vertices[counter].point);

            counter++;

            // Refresh everything forward of the counter to be the current point.
            for (int j = counter; j < reducedPointsOnMesh.Length; j++) {
                tr.vertices[j] = new TubeRenderer.TubeVertex(nextPoint, 0.1f, Color.white);
            }

            // Each growth step waits a random 0.03–0.06 seconds.
            yield return new WaitForSeconds(Random.Range(0.03f, 0.06f));
        }
    }
}
