/*
 * Grows one branch as a tube over time. Each step fills one TubeRenderer vertex along a
 * Perlin-noise path. From vertex 67 on, each step hands the next child branch a start point, a
 * radius and smaller noise sizes, then enables it. Growth in this way cascades down the hierarchy,
 * one level of children at a time.
 */
using UnityEngine;
using System.Collections;

public class Tree_child : MonoBehaviour {
	
	
	private TubeRenderer tr;
	public Vector3 startPos;
	
	public int vertexCount = 100;
	
	private int branchCount;
	
	public Tree_child[] children_scripts;
	
	private float endRadius = 1;
	
	public float randSize = 20;
	public float startRadius;
	public float heighRand;
	private float perlinIncrement = 0.1f;
	
	private float coroutine_speed = 0.03f;
	
	void Awake () {
		
		tr = GetComponent<TubeRenderer>();
		// All vertices start at the origin with zero radius, so the tube shows nothing until
		// growth reaches them.
		tr.vertices = new TubeRenderer.TubeVertex[vertexCount];
		for(int i = 0; i < vertexCount; i ++) {
			tr.vertices[i] = new TubeRenderer.TubeVertex(Vector3.zero, 0, Color.red);
		}
		
		children_scripts = new Tree_child[transform.childCount];
		for(int i = 0; i < transform.childCount; i ++) {
			children_scripts[i] = transform.GetChild(i).GetComponent<Tree_child>();
		}
		
	}
	
	
	void Start () {
		StartCoroutine(Grow_Incrementally());
	}
	
	IEnumerator Grow_Incrementally() {
		
		yield return new WaitForEndOfFrame();
		
		float x = Random.Range(0f,100f);
		float y = Random.Range(0f,100f);
		float z = Random.Range(0f,100f);
		
		float radius = startRadius;
		Vector3 tempPosition = startPos;
		
		for(int i = 0; i < vertexCount; i ++) {
			
			// Radius falls linearly from startRadius toward endRadius (1); with startRadius 5,
			// vertex 50 of 100 gets 3.
			radius = Mathf.Lerp(startRadius,endRadius,(float)i/vertexCount);
			tr.vertices[i] = new TubeRenderer.TubeVertex(tempPosition, radius, Color.red);
			
			// Every later vertex is set to the newest one, so the unfilled tail stays folded at
			// the tip.
			for(int a = i; a < vertexCount; a ++) {
				tr.vertices[a] = tr.vertices[i];
			}
			
			x += perlinIncrement;
			y += perlinIncrement;
			z += perlinIncrement;
			tempPosition += new Vector3((Mathf.PerlinNoise(x,y)-0.5f) * randSize, Mathf.PerlinNoise(y,z) *  heighRand , (Mathf.PerlinNoise(z,x)-0.5f) * randSize);
			
			// One child starts per step, so with three children they start at vertices 67, 68 and
			// 69, each at 1.2 times the current radius.
			if(i>66 && branchCount<transform.childCount && children_scripts.Length > 0) {
				children_scripts[branchCount].startPos = tempPosition;
				children_scripts[branchCount].startRadius = radius*1.2f;
				
				children_scripts[branchCount].randSize = randSize*0.95f;
				children_scripts[branchCount].heighRand = heighRand*0.6f;
				
				children_scripts[branchCount].enabled = true;
				
				branchCount ++;
			}
			
			yield return new WaitForSeconds(coroutine_speed);
			
		}
		
		yield return null;
		
	}
	
}
