/*
 * Moves the player character with a NavMeshAgent toward the point held in the camera's
 * Input_script, and tracks detection by enemies, energy, death and level completion. Each
 * FixedUpdate copies input.raycastPoint into oldRay, sets it as the agent destination, picks walk
 * or run speed and animation, and turns the body toward the agent's velocity. Update draws the
 * agent's path with the LineRenderer and counts unscaled play time. The shared alive flag is
 * cleared by collisions and kill calls, after which FixedUpdate runs Death on every step until the
 * level restarts. Start must run before Reset, because Reset uses the camera, renderer, animator,
 * rigidbody and particle references that Start gathers.
 */
using UnityEngine;

public class CubeMover : MonoBehaviour {

	private Input_script input;
	private CameraControl camControl;
	/// <summary>
	/// Last target point taken from input.raycastPoint; it becomes the agent destination and the
	/// final corner of the drawn path.
	/// </summary>
	private Vector3 oldRay;
	private Vector3 movementDir;
	private Rigidbody rbd;
	public float velocityMultiplier;
	public float crouchingVelMultiplier;
	public float wallBumpForceMultiplier;
	public float distanceThreshold;

	private Player_Animator player_anim;

	private float dist;
	public GameObject model;
	private SkinnedMeshRenderer smr;
	public Material[] materials;
	private Material[] normalMats;
	private Material[] coveredMats;
	private Material[] electroMats;

	private GameObject mainCam;
	private Ray r;
	private Vector3 camDir;
	private bool coveredSet;
	public Vector3 headPosition;
	private float deathTimer;

	public float runSpeed;
	public float runAccel;
	public float walkSpeed;
	public float walkAccel;
	private UnityEngine.AI.NavMeshAgent agent;
	private UnityEngine.AI.NavMeshPath path;
	private Vector3[] pathCorners;
	private LineRenderer cornerLines;

	private GameObject offscreenEndCubeObj;

	private bool atDestination = true;

	public bool alive = true;

	private GameObject[] enemies;
	private enemySc[] enemy_scripts;

	private Vector3 enemy_deathPos;

	/// <summary>
	/// Kept in 0..100 by the clamp in FixedUpdate: it drops by 0.3 on each running physics step and
	/// rises by 2 on each step with zero agent velocity.
	/// </summary>
	public float energy = 100.0f;
	private float energyDrain = 0.3f;
	private float energyCharge = 2.0f;


	//data recording stuff
	public float playerTimer;
	public int timesEvaded;
	private bool evasionCounted;

	private float slowmoTimer;


	private UnityEngine.GameObject UICanvas;
	private UI_script UICanvas_script;

	private AudioScript audioScript;

	private bool highPerformanceDevice;

	private Color lineColor_normal;
	private Color lineColor_slow;

    public GameObject angelRing;

	private TrailRenderer trailRenderer_comp;
    private float idleTimer;
    private bool allEnemiesNowKnow;

    public bool detected = false;
	/// <summary>
	/// Physics steps since an enemy last reported the player; detected is cleared once this passes
	/// 10.
	/// </summary>
	private int detectedFrameCount = 0;

	public float controllerMag = 1f;

	public bool hands_present = false;

	public ParticleSystem particleSys;

	GameObject[] SquareFloorPlanes;
	public AudioSource Appear_asource;

	PlayerSkills skill_script;
	bool shocked;

	bool atBossLevel;

	baby_maruta_animation baby_maruta_anim;

	CapsuleCollider col;
	public GameObject blobShadowProjector_obj;

	void Awake()
	{
		string processorType = SystemInfo.processorType;
		string graphicsCard = SystemInfo.graphicsDeviceName;
		string graphicsMem = SystemInfo.graphicsMemorySize.ToString();
		skill_script = GetComponent<PlayerSkills> ();
		if (graphicsCard.Contains ("A7") || Application.platform == RuntimePlatform.Android) {
			highPerformanceDevice = false;
		}
		else{
			highPerformanceDevice = true;
		}
		angelRing.SetActive (false);

		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		// Kept off until Start has set input.raycastPoint to the spawn position.
		agent.enabled = false;

		if (GameObject.FindGameObjectsWithTag ("Hand").Length > 0) {
			hands_present = true;
		}

		SetFloors ();
	}

	/// <summary>
	/// Collects every object tagged "Plane" whose name, ignoring case, does not contain "long".
	/// </summary>
	public void SetFloors()
	{
		System.Collections.Generic.List<GameObject> sqFloors = new System.Collections.Generic.List<GameObject> ();
		foreach (GameObject it in GameObject.FindGameObjectsWithTag ("Plane"))
		{
			if(!it.name.ToLower().Contains("long"))
			{
				sqFloors.Add (it);
			}
		}
		SquareFloorPlanes = sqFloors.ToArray ();
	}

	// Use this for initialization
	void Start () {
		
		mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		input = mainCam.GetComponent<Input_script>();

		camControl = mainCam.GetComponent<CameraControl>();
		
		input.raycastPoint = transform.position;
		oldRay = transform.position;
		agent.enabled = true;

		rbd = GetComponent<Rigidbody>();

		player_anim = GetComponentInChildren<Player_Animator> ();
		baby_maruta_anim = GetComponentInChildren<baby_maruta_animation> ();

		// Fixed slots: materials[1] is normal, [0] is covered and [2] is electrocuted, so the
		// array needs at least three entries.
		normalMats = new Material[1];
		normalMats[0] = materials[1];
		coveredMats = new Material[1];
		coveredMats[0] = materials[0];
		electroMats = new Material[1];
		electroMats[0] = materials[2];
		smr = model.GetComponent<SkinnedMeshRenderer>();
		smr.materials = coveredMats;

		runSpeed = 4.75f;
		runAccel = 250f;
		walkSpeed = 3.5f;
		walkAccel = 250f;

		agent.angularSpeed = 250;

		enemies = GameObject.FindGameObjectsWithTag("Enemy");
		enemy_scripts = new enemySc[enemies.Length];
		for(int i = 0; i < enemy_scripts.Length; i++)
		{
			enemy_scripts[i] = enemies[i].GetComponent<enemySc>();
		}

		UICanvas = GameObject.FindGameObjectWithTag("UI");
		UICanvas_script = UICanvas.GetComponent<UI_script>();

		audioScript = GameObject.FindGameObjectWithTag ("AudioFolder").GetComponent<AudioScript> ();

		lineColor_normal = new Color(1,1,1,0.2f);
		lineColor_slow = new Color(1,1,1,0.5f);
		cornerLines = GetComponent<LineRenderer>();
		cornerLines.SetWidth(0.05f,0.05f);
		cornerLines.SetColors(new Color(1,1,1,0.2f),new Color(1,1,1,0.2f));
		cornerLines.positionCount = 0;

		offscreenEndCubeObj = GameObject.FindGameObjectWithTag("OffscreenEnd");

		trailRenderer_comp = gameObject.GetComponentInChildren<TrailRenderer>();
		trailRenderer_comp.enabled = false;

		UpdateEnemiesList ();

		particleSys.Stop ();
		// Runs last, because Reset relies on mainCam, smr, player_anim, rbd and particleSys set
		// above.
		Reset ();
		Enable_BlobShadow (false);
	}
	GameObject currentFloor;
	/// <summary>
	/// Returns the last "Plane" object touched in OnCollisionStay rather than measuring distance;
	/// it is null until the first contact.
	/// </summary>
	public GameObject GetClosestSquareFloor()
	{
		return currentFloor;
	}

	public void UpdateEnemiesList()
    {
		enemies = GameObject.FindGameObjectsWithTag("Enemy");
		enemy_scripts = new enemySc[enemies.Length];
		for (int i = 0; i < enemy_scripts.Length; i++)
		{
			enemy_scripts[i] = enemies[i].GetComponent<enemySc>();
		}
	}

	public void SetNormalMaterial(){
		smr.materials = normalMats;
	}
	void SetElectocutedMaterial(){
		smr.materials = electroMats;
		shocked = true;
	}
	public void SetCoveredMaterial(){
		smr.materials = coveredMats;
		shocked = false;
	}

	/// <summary>
	/// Respawns the player: the agent is disabled while the transform moves to the checkpoint and
	/// enabled after the target and velocity are reset; the enemy list is then refreshed and the
	/// spawn particles replayed.
	/// </summary>
	public void Reset()
    {
		deathTimer = 0;
		mainCam.transform.parent = transform.parent;
		detected = false;
		alive = true;
		detectedFrameCount = 0;
		smr.materials = coveredMats;
		player_anim.Reborn();
		agent.enabled = false;

		Appear_asource.Play ();

		if (GameObject.FindGameObjectWithTag ("CheckpointSys") != null) {
			transform.position = GameObject.FindGameObjectWithTag ("CheckpointSys").GetComponent<Checkpoint_Loader_system> ().GetChosenLoadPoint ();
		}
		input.raycastPoint = transform.position;
		col = GetComponent<CapsuleCollider>();
		col.enabled = true;
		rbd.velocity = Vector3.zero;
        
		agent.enabled = true;

		UpdateEnemiesList ();

		particleSys.transform.position = transform.position;
		particleSys.Clear ();
		particleSys.Play ();

		camControl.CameraPosReset ();
	}
	
	void Update () {

		if (input.mouseMode && !input.mobileJoystick) {
			cornerLines.enabled = true;
			
			path = agent.path;
			pathCorners = path.corners;

			// The first corner is moved to 0.3 below the player and the last to oldRay, so the
			// line starts under the character and ends at the chosen point even where the agent's
			// own path ends elsewhere.
			if (path.corners.Length > 1) {
				pathCorners [0] = transform.position - new Vector3 (0, 0.3f, 0);
				pathCorners [pathCorners.Length - 1] = oldRay;
			}

			cornerLines.SetVertexCount (pathCorners.Length);
			cornerLines.SetPositions (pathCorners);

			// The brighter colour marks slow motion, which is any time scale strictly between 0
			// and 1.
			if (Time.timeScale > 0 && Time.timeScale < 1) {
				cornerLines.SetColors (lineColor_slow, lineColor_slow);
			} else {
				cornerLines.SetColors (lineColor_normal, lineColor_normal);
			}

		} else {
			cornerLines.enabled = false;
		}
		if (alive && !input.levelEnded && Time.timeScale > 0) {
			// Dividing by timeScale counts real time, e.g. deltaTime 0.01 at timeScale 0.5 adds
			// 0.02; the timeScale > 0 test avoids dividing by zero while paused.
			playerTimer += Time.deltaTime / Time.timeScale;
		}
	}
	public void SetBossLevel()
	{
		atBossLevel = true;
	}

	void FixedUpdate()
	{
		if (alive) {

			if (oldRay != input.raycastPoint || !atDestination) {
				oldRay = input.raycastPoint;
			}

			detectedFrameCount++;
			if(detectedFrameCount > 10)
			{
				detected = false;
			}
			// Stays true unless a detecting enemy reports otherwise; the break means only the
			// first detecting enemy's seeingDummy is used.
			bool atDirectSightOfEnemy = true; //if any one is in sight
			foreach(enemySc it in enemy_scripts)
			{
				if (it.lines_parent.playerDetected)
				{
                    detectedFrameCount = 0;
					detected = true;
					atDirectSightOfEnemy = it.seeingDummy;
					break;
				}
			}
			if (hands_present)
			{
				detectedFrameCount = 0;
				detected = true;
			}
			// Counts one evasion per run; the walk branch clears evasionCounted, so another can be
			// counted after the player walks again.
			if (detected && !evasionCounted && !atDirectSightOfEnemy) {
				timesEvaded++;
				evasionCounted = true;
			}
			// While shocked or getting up, the old destination is kept.
			if (!shocked && !baby_maruta_anim.return_gettingUpBool()) {
				agent.destination = new Vector3 (oldRay.x, transform.position.y, oldRay.z);
			}

			agent.updateRotation = false;
			movementDir = new Vector3 (agent.velocity.x, 0, agent.velocity.z);
			movementDir.Normalize ();

			dist = Vector3.Distance (transform.position, agent.destination);

			// Within 0.55 units of the destination, turning and the speed and animation choice are
			// skipped, and the last speed settings stay on the agent.
			if (dist > 0.55f) {

				if (agent.velocity.magnitude > 0) {
					// Eases the yaw toward the movement direction, moving deltaTime*5 of the way
					// on each step.
					float ang = Mathf.LerpAngle (this.transform.eulerAngles.y, AngleCalculator (movementDir), Time.deltaTime * 5);
					this.transform.eulerAngles = new Vector3 (0, ang, 0);
				}

				if (input.inputScript_detected || atBossLevel) {
					agent.speed = runSpeed * controllerMag;
					agent.acceleration = runAccel;
					player_anim.WalkAnim (agent.velocity.magnitude);

					energy -= energyDrain;

					trailRenderer_comp.time = 3f;
				} else {
					agent.speed = walkSpeed * controllerMag;
					agent.acceleration = walkAccel;
					player_anim.CrouchingAnim (agent.velocity.magnitude);

					evasionCounted = false;

					if (trailRenderer_comp.time > 0) {
						// The trail time is set to 3 while running and falls by 1.5 per real
						// second while walking, so it fades out over about 2 seconds.
						trailRenderer_comp.time -= 1.5f * Time.unscaledDeltaTime;
					}
				}
			} 
			// Checked apart from the distance test, so standing still recharges energy even near
			// the destination.
			if (agent.velocity.magnitude == 0) {
				player_anim.CrouchingIdleAnim ();
				energy += energyCharge;
			}
			energy = Mathf.Clamp (energy, 0, 100);

		}

		// Time scale is forced back to 1 so the death sequence runs at normal speed.
		if (!alive) {
			Time.timeScale = 1;
			Death(Time.fixedDeltaTime);
		}
	}

	public void ResetPosition()
	{
		input.raycastPoint = transform.position;
		oldRay = transform.position;
	}

	/// <summary>
	/// Runs on every physics step while dead, adding fixedDeltaTime to deathTimer. DeathGlitch is
	/// called on each step until 2.5 seconds have passed, and twice on the first step; after that
	/// RestartLevel is called on each step.
	/// </summary>
	void Death(float timeDif)
	{
		smr.materials = normalMats;
		camControl.DeathCamAngle();
		player_anim.Death();
		agent.enabled = false;
		if (deathTimer == 0)
		{
			input.DeathGlitch();
		}
		deathTimer += timeDif;
		if(deathTimer > 2.5f )
		{
			input.RestartLevel();
		}
		else
		{
			input.DeathGlitch();
		}
	}

	/// <summary>
	/// Casts a ray up to 100 units from the player toward the camera and shows the covered
	/// materials if anything is in the way; coveredSet keeps the materials from being reassigned on
	/// every call.
	/// </summary>
	void DrawSillhouette()
	{
		camDir = mainCam.transform.position - transform.position;
		Vector3 from = transform.position;
		r = new Ray (from, camDir);
		if (Physics.Raycast (r, 100f))
		{
			if (coveredSet == false)
			{
				smr.materials = coveredMats;
				coveredSet = true;
			}
		}
		else
		{
			if (coveredSet == true)
			{
				smr.materials = normalMats;
				coveredSet = false;
			}
		}
	}

	public void KiledByTurret()
	{
		alive = false;
	}

	/// <summary>
	/// Throws the player away from the enemy: killDir (1,0,0) gives force (5000, 4000, 0). The
	/// collider and agent are switched off so only the rigidbody moves, and the camera is parented
	/// to the player to follow it.
	/// </summary>
	public void Die_Flying(Vector3 enemyPos)
	{
		alive = false;
		Vector3 playerPos = this.transform.position;
		Vector3 killDir = (playerPos - enemyPos).normalized;

		col.enabled = false;
		agent.enabled = false;

		this.GetComponent<Rigidbody> ().AddForce (new Vector3 (killDir.x * 5000f, 4000f, killDir.z * 5000f));
		this.GetComponent<Rigidbody> ().drag = 0;
		this.GetComponent<Rigidbody> ().angularDrag = 0;
		this.GetComponent<Rigidbody> ().AddRelativeTorque (new Vector3 (10, 50, 30));

		mainCam.transform.parent = this.transform;
	}
	float elecTimer;
	/// <summary>
	/// Meant to be called on each step of a shock: the agent is held in place, and elecTimer cycles
	/// over about 0.2 seconds, showing covered materials below 0.1 and electrocuted ones above it,
	/// which sets or clears shocked.
	/// </summary>
	public void Electrocute()
	{
		agent.destination = this.transform.position;
		elecTimer += Time.fixedDeltaTime;
		if (elecTimer < 0.1f) {
			SetCoveredMaterial ();
		} else {
			SetElectocutedMaterial ();
		}
		if (elecTimer > 0.2f) {
			elecTimer = 0;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "Enemy")
		{
			if(collision.gameObject.GetComponent<enemySc>().hacked == false)
            {
				// enemy_deathPos is recorded only for the hit that kills, not for later hits on
				// the body.
				if (alive) {
					enemy_deathPos = collision.gameObject.transform.position;
				}
				collision.gameObject.GetComponent<enemySc> ().killPlayer ();
				alive = false;
			}
		}

		if(collision.gameObject.tag == "ZombieMaruta")
		{
			alive = false;
		}

		if(collision.gameObject.tag == "End")
		{
			// A locked goal resets the target to the player's own position so the agent stops
			// pushing into it.
			if(collision.gameObject.GetComponent<EndGoal>().unlocked == false)
			{
				input.raycastPoint = transform.position;
				oldRay = transform.position;
			}
			if(collision.gameObject.GetComponent<EndGoal>().unlocked == true)
			{
				collision.gameObject.GetComponent<BoxCollider>().enabled = false;
				collision.gameObject.GetComponent<EndGoal>().PlayerWins();
				input.levelEnded = true;
				Time.timeScale = 1;

				// Freezes every enemy, turret and drone so nothing acts after the win.
				foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
				{
					enemy.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
					enemy.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
					enemy.GetComponent<enemySc>().enabled = false;
				}
				foreach (GameObject turret in GameObject.FindGameObjectsWithTag("Turret"))
				{
					turret.GetComponent<turret_collision>().enabled = false;
				}
				foreach (GameObject drone in GameObject.FindGameObjectsWithTag("Drone"))
				{
					drone.GetComponent<drone_enemy>().enabled = false;
				}

				cornerLines.SetColors(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0));
				camControl.gameObject.GetComponent<Input_script>().targetGraphicObj.SetActive(false);
				camControl.gameObject.GetComponent<Input_script>().enabled = false;
				camControl.enabled = false;

				// Both raycastPoint and oldRay are set, so FixedUpdate keeps sending the agent to
				// the off-screen end point.
				agent.destination = offscreenEndCubeObj.transform.position;


				input.raycastPoint = offscreenEndCubeObj.transform.position;
				oldRay = offscreenEndCubeObj.transform.position;

				UICanvas_script.EndLevel ();
            }
		}
	}
	void OnCollisionStay(Collision collision)
	{
		if (collision.gameObject.tag == "Plane") {
			currentFloor = collision.gameObject;
		}
	}

	/// <summary>
	/// Turns a horizontal direction into a yaw angle in degrees from atan(z/x), adjusted by
	/// quadrant, with only one branch taken. For example, (0,0,-1) gives atan(-infinity) = -90,
	/// then abs gives 90. The zero vector gives 0/0 = NaN, which is returned as 0.
	/// </summary>
	float AngleCalculator(Vector3 moDir)
	{
		float angle = Mathf.Atan(moDir.z / moDir.x) * Mathf.Rad2Deg;

		if (moDir.x >= 0 && moDir.z < 0)
		{
			angle = Mathf.Abs(angle);
		}
		if (moDir.x < 0 && moDir.z < 0)
		{
			angle = 180 - angle;
		}
		if (moDir.x < 0 && moDir.z >= 0)
		{
			angle = 180 - angle;
		}
		if (moDir.x >= 0 && moDir.z >= 0)
		{
			angle = 360 - angle;
		}

		if (float.IsNaN (angle)) {
			angle = 0.0f;
		}

		return angle;
	}

    /// <summary>
    /// After 180 seconds without key, mouse-button or axis input, every enemy gets detectionTimer 7
    /// and the player's position, once per idle period; any input restarts the count.
    /// </summary>
    private void RunIdleTimer()
    {
        idleTimer += Time.deltaTime;
        if(idleTimer > 3 * 60.0f && !allEnemiesNowKnow)
        {
            allEnemiesNowKnow = true;
            foreach(enemySc it in enemy_scripts)
            {
                it.detectionTimer = 7f;
                it.lines_parent.playerLastLocation = gameObject.transform.position;
            }
        }
        if (Input.anyKey || (Input.GetMouseButton(0)) || Mathf.Abs(Input.GetAxis("Horizontal")) > 0 || Mathf.Abs(Input.GetAxis("Vertical")) > 0)
        {
            idleTimer = 0;
            allEnemiesNowKnow = false;
        }
    }

	public void PlayIdleAnim()
	{
		player_anim.Reborn ();
	}

	public void Enable_BlobShadow(bool enable_bool)
	{
		
		blobShadowProjector_obj.SetActive (enable_bool);
	}

	public baby_maruta_animation Return_PlayerAnim()
	{
		return baby_maruta_anim;
	}
}
