/*
 * Grows a whole tree from one component, where each child transform carries a TubeRenderer and
 * child 0 is the trunk. Grow_Incrementally fills one tube's vertices step by step along a
 * Perlin-noise path. After vertex 50 it may start another instance of itself for a new branch at
 * the current point. The shared branchCount field picks which child tube each new branch draws
 * into.
 */
using UnityEngine;
using System.Collections;

public class Tree_parent : MonoBehaviour {
	
	
	private TubeRenderer[] tr;
	private int branchCount;
	private Vector3 position;
	
	private int vertexCount = 100;
	
	void Awake () {
		
		tr = new TubeRenderer[transform.childCount];
		
		// GetChild(0) requires at least one child transform.
		tr[0] = transform.GetChild(0).GetComponent<TubeRenderer>();
		tr[0].vertices = new TubeRenderer.TubeVertex[vertexCount];
		tr[0].vertices[0] = new TubeRenderer.TubeVertex(Vector3.zero, 10, Color.red);
		
		for(int i = 0; i < transform.childCount; i ++) {
			
			tr[i] = transform.GetChild(i).GetComponent<TubeRenderer>();
			tr[i].vertices = new TubeRenderer.TubeVertex[vertexCount];
			for(int a = 0; a < vertexCount; a ++) {
				tr[i].vertices[a] = new TubeRenderer.TubeVertex(Vector3.zero, 1, Color.red);
			}
		}
		
		position = Vector3.zero;
		
	}
	
	void Start () {
		StartCoroutine(Grow_Incrementally(0, 20f, 1f, Vector3.zero));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	IEnumerator Grow_Incrementally(int branchCount_arg, float startRadius, float endRadius, Vector3 startPosition) {
		
		// The generator is reseeded from the current millisecond on every call, so each branch's
		// noise offsets depend on when it starts.
		Random.seed = System.DateTime.Now.Millisecond;
		print(branchCount_arg);
		
		int subBranchCount = 0;
		
		float x = Random.Range(0f,100f);
		float y = Random.Range(0f,100f);
		float z = Random.Range(0f,100f);
		
		print(x);
		
		float randSize = 20;
		float heighRand = 5;
		float perlinIncrement = 0.1f;
		
		float radius = startRadius;
		
		Vector3 tempPosition = startPosition;
		
		int count = 0;
		for(int i = 0; i < vertexCount; i ++) {
			
			// Radius falls linearly from startRadius to endRadius; the trunk starts at 20 and a
			// branch started from it at 15.
			radius = Mathf.Lerp(startRadius,endRadius,(float)i/vertexCount);
			tr[branchCount_arg].vertices[i] = new TubeRenderer.TubeVertex(tempPosition, radius, Color.red);
			
			for(int a = i; a < vertexCount; a ++) {
				tr[branchCount_arg].vertices[a] = tr[branchCount_arg].vertices[i];
			}
			
			x += perlinIncrement;
			y += perlinIncrement;
			z += perlinIncrement;
			tempPosition += new Vector3((Mathf.PerlinNoise(x,y)-0.5f) * randSize, Mathf.PerlinNoise(y,z) *  heighRand , (Mathf.PerlinNoise(z,x)-0.5f) * randSize);
			
			// Each step past vertex 50 has a 20 percent chance to branch. branchCount is capped at
			// 5, so at most five tubes beyond the trunk are used, and that needs six children.
			if(Random.value<0.2f && branchCount < 5 && i > 50){
				
				branchCount ++;
				subBranchCount ++;
				if (subBranchCount < 10)
					StartCoroutine(Grow_Incrementally(branchCount, startRadius - 5, 1, tempPosition));
				
			}
			
			// Each step waits 0.03 seconds, so a 100-vertex branch takes about three seconds.
			yield return new WaitForSeconds(0.03f);
		
		}
		
		yield return null;
	}
}
