using UnityEngine;
using System.Collections;
public class dummyPlayer_script : MonoBehaviour {
 
	//Editor public variables
	public GameObject particleSystem_obj;
	public GameObject ghost_obj;
	//Private variables
	private SkinnedMeshRenderer smr;
	private BoxCollider box_col;
	private SpriteRenderer sr_child;//to fade in and out with sprite
    private Vector3 transformRot;
	private Vector3 rotationSpeed;
	private float count = 0.0f;
	private bool resetRunning = false;//prevents extra Reset's
	private GameObject player;
	private CubeMover playerScript;
	private GameObject dummy_parent;//because it has "rolling dummy" animation attached to it
	private ParticleSystem particleSys_comp;
	
	//some bool to show or not show dummy, even though it will always follow player
	private bool showClone = false;
	[SerializeField]
	private float distance;
	private bool enableCollider;
	public AudioSource poofSound;
	private Material mat;
	
	
	// Use this for initialization
	void Start () {
		
		dummy_parent = transform.parent.parent.gameObject;
		smr = GetComponent<SkinnedMeshRenderer> ();
		box_col = GetComponent<BoxCollider> ();
		player = GameObject.FindGameObjectWithTag ("Player");
		playerScript = player.GetComponent<CubeMover> ();
	
		//Better get them here...
		sr_child = gameObject.GetComponentInChildren<SpriteRenderer> ();

		transformRot = gameObject.transform.eulerAngles; //gives euler angles for rotation.
		transformRot = Vector3.zero;
		rotationSpeed = new Vector3(0, 40, 0);

		particleSys_comp = particleSystem_obj.GetComponent<ParticleSystem> ();
		

		
		mat = smr.materials [0];
		//use the same material for every material slot
		smr.materials = new Material[3]{ mat, mat,mat};

	}
	
	// Update is called once per frame
	void Update () {
 
        
        Vector3 dummyPos = new Vector3 (transform.position.x, 0, transform.position.z);
		Vector3 plyrPos = new Vector3 ( player.transform.position.x, 0, player.transform.position.z);
		
		distance = Vector3.Distance (dummyPos, plyrPos);
		
		if (showClone) {
			//enable mesh renederer when outside of range of 0.75f.
			if (distance > 0.75f) {
				smr.enabled = true;
				if(enableCollider){
					box_col.enabled = true;}
				}else {
					smr.enabled = false;
					box_col.enabled = false; 
			}
		} else {
			smr.enabled = false;
			box_col.enabled = false;
				 
		}
		
		if (playerScript.detected) {
			
			showClone =  false;
			smr.enabled = false;
			ghost_obj.SetActive (false);
		}
		
		
		if (smr.enabled == true) { 
			//as long as [SkinnedMeshRenderer.enabled = true], then convert color slowly and fade on
			
			sr_child.color = new Color (1, 1, 1, sr_child.color.a + Time.deltaTime);
			float transFormAlphaVal = Mathf.Clamp(sr_child.color.a * 0.60f, 0f , 0.60f);//it's a bit too bright so *0.6
			Color transFormColor = new Color(1, 1, 1, transFormAlphaVal); 
			mat.SetColor("_TintColor", transFormColor);
			
		} else if (smr.enabled == false) {
			
			sr_child.color = Color.clear;
			mat.SetColor("_TintColor", Color.clear);
		}
	}
	
	public void ResetPosition (){
		dummy_parent.transform.position = new Vector3 (0, 500, 0);
	}

	public void PlaceDummyAtPlayerPos (){
		
		particleSystem_obj.SetActive (false);
		showClone = true;
		enableCollider = true;
		dummy_parent.transform.position = player.transform.position;
		dummy_parent.transform.eulerAngles = player.transform.eulerAngles;//to rotate face correctly
		smr.enabled = false;
		sr_child.color = Color.clear;//so sprite will be invisible even if Skinned mesh is visible

	}
	
	public void RunReset (){
		if (!particleSystem_obj.activeInHierarchy){
			StartCoroutine(Reset());
		}
	}

	IEnumerator CountThenPoof () {
		
		poofSound.Stop ();
		poofSound.Play ();
		showClone = false;
		enableCollider = false;
		ghost_obj.SetActive (false);
		particleSystem_obj.SetActive (true);
		
		particleSys_comp.Clear ();
		particleSys_comp.Play ();
		yield return null;
	}
	
	public IEnumerator Reset (){
		yield return new WaitForSeconds(3.0f);
	}
	
	void OnCollisionEnter(Collision col){
		
		if (col.gameObject.tag == "Enemy") {
			//run explode, play SFX, etc
			StartCoroutine (CountThenPoof ());
		}
	}
}
