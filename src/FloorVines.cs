/*
 * Grows a tapering tube along the floor through a TubeRenderer on the same object. Start fills the
 * tube with 100 zero-size vertices. StartGrowing, which needs Start to have run first, places one
 * vertex every 0.06 seconds along a Perlin-noise path in the XZ plane.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloorVines : MonoBehaviour
{
	TubeRenderer tr;

	float heighRand;
	int vertexCount = 100;
	float startRadius = 0.5f, endRadius = 0.1f;
	float perlinIncrement = 0.1f;

	float coroutine_speed = 0.06f;

	float randSize = 10f;

	// Start is called before the first frame update
	void Start()
	{
		tr = GetComponent<TubeRenderer>();

		tr.vertices = new TubeRenderer.TubeVertex[vertexCount];
		for (int a = 0; a < vertexCount; a++)
		{
			tr.vertices[a] = new TubeRenderer.TubeVertex(Vector3.zero, 0f, Color.red);
		}
	}

	public void StartGrowing()
	{
		StartCoroutine(Grow_Incrementally());
	}

	IEnumerator Grow_Incrementally()
	{
		yield return new WaitForEndOfFrame();

		var randSizeX = Random.Range(-randSize, randSize);
		var randSizeZ = Random.Range(-randSize, randSize);

		var x = Random.Range(-100, 100f);
		var y = 0f;
		var z = Random.Range(-100, 100f);
		var radius = startRadius;
		Vector3 tempPosition = Vector3.zero;

		for (int i = 0; i < vertexCount; i++)
		{
			// The radius narrows linearly with progress; at i = 50 of 100 it is 0.5 + (0.1 - 0.5)
			// * 0.5 = 0.3.
			radius = Mathf.Lerp(startRadius, endRadius, (float)i / vertexCount);
			tr.vertices[i] = new TubeRenderer.TubeVertex(tempPosition, radius, Color.red);

			// Copying the newest vertex over every later slot collapses the unbuilt part of the
			// tube onto its tip, so the tube appears to extend one segment per step.
			for (int a = i; a < vertexCount; a++)
			{
				tr.vertices[a] = tr.vertices[i];
			}

			x += perlinIncrement;
			y += perlinIncrement;
			z += perlinIncrement;

			// Noise is shifted to centre on zero, so each step moves up to about half of randSizeX
			// or randSizeZ either way; y never changes.
			tempPosition += new Vector3((Mathf.PerlinNoise(x, y) - 0.5f) * randSizeX, 
				0f, 
				(Mathf.PerlinNoise(z, x) - 0.5f) * randSizeZ);
			yield return new WaitForSeconds(coroutine_speed);
		}
		yield return null;
	}
}
