using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class enemySc : MonoBehaviour
{
    // These reference the gameobjects the enemy is trying to patrol to
    public GameObject[] moveTarget;

    // thse are used to change enemy's behaviour depending on whether the player has been detected
    private float velocityMultiplier;
    private float targetDistThresh;
    private float obstacleDistThresh;

    // These index which target the enemy is heading to
    public int moveTargetNum;
    private bool moveTargetNumInc;

    // This tracks the timer for how long the robot has been at a certain destination
    private float moveTargetTimer;
    private float targetStayTimeAmount = 0.8f;

    public int randomTargetNum;

    // this tracks the direction of the enemy's movement
    private Vector3 movementDir;

    // This manages the distance to the targets
    private float distToTarget;
    private float distToObstacle;


    public bool isAtWall;
    public bool spinning;
    // This sets the sign of the direction in which the enemy spins when it reaches its destination
    private float spinDirection;
    public float detectionSpinTimeAmount = 3.5f;

    // self explanatory, self-references
    private Rigidbody rbd;

    // Raycasting variables
    private Ray r;
    private RaycastHit hit = new RaycastHit();
    private Vector3 raycastPoint;

    // Tracks whether the enemy is touching the floor
    private bool onFloor;

    // This is the spotlight game object
    public GameObject spotlight;

    // This is the gameobject containing the script and component for the collider on top of the body, the player must run through to die
    public GameObject collider;

    // This establishes which light component is used
    private Light light;

    // This finds the Enemy_Collider (Player) script on the Collider gameobject, which notifies whether the player is inside the collider
    private Enemy_Collider enemy_collider;

    // This is the collider attached to the body
    private SphereCollider enemy_body_collider;

    // These are used to track the enemy's current status, and send command to unity's navmesh agent interface
    // as to where the bot should go
    private float playerDistance = 100f;
    public float detectionTimer;
    private NavMeshAgent agent;

    // The gameobject containing the robot's mesh and bones
    public GameObject robotBody;


    // patrol and chase speeds
    private float patrolSpeed;
    private float chaseSpeed;
    private float patrolSpeed_turning;
    private float patrolSpeed_Val;

    // these track the arms and their joints
    public GameObject armL;
    public GameObject armR;
    public GameObject armLJoint2;
    public GameObject armLJoint3;
    public GameObject armRJoint2;
    public GameObject armRJoint3;

    // These are used to generate the waving motion of the arms when the robot is walking
    private float noiseArmL;
    private float noiseArmR;
    private float armLAngle;
    private float armRAngle;
    private Vector3 armLEuler;
    private Vector3 armREuler;

    // tracks whether the player was seen by the enemy
    public bool playerLocation_known;

    // tracks whether the player has been caught
    private bool playerCaught;

    // Player info storage
    public GameObject player;
    private PlayerSkills skill_script;

    private enemySc[] otherEnemyScripts;

    // track script Enemy_lines_parent
    public Enemy_lines_parent lines_parent;
    private GameObject lines_parent_obj;

    // Checks if engage audio has been played?
    private bool engageAudioPlayed;

    // These are the sound-generators
    public AudioSource chase_audio;
    public AudioSource engage_audio;
    public AudioSource speech_audio;
    public AudioSource hacking_audio;
    public AudioSource hacked_audio;
    public AudioSource tentacle_audio;
    private static float speechTimerThreshold = 0.3f;
    private float speechTimer;
    public bool seeingDummy;

    // These are the clips associated with the speech sounds
    public AudioClip[] speechClips;

    private Input_script camInputScript;
    private int pastFrames;

    private Vector3[] playerPastPositions;
    private Vector3[] playerPastRotations;
    private Vector3[] agentPastDestination;
    private Vector3[] agentPastVelocity;
    private int[] pastMoveTargetNum;
    private bool[] playerPastHackStatus;
    private float[] playerPastHackTimer;
    private float[] pastHackProgress;
    private Vector3 destPastPosition;
    private Vector3 destPastRotation;
    private Vector3 destAgentDestination;
    private Vector3 destAgentVelocity;
    private int destMoveNum;
    private bool destHackStatus;
    private float destPastHackTimer;

    Collider enemyCol;

    [SerializeField]
    private bool recalling;
    private float recallFrameCount;
    int localFrameNumber;

    // whether this enemy can be hacked
    public bool hackable;

    // these are the two lineRenderers for radius and hack-time circle
    private LineRenderer lr;
    private LineRenderer colliderLR;

    // The size ratio of the inner circle
    private float colliderLRRatio = 0.3f;
    public float hackProgress;

    // private hackButton instance
    private hackButton hackButton_script;
    // whether the enemy shifts into white to show it has been hacked
    public bool hacked;

    // whether the enemy is currently being hacked
    public bool currentlyBeingHacked;

    // this GameObject contains the line-style hack!
    private GameObject hackLines_obj;

    // These variables are used to draw the hack-distance and hack-progress circle(s)
    private static float hackDistanceThreshold = 3.7f;
    private static float hackLineHeight = -0.45f;
    private static int circleVertexCount = 75;
    private float hackAngleIncrement;
    GameObject[] enemies;
    enemySc[] enemies_scripts;
    public bool helpHackedObject;
    private bool sentHackSOSsignal;
    private static float lineStaticSize = 0.4f;
    public GameObject notifiedNearBot;
    enemySc enemy_script_hackRescue;

    private Color gizmoColor;

    // vars to track bot stationary
    private float stationaryTimer;

    // this is the object ref. to the 3D device model
    GameObject hackDeviceModel;

    // used to create the next-target visualisation
    GameObject nextTargetObj;
    GameObject nextTargetSprite0;
    GameObject nextTargetSprite1;
    LineRenderer nextTargetLR;
    SpriteRenderer nextTargetSR0;
    SpriteRenderer nextTargetSR1;
    public Material dottedMaterial;

    // determines if the robot has been set to hard mode or not
    bool hardMode;
    bool CollisionCycling;

    // blobShadowProjectorObject
    GameObject blobShadowProjector_obj;

    // Level number, used to determine whether can play iteration feature
    int levelNum;
    private float levelSize = 50f;
    [SerializeField]
    private Vector3 destinationPrint;

    // called on awake
    void Awake()
    {
        HackSetup();
        // Set the colour for visibility in debugging
        gizmoColor = new Color(Random.Range(0f, 1.0f), Random.Range(0f, 1.0f), Random.Range(0f, 1.0f));

        // Setting up Camera input script var
        camInputScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();
        pastFrames = camInputScript.GetPastFrames();
        recallFrameCount = camInputScript.GetRecallFrameCount();

        // Called to establish the agent and set a random idle target for the enemy
        agent = GetComponent<NavMeshAgent>();
        agent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        agent.avoidancePriority = Mathf.RoundToInt(Random.Range(0f, 100f));
        TargetLoc();

        player = GameObject.FindGameObjectWithTag("Player");
        hackDeviceModel = GameObject.FindGameObjectWithTag("HackDeviceModel");

        skill_script = player.GetComponent<PlayerSkills>();

        // Script to setup local cached instance of closest enemy object
        SetUpNearBots();
        enemy_script_hackRescue = null;
        notifiedNearBot = gameObject;

        hardMode = PlayerPrefs.GetInt("easyModeZero_hardModeOne") == 1 ? true : false;

        levelNum = PlayerPrefs.GetInt("combinedLoadPoint");
    }

    // Called on the first frame, for setting more basic objects and attributes
    void Start()
    {
        movementDir = new Vector3(1, 0, 0);
        rbd = GetComponent<Rigidbody>();
        rbd.drag = 100;
        moveTargetNumInc = true;

        light = spotlight.GetComponent<Light>();
        enemy_collider = collider.GetComponent<Enemy_Collider>();
        enemy_body_collider = GetComponent<SphereCollider>();
        lines_parent = transform.GetComponentInChildren<Enemy_lines_parent>();
        lines_parent_obj = lines_parent.gameObject;

        agent.avoidancePriority = Mathf.FloorToInt(Random.Range(1f, 100f));

        velocityMultiplier = 1.7f;
        targetDistThresh = 1f;
        obstacleDistThresh = 2f;
        chaseSpeed = Random.Range(4.5f, 4.8f);
        patrolSpeed_Val = Random.Range(0.95f, 1.1f);

        if (hardMode){
            chaseSpeed *= 1.35f;
            patrolSpeed_Val *= 1.4f;
        }

        patrolSpeed_turning = 0.1f;

        agent.angularSpeed = 90f;
        agent.acceleration = 200f;

        noiseArmL = Random.Range(0, 50);
        noiseArmR = Random.Range(50, 100);

        randomTargetNum = Mathf.FloorToInt(Random.Range(0, moveTarget.Length - 0.1f));

        SetupColliderLocSize();

        ResetPastFrames();

        enemyCol = GetComponent<Collider>();

        SetUpTargetIndicatorLR();

        blobShadowProjector_obj = robotBody.transform.GetChild(14).gameObject;
        Enable_BlobShadow(false);
    }

    void SetUpTargetIndicatorLR(){
        nextTargetObj = new GameObject();
        nextTargetObj.name = "targetIndicator";
        nextTargetObj.transform.parent = transform;
        nextTargetLR = nextTargetObj.AddComponent<LineRenderer>();
        nextTargetLR.positionCount = 2;

        for (int i = 0; i < nextTargetLR.positionCount; i++) {
            nextTargetLR.SetPosition (i, Vector3.zero);
        }

        // setup child objects for sprite rendering on invidual points
        nextTargetSprite0 = new GameObject();
        nextTargetSprite1 = new GameObject();
        nextTargetSprite0.transform.parent = nextTargetObj.transform;
        nextTargetSprite1.transform.parent = nextTargetObj.transform;

        nextTargetSR0 = nextTargetSprite0.AddComponent<SpriteRenderer>();
        nextTargetSR1 = nextTargetSprite1.AddComponent<SpriteRenderer>();

        // add static image as sprite
        Texture2D texture = Resources.Load("dot") as Texture2D;
        Sprite dot_sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        nextTargetSR0.sprite = dot_sprite;
        nextTargetSR1.sprite = dot_sprite;

        Material dottedLineMat = new Material(Shader.Find("Sprites/Default"));
        nextTargetLR.materials = new Material[1] {dottedLineMat};

        nextTargetLR.positionCount = 30;

        for (int i = 0; i < nextTargetLR.positionCount; i++) {
            nextTargetLR.SetPosition (i, Vector3.zero);
        }

        nextTargetLR.useWorldSpace = true;
        nextTargetLR.startColor = Color.white;
        nextTargetLR.endColor = Color.white;
        nextTargetLR.startWidth = 0.01f;
        nextTargetLR.endWidth = 0.01f;

        nextTargetSprite0.transform.localEulerAngles = new Vector3(90, 0, 0);
        nextTargetSprite0.transform.localScale = Vector3.one * 0.3f;
        nextTargetSprite1.transform.localEulerAngles = new Vector3(90, 0, 0);
        nextTargetSprite1.transform.localScale = Vector3.one * 0.8f;
    }

    public void ResetPastFrames()
    {
        camInputScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();

        pastFrames = camInputScript.GetPastFrames();
        playerPastPositions = new Vector3[pastFrames];
        playerPastRotations = new Vector3[pastFrames];
        agentPastDestination = new Vector3[pastFrames];
        agentPastVelocity = new Vector3[pastFrames];
        pastMoveTargetNum = new int[pastFrames];
        playerPastHackStatus = new bool[pastFrames];
        playerPastHackTimer = new float[pastFrames];
        pastHackProgress = new float[pastFrames];

        for (int i = 0; i < playerPastPositions.Length; i++)
        {
            playerPastPositions[i] = transform.position;
            agentPastDestination[i] = transform.position;
            pastMoveTargetNum[i] = moveTargetNum;
            agentPastVelocity[i] = Vector3.zero;
            playerPastHackStatus[i] = false;
            playerPastHackTimer[i] = 0.0f;
            pastHackProgress[i] = 0.0f;
        }

        for (int i = 0; i < playerPastRotations.Length; i++)
        {
            playerPastRotations[i] = robotBody.transform.rotation.eulerAngles;
        }
    }

    public void Reset()
    {
        TargetLoc();
        recalling = false;
        hacked = false;
        hackTimer = hackTimerThreshold + 0.1f;
        detectionTimer = -0.1f;
        lines_parent.playerDetected = false;
        lines_parent.playerLastLocation = transform.position;
        StartCoroutine(Reset_Coroutine());
        robotBody.transform.localEulerAngles = new Vector3(0, 90, 0);
    }

    public IEnumerator Reset_Coroutine()
    {
        // disable-enable collider trigger mesh, to stop surprise attacks
        lines_parent.gameObject.SetActive(false);
        lines_parent.playerLastLocation = transform.position;
        lines_parent.playerDetected = false;

        yield return new WaitForSeconds(0.033f);
        playerCaught = false;

        lines_parent.playerLastLocation = transform.position;
        lines_parent.playerDetected = false;

        light.color = Color.white;
        rbd.useGravity = true;
        rbd.isKinematic = false;
        agent.enabled = true;

        yield return new WaitForSeconds(0.1f);
        lines_parent.gameObject.SetActive(true);
        lr.enabled = true;
        hackCircle_sprite.SetActive(true);

        armLEuler = new Vector3(0f, 90f, 0f);
        armREuler = new Vector3(0f, 90f, 0f);
        armL.transform.localEulerAngles = armLEuler;
        armR.transform.localEulerAngles = armREuler;
        armLJoint2.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
        armRJoint2.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
        armLJoint3.transform.localPosition = new Vector3(-0.2743844f, 0f, 0f);
        armRJoint3.transform.localPosition = new Vector3(-0.2743844f, 0f, 0f);
        lines_parent.playerLastLocation = transform.position;
        lines_parent.playerDetected = false;
    }

    void SetupColliderLocSize()
    {
        // Set Collider Trigger position and size
        collider.transform.localPosition = new Vector3(0f, 0.44f, 3.61f);
        collider.transform.localEulerAngles = new Vector3(0f, 270f, 90f);
        collider.transform.localScale = new Vector3(1.5f, 8.5f, 3.2f);

        // Positions spotlight at the very end of the collider
        spotlight.transform.localPosition = new Vector3(0f, 1.08f, 0.1f);
        spotlight.transform.localEulerAngles = new Vector3(35f, 0.1052f, 0.2095f);
        spotlight.transform.localScale = new Vector3(1.0f, 2.04718f, 0.51237f);

        // Resets light angle
        spotlight.transform.localEulerAngles = new Vector3(0, 0, 0);
        light.range = 4.7f;
    }

    void SwitchColliderSize(int detectedState)
    {
        // if the player has not yet been spotted, equip short range vision to give the player a chance to avoid danger
        if (detectedState == 0)
        {
            collider.transform.localPosition = new Vector3(0f, 0.44f, 3.61f);
            collider.transform.localEulerAngles = new Vector3(0f, 270f, 90f);
            collider.transform.localScale = new Vector3(8.0f, 8.5f, 5.0f);
            engageAudioPlayed = false;
        }
        else
        {
            collider.transform.localPosition = new Vector3(0f, 0.44f, 7.3f);
            collider.transform.localEulerAngles = new Vector3(0f, 270f, 90f);
            collider.transform.localScale = new Vector3(8.0f, 17f, 20f);
            if (!engageAudioPlayed)
            {
                PlayAudio("engage");
                engageAudioPlayed = true;
            }
        }

    }

    void TargetLoc()
    {
        agent.enabled = false;

        // List to hold all in-scene movetargets.
        GameObject[] startTargets = new GameObject[2] {transform.parent.GetChild(1).gameObject, transform.parent.GetChild(2).gameObject};
        List<GameObject> movetargetsList = new List<GameObject>();
        
        foreach(var g in GameObject.FindGameObjectsWithTag("EnemyTarget"))
        {
            float dist = Vector3.Distance(transform.position, g.transform.position);
            bool sameScene = gameObject.scene.name == g.gameObject.scene.name;
            
            if (dist < 35 || g == transform.parent.GetChild(1).gameObject || g == transform.parent.GetChild(2).gameObject)
            {
                if (sameScene)
                    movetargetsList.Add(g);
            }
        }
        
        moveTarget = movetargetsList.ToArray();
        moveTargetNum = Mathf.FloorToInt(Random.Range(0, startTargets.Length - 0.1f));

        // Sets the new position to one of the set starting points
        transform.position = startTargets[Mathf.FloorToInt(Random.value*2)].transform.position;

        agent.enabled = true;
    }

    void RandomLoc()
    {
        float newX = Random.Range(-8, 8);
        float newY = 20f;
        float newZ = Random.Range(-8, 8);
        transform.position = new Vector3(newX, newY, newZ);
    }

    void UpdateArmAngle(float timeDif)
    {
        noiseArmL += timeDif * 2;
        noiseArmR += timeDif * 2;

        armLAngle = Mathf.Lerp(-50, 50, Mathf.PerlinNoise(noiseArmL, 0));
        armRAngle = Mathf.Lerp(-50, 50, Mathf.PerlinNoise(noiseArmR, 0));

        armLEuler = new Vector3(armL.transform.localEulerAngles.x, armL.transform.localEulerAngles.y, armLAngle);
        armREuler = new Vector3(armR.transform.localEulerAngles.x, armR.transform.localEulerAngles.y, armRAngle);

        armL.transform.localEulerAngles = armLEuler;
        armR.transform.localEulerAngles = armREuler;
    }

    public float return_hackTimerThreshold()
    {
        return hackTimerThreshold;
    }

    // These variables are all used to manage the different states of the hacking minigame
    public float hackTimer;
    private float hackTimerThreshold = 10f;
    private float hackSpeedMultiplier = 45.0f;
    public GameObject hackCircle_sprite;
    private SpriteRenderer hackCircle_sprite_comp;
    private Color hackCircle_hackingColour;
    private Color hackCircle_hackedColour;
    private static float hackCirlceStartSize;
    private static float hackCircleFullScale = 2.3f;
    private float secondCircleSize_yes = 1.3f;
    private float secondCircleSize_no = 2f;
    public LineRenderer lr2;
    public bool hackLineToPlayer_needed;


    // This function creates the circles used for the hacking minigame, almost all of the logic
    // used in these circles is determined by this function
    void HackSetup()
    {
        hackButton_script = GameObject.FindGameObjectWithTag("hackButton").GetComponent<hackButton>();
        lr = GetComponent<LineRenderer>();

        hackLines_obj = transform.GetChild(2).gameObject;
        hackLines_obj.SetActive(true);

        // setting vars for the hack-duration line
        lr.SetWidth(0.025f, 0.025f);
        lr.SetVertexCount(circleVertexCount);
        lr.useWorldSpace = false;
        lr.enabled = true;

        Color lineColor = new Color(1, 1, 1, 0.7f);
        lr.SetColors(lineColor, lineColor);
        lr.useWorldSpace = true;


        GameObject colliderLR_obj = new GameObject();
        colliderLR_obj.transform.parent = transform;
        colliderLR_obj.transform.localPosition = Vector3.zero;
        // setting vars for the collider-size line
        colliderLR = colliderLR_obj.AddComponent<LineRenderer>();

        colliderLR.SetWidth(0.025f, 0.025f);
        colliderLR.SetVertexCount(circleVertexCount);
        colliderLR.useWorldSpace = false;
        colliderLR.enabled = true;

        colliderLR.SetColors(lineColor, lineColor);
        colliderLR.useWorldSpace = true;

        colliderLR.material = lr.material;

        hackCircle_sprite_comp = hackCircle_sprite.GetComponent<SpriteRenderer>();
        hackCircle_hackingColour = new Color(1.0f, 1.0f, 1.0f, 0.17f);
        hackCircle_hackedColour = new Color(0.0f, 0.0f, 0.0f, 0.35f);

        hackCircle_sprite_comp.color = new Color(1.0f, 1.0f, 1.0f, 0.17f);

        hackAngleIncrement = (2 * Mathf.PI) / ((circleVertexCount / 2) - 1);

        for (int i = 0; i < circleVertexCount; i++)
        {
            float angle = hackAngleIncrement * i;
            lr.SetPosition(i, new Vector3(Mathf.Cos(angle) * hackDistanceThreshold * 2, hackLineHeight, Mathf.Sin(angle) * hackDistanceThreshold * 2));

            colliderLR.SetPosition(i, new Vector3(Mathf.Cos(angle) * hackDistanceThreshold * colliderLRRatio, hackLineHeight, Mathf.Sin(angle) * hackDistanceThreshold * colliderLRRatio));
        }
    }

    // This logic handles the more nuanced behaviours in how the robot reacts to the player's hacking methods
    void HackUpdate()
    {
        playerDistance = Vector3.Distance(player.transform.position, transform.position);
        hackLineToPlayer_needed = false;

        hackCircle_sprite.transform.localScale = new Vector3(((hackCircleFullScale - hackCirlceStartSize) * hackProgress / 100f) + hackCirlceStartSize, ((hackCircleFullScale - hackCirlceStartSize) * hackProgress / 100f) + hackCirlceStartSize, 1);
        hackCircle_sprite.transform.localScale *= 1.2f;
        hackCircle_sprite_comp.color = hackCircle_hackingColour;

        if (hackable && playerDistance < hackDistanceThreshold)
        {
            lr.enabled = true;
            // If hackable, the circles are drawn, depending on how far away the player is
            for (int i = 0; i < circleVertexCount; i++)
            {
                float angle = hackAngleIncrement * i;
                Vector3 pos = transform.position + new Vector3(Mathf.Cos(angle) * hackDistanceThreshold, hackLineHeight, Mathf.Sin(angle) * hackDistanceThreshold);
                lr.SetPosition(i, pos);

                Vector3 colliderLR_pos = transform.position + new Vector3(Mathf.Cos(angle) * hackDistanceThreshold * colliderLRRatio, hackLineHeight, Mathf.Sin(angle) * hackDistanceThreshold * colliderLRRatio);
                colliderLR.SetPosition(i, colliderLR_pos);
            }
            hackLineToPlayer_needed = true;

            // This if statement checks whether the target is pressed, and also that the enemy hasn't 
            // already been hacked, so that it can repeatedly hack a second enemy
            if (hackButton_script.pressed && !hacked)
            {
                if (hackProgress == 0f)
                    PlayAudio("hacking");
                else
                    PlayAudio("unpause_hacking");

                // Call script to notify nearby bots to help with hacking
                if (enemies.Length > 0 && hardMode)
                    NotifyNearBot(false);

                hackProgress += Time.deltaTime * hackSpeedMultiplier;
                currentlyBeingHacked = true;

            }
            if (!hackButton_script.pressed)
            {
                if (!hacked) PlayAudio("pause_hacking");
                currentlyBeingHacked = false;
            }

        }
        else
        {
            lr.enabled = true;
            // The player is out of range or the enemy cannot be hacked, so the hack circle is hidden
            hackCircle_sprite.transform.localScale = Vector3.zero;

            if (!hacked)
            {
                PlayAudio("stop_hacking");
            }

            currentlyBeingHacked = false;
        }

        if (hackProgress > 100f)
        {
            hacked = true;
            PlayAudio("stop_hacking");
            lr.enabled = true;
        }
        if (hacked)
        {
            lr.enabled = true;
            // If the enemy has been hacked, the larger circle stays active, and it is shrunk in a pacman style
            for (int i = 0; i < circleVertexCount; i++)
            {
                float angle = hackAngleIncrement * i;
                Vector3 pos = transform.position + new Vector3(Mathf.Cos(angle) * hackDistanceThreshold, hackLineHeight, Mathf.Sin(angle) * hackDistanceThreshold);
                lr.SetPosition(i, pos);

            }
            lines_parent.playerDetected = false;
            PlayAudio("play_hacked");
            hackTimer += Time.deltaTime;

            // Manages the colour of the circle
            hackCircle_sprite_comp.color = hackCircle_hackedColour;

            float newHackCircleSize = ((hackCircleFullScale - hackCirlceStartSize) * (secondCircleSize_yes - (hackTimer/hackTimerThreshold)));
            hackCircle_sprite.transform.localScale = new Vector3(newHackCircleSize, newHackCircleSize, 1);

            hackLines_obj.SetActive(true);

            if (!sentHackSOSsignal){
                // Call script to notify nearby bots to help with hacking
                if (enemies.Length > 0 && hardMode)
                    NotifyNearBot(true);

                sentHackSOSsignal = true;

                //Recharge var 
                camInputScript.RechargeRecallMeter_Hacked();
            } 
            base.transform.eulerAngles = new Vector3(0f, base.transform.eulerAngles.y + Time.deltaTime*100f, 0f);

            lines_parent.Unhack_GradualLine();
            lines_parent_obj.SetActive(false);
        }

        else
        {
            PlayAudio("stop_hacked");
        }


        // Resets the state of the enemy after the hacktimer threshold is exceeded
        if (hackTimer > hackTimerThreshold)
        {
            UnHack();
        }

        // The agent is disabled while the enemy is hacked
        if (!recalling)
            agent.enabled = !hacked;

        // The circles are rendered in world space, so they don't rotate with the enemy
        lr.enabled = true;
        for (int i = 0; i < circleVertexCount; i++)
        {
            float angle = hackAngleIncrement * i;
            Vector3 pos = transform.position + new Vector3(Mathf.Cos(angle) * hackDistanceThreshold, hackLineHeight, Mathf.Sin(angle) * hackDistanceThreshold);
            lr.SetPosition(i, pos);

            Vector3 colliderLR_pos = transform.position + new Vector3(Mathf.Cos(angle) * hackDistanceThreshold * colliderLRRatio, hackLineHeight, Mathf.Sin(angle) * hackDistanceThreshold * colliderLRRatio);
            colliderLR.SetPosition(i, colliderLR_pos);
        }
        // This logic handles the behaviour depending on how close the player is
        if (playerDistance < hackDistanceThreshold)
        {
            colliderLR.enabled = true;

            if (playerDistance > hackDistanceThreshold * 0.66f)
            {
                lr.startColor = Color.white;
                lr.endColor = Color.white;

                colliderLR.startColor = Color.white;
                colliderLR.endColor = Color.white;
            }
            // Here, the lr goes red, to tell the player they must move away,
            // but they can still hack
            else
            {
                lr.startColor = Color.red;
                lr.endColor = Color.red;
                colliderLR.startColor = Color.red;
                colliderLR.endColor = Color.red;
            }
        }

        // If the player is too far, the outer circle pulses, to alert the player they can be hacked if they are close
        else
        {
            colliderLR.enabled = false;
            lr.startColor = new Color(1, 1, 1, Mathf.Sin(Time.time * 3f) * 0.05f + 0.15f);
            lr.endColor = new Color(1, 1, 1, Mathf.Sin(Time.time * 3f) * 0.05f + 0.15f);
        }
        if (hacked)
        {
            lr.startColor = Color.white;
            lr.endColor = Color.white;

            colliderLR.startColor = Color.white;
            colliderLR.endColor = Color.white;
        }
    }

    // This function is to shift the enemy back to baseline
    void UnHack()
    {
        hackProgress = 0f;
        hacked = false;
        helpHackedObject = false;
        sentHackSOSsignal = false;
        hackTimer = 0f;
        unHackByCollisionRunning = false;
        lines_parent_obj.SetActive(true);
        lines_parent.Unhack_GradualLine();
        hackCircle_sprite.transform.localScale = Vector3.zero;
        lr.enabled = true;
        PlayAudio("stop_hacked");

        detectionTimer = -1f;
    }

    bool unHackByCollisionRunning;

    IEnumerator unHackByCollision()
    {
        unHackByCollisionRunning = true;
        while (unHackByCollisionRunning && hacked)
        {
            hackTimer += Time.deltaTime * 3f;
            transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y + Time.deltaTime * 100f, 0f);

            yield return new WaitForEndOfFrame();
        }

        unHackByCollisionRunning = false;
    }

    // This is the main update function, and most of the game logic happens here.
    void Update()
    {
        hackSpeedMultiplier = skill_script.RobotHackSpeed();
        // First checks if entities are playing, for ending the scene
        if (!playerCaught)
        {
            HackUpdate();

            if (!hacked)
                UpdateArmAngle(Time.deltaTime);
            
            float nextTarget_diffRate = 2f;
            SetNextTargetIndicator();
            float nextTarget_dist = Vector3.Distance(transform.position, moveTarget[moveTargetNum].transform.position);
            nextTargetLR.startColor = Color.Lerp(nextTargetLR.startColor, Color.clear, Time.deltaTime * nextTarget_diffRate);
            nextTargetLR.endColor = Color.Lerp(nextTargetLR.endColor, Color.clear, Time.deltaTime * nextTarget_diffRate);
            nextTargetSR0.color = Color.Lerp(nextTargetSR0.color, Color.clear, Time.deltaTime * nextTarget_diffRate);
            nextTargetSR1.color = Color.Lerp(nextTargetSR1.color, Color.clear, Time.deltaTime * nextTarget_diffRate);
        }

        if (currentlyBeingHacked)
        {
            patrolSpeed = patrolSpeed_Val * 0.6f;
        }
        else
        {
            patrolSpeed = patrolSpeed_Val;
        }

        speechTimer += Time.deltaTime;
        seeingDummy = lines_parent.seeingDummy;

        // This logic handles the core switch between chasing and tracking the player
        if (!playerCaught && !recalling && !hacked)
        {
            agent.updateRotation = false;

            detectionTimer -= Time.deltaTime;
            if (lines_parent.playerDetected && !recalling)
            {
                detectionTimer = detectionSpinTimeAmount;
                agent.angularSpeed = 600f;
            }

            // When the player is not detected
            if (detectionTimer < 0)
            {
                agent.angularSpeed = 100f;
                PlayAudio("lost");

                if(!CollisionCycling)
                    TargetPatrol(Time.deltaTime);
                hackable = true;

                light.color = Color.white;
                playerLocation_known = false;
            }

            // When the player is detected
            else
            {
                PlayAudio("chase");
                light.color = Color.red;

                agent.speed = velocityMultiplier * chaseSpeed;

                ChasePlayer();

            }
        }
        if (hacked)
        {
            agent.speed = 0;
        }

        if (playerCaught)
        {
            UnHack();

            Vector3 faceDir = new Vector3(0, 90f, 0);
            light.color = Color.red;

            // Slows down the enemy momentum and makes it face the player
            rbd.useGravity = false;
            rbd.isKinematic = true;
            // This jumpscare event needed to stop the enemy collider being interferred,
            // or it counts double
            lines_parent.gameObject.SetActive(false);
            lr.enabled = true;
            hackCircle_sprite.SetActive(false);

            // sets the arm positions for the killing position
            armLEuler = new Vector3(armL.transform.localEulerAngles.x, armL.transform.localEulerAngles.y, 5);
            armREuler = new Vector3(armR.transform.localEulerAngles.x, armR.transform.localEulerAngles.y, -5);
            armL.transform.localEulerAngles = armLEuler;
            armR.transform.localEulerAngles = armREuler;

            armLJoint2.transform.localEulerAngles = new Vector3(0f, 0f, killArmAngle(armLJoint2));
            armRJoint2.transform.localEulerAngles = new Vector3(0f, 0f, killArmAngle(armRJoint2));

            float armJointX = Mathf.Lerp(armLJoint3.transform.localPosition.x, -1.5f, Time.deltaTime * 2f);
            armLJoint3.transform.localPosition = new Vector3(armJointX, 0f, 0f);
            armRJoint3.transform.localPosition = new Vector3(armJointX, 0f, 0f);

            // turns agent off, so that robot does not fight this rotation
            agent.enabled = false;
            // Makes the body point toward the player
            movementDir = player.gameObject.transform.position - transform.position;
            FaceMovingDirection(20f);
        }
        if (agent.enabled)
            destinationPrint = agent.destination;
    }


    private void FixedUpdate()
    {
        playerPastPositions[playerPastPositions.Length - 1] = transform.position;
        playerPastRotations[playerPastRotations.Length - 1] = robotBody.transform.eulerAngles;
        agentPastDestination[playerPastRotations.Length - 1] = agent.destination;
        agentPastVelocity[playerPastPositions.Length - 1] = agent.velocity;
        pastMoveTargetNum[pastMoveTargetNum.Length - 1] = moveTargetNum;
        playerPastHackStatus[playerPastPositions.Length - 1] = hacked;
        playerPastHackTimer[playerPastPositions.Length - 1] = hackTimer;
        pastHackProgress[pastHackProgress.Length - 1] = hackProgress;

        for (int i = 0; i < playerPastPositions.Length - 1; i++)
        {
            playerPastPositions[i] = playerPastPositions[i + 1];
            playerPastRotations[i] = playerPastRotations[i + 1];
            agentPastDestination[i] = agentPastDestination[i + 1];
            agentPastVelocity[i] = agentPastVelocity[i + 1];
            pastMoveTargetNum[i] = pastMoveTargetNum[i + 1];
            playerPastHackStatus[i] = playerPastHackStatus[i + 1];
            playerPastHackTimer[i] = playerPastHackTimer[i + 1];
            pastHackProgress[i] = pastHackProgress[i + 1];
        }
    }

    // A quick function to calucate the angle of the multi-dimensional arm based on the position of the robot,
    // so as to make the attacking arm face the player.
    float killArmAngle(GameObject armJoint)
    {
        // Resets each position on the Y axis
        Vector3 armJointPos = new Vector3(armJoint.transform.position.x, 0f, armJoint.transform.position.z);
        Vector3 playerPos = new Vector3(player.transform.position.x, 0f, player.transform.position.z);
        Vector3 botBodyPos = new Vector3(transform.position.x, 0f, transform.position.z);

        Vector3 vectorA = playerPos - armJointPos;
        Vector3 vectorB = playerPos - botBodyPos;

        float angle = Vector3.Angle(vectorA, vectorB) + 90;

        // Gets rid of any NaN artefacts
        if (float.IsNaN(angle))
            return 120f;
        else
            return angle;
    }

    // This simple vector calculation removes the Y axis in the positions to remove 3D height differences
    // from the calculations
    Vector3 ZeroYDistance(Vector3 inputVector)
    {
        return new Vector3(inputVector.x, 0, inputVector.z);
    }

    // This function manages the patrol behaviour of the enemy and "movetarget" assignment
    void TargetPatrol(float timeDif)
    {
        // This script is for moving along the patrol, unless hack notification overrides this
        if (helpHackedObject)
            distToTarget = Vector3.Distance(ZeroYDistance(hackedObject_location), ZeroYDistance(transform.position));
        else
            distToTarget = Vector3.Distance(ZeroYDistance(moveTarget[moveTargetNum].transform.position), ZeroYDistance(transform.position));
        agent.speed = velocityMultiplier * patrolSpeed;

        // target distance thresh is the max distance from the target, which will trigger new target
        if (distToTarget > targetDistThresh && !recalling)
        {
            if (helpHackedObject)
                agent.SetDestination(hackedObject_location);
            else
                agent.SetDestination(moveTarget[moveTargetNum].transform.position);
        }

        cycling = false;
        // Switch the new target after stopping at the previous target for "n" seconds 
        if (distToTarget <= targetDistThresh)
        {
            moveTargetTimer += timeDif;
            helpHackedObject = false;

            if (moveTargetTimer > targetStayTimeAmount)
            {

                moveTargetTimer = 0f;

                CycleMoveTargetNum();
                turningFrameCount = 0;
            }
        } 

        // Faces the direction the robot is moving
        if (agent.velocity.magnitude > 0)
        {
            if (turningFrameCount < 60)
            {
                FaceMovingDirection(faceDirectionSpeed_turning);
                agent.speed = velocityMultiplier * patrolSpeed_turning;
            }
            else
            {
                FaceMovingDirection(faceDirectionSpeed_patrol);
                agent.speed = velocityMultiplier * patrolSpeed;
            }
        }
        turningFrameCount++;

        SwitchColliderSize(0);
    }

    int turningFrameCount;

    // This function only tracks the last known point after the player is lost
    void UpdateTargetPos(Vector3 knownLoc)
    {
        moveTarget[randomTargetNum].transform.position = knownLoc;
    }

    // Draws the line from the robot to its next patrol target
    void SetNextTargetIndicator()
    {
        Vector3 moveTargetPos = agent.destination;
        float angleDiffs = 2 * Mathf.PI / (nextTargetLR.positionCount / 3);
        float t1 = 0.5f;
        float t2 = 0f;
        float height = 0.2f;
        Vector3 offsetPoint = new Vector3(0f, -0.35f, 0f);
        nextTargetSprite0.transform.position = new Vector3(transform.position.x, height, transform.position.z);
        nextTargetSprite1.transform.position = new Vector3(moveTarget[moveTargetNum].transform.position.x, height, moveTarget[moveTargetNum].transform.position.z);

        nextTargetLR.positionCount = 2;

        nextTargetLR.SetPosition(0, nextTargetSprite0.transform.position);
        nextTargetLR.SetPosition(1, nextTargetSprite1.transform.position);
    }

    private static float spinDirectionNum = 35;


    // This is the logic handling how the enemy is to behave after spotting the player. 
    // This behaviour changes whether the robot has "locked-on" to the player or not
    IEnumerator CalcPlayerAngle()
    {
        if (lines_parent.lastAngle > 180f)
            spinDirection = -spinDirectionNum;
        else
            spinDirection = spinDirectionNum;

        for (int i = 0; i < 50; i++)
        {
            yield return new WaitForSeconds(0.8f);
            spinDirection = -spinDirection;
        }
    }

    // These variables are used in the ChasePlayer function
    private static float faceDirectionSpeed_turning = 0.8f;
    private static float faceDirectionSpeed_patrol = 2.5f;
    private static float faceDirectionSpeed_chase = 7f;

    // This is the function that handles the behaviour of the robot after it has spotted the player
    void ChasePlayer()
    {
        // How long to detect player before
        if (detectionTimer > chasePlayer_TimeThresh)
            agent.destination = player.transform.position;

        // When the player must be detected minimum for "x" seconds before bot locks on
        if (agent.remainingDistance <= targetDistThresh)
        {
            hackable = true;

            // This sets the angle of rotation
            if (Mathf.Floor(Time.time) % 3 == 0)
            {
                spinDirection = spinDirectionNum;
            }

            else
            {
                spinDirection = -spinDirectionNum;
            }
            // This is to require the colliding enemy to rotate away from the player
            spinning = true;

            if (!recalling)
                robotBody.transform.eulerAngles = new Vector3(0, robotBody.transform.eulerAngles.y + (spinDirection * Time.deltaTime), 0);

            playerLocation_known = false;

            // This changes the light to white, if far away from the player, though the "detected" bool for the
            // collider stays active, so the robot knows where the player is
            light.color = Color.white;
            PlayAudio("lost");
            SwitchColliderSize(0);
        }

        // This sets the AI navmesh direction to the player's true location
        else
        {
            hackable = false;
            spinning = false;
            light.color = Color.red;

            FaceMovingDirection(faceDirectionSpeed_chase);

            playerLocation_known = true;
            SwitchColliderSize(1);
        }
    }

    // This function makes the robot face the direction it is moving in.
    void FaceMovingDirection(float spinSpeed)
    {
        // This distinction is to decide whether the player has been killed or not
        if (playerCaught != true)
        {
            movementDir = agent.desiredVelocity;
        }

        // This script flattens the desired velocity, to remove the Y-axis movement
        // value.
        movementDir = new Vector3(movementDir.x, 0, movementDir.z);
        movementDir = movementDir.normalized;
        float newYAngle = Mathf.Atan2(movementDir.x, movementDir.z) * Mathf.Rad2Deg;
        Vector3 previousMoveDir = movementDir;


        // This if statement ensures that the robot doesn't start spinning
        // randomly when the velocity is zero
        float angleValuePlayer = Mathf.LerpAngle(robotBody.transform.eulerAngles.y, newYAngle, Time.deltaTime * spinSpeed);

        // This if statement gets rid of cases where the angle is NaN
        if (!float.IsNaN(angleValuePlayer) && !recalling)
        {
            robotBody.transform.eulerAngles = new Vector3(0, angleValuePlayer, 0);
        }
    }

    // This function marks the player as caught
    public void killPlayer()
    {
        playerCaught = true;
    }

    void CycleMoveTargetNum()
    {
        // Send out new target selected for the player
        moveTargetNum = PickUnOccupiedTarget();
        lines_parent.Unhack_GradualLine();
    }

    float waitPeriod;
    public bool cycling;

    // Blocks a target from being visited, so as to not cause the enemy to target the same spot at the same time
    IEnumerator WaitAndCycleTarget()
    {
        cycling = true;
        yield return new WaitForSeconds(waitPeriod);
        waitPeriod = 0.2f;
        moveTargetNum = PickUnOccupiedTarget();
        cycling = false;
    }

    int PickUnOccupiedTarget()
    {
        List<int> freeTargets = new List<int>();

        // Adds all moveTargets to begin with
        for (int i = 0; i < moveTarget.Length; i++)
        {
            freeTargets.Add(i);
        }

        int bef = freeTargets.Count;
        // Removes each target currently used by one of the other enemy actors
        foreach (enemySc enemyScript in enemies_scripts)
        {

            if (freeTargets.Contains(enemyScript.moveTargetNum))
            {
                freeTargets.Remove(enemyScript.moveTargetNum);
            }
        }
        int aft = freeTargets.Count;

        if (aft < 3)
        {
            string s = string.Empty;
            foreach (enemySc enemyScript in enemies_scripts)
            {
                s += enemyScript.moveTargetNum + " ";
            }
        }
        else
        {
            int v = Mathf.FloorToInt(Random.Range(0, freeTargets.Count - 0.1f));
            return freeTargets[v];
        }


        // Fail safe 
        return Mathf.FloorToInt(Random.Range(0, moveTarget.Length - 0.1f));
    }

    float AngleCalculator(Vector3 moDir)
    {
        float val = Mathf.Atan(moDir.z / moDir.x) * Mathf.Rad2Deg;

        if (moDir.x >= 0 && moDir.z < 0)
        {
            val = Mathf.Abs(val);
        }
        if (moDir.x < 0 && moDir.z < 0)
        {
            val = 180f - val;
        }
        if (moDir.x < 0 && moDir.z >= 0)
        {
            val = 180f - val;
        }
        if (moDir.x >= 0 && moDir.z >= 0)
        {
            val = 360f - val;
        }

        val += 90;

        return val;
    }

    public void PlayAudio(string command)
    {
        switch (command)
        {
            case "chase":
                if (!chase_audio.isPlaying)
                {
                    chase_audio.volume = 0.1f;
                    chase_audio.pitch = Random.Range(0.7f, 1f);
                    chase_audio.Play();
                    tentacle_audio.volume = 0.35f;
                    tentacle_audio.Play();
                }
                break;
            case "engage":
                if (speechTimer > speechTimerThreshold)
                {
                    int randomSpeech = (int)Random.Range(0, speechClips.Length - 0.1f);

                    speech_audio.clip = speechClips[randomSpeech];
                    speech_audio.time = 0f;
                    speech_audio.Play();
                    speechTimer = 0f;

                }

                engage_audio.time = 0f;
                engage_audio.Play();

                break;
            case "lost":
                if (chase_audio.isPlaying)
                {
                    chase_audio.Stop();
                    chase_audio.volume = 0f;
                    tentacle_audio.Stop();
                }
                break;
            case "hacking":
                if (!hacking_audio.isPlaying)
                {
                    hacking_audio.time = 0f;
                    hacking_audio.volume = 0.35f;
                    hacking_audio.Play();
                }
                break;
            case "stop_hacking":
                if (hacking_audio.isPlaying)
                {
                    hacking_audio.volume = 0f;
                    hacking_audio.Pause();
                }
                break;
            case "pause_hacking":
                hacking_audio.volume = 0f;
                hacking_audio.Pause();
                break;
            case "unpause_hacking":
                hacking_audio.UnPause();
                hacking_audio.volume = 0.35f;
                if (!hacking_audio.isPlaying)
                    hacking_audio.Play();

                break;
            case "play_hacked":
                if (!hacked_audio.isPlaying)
                {
                    hacked_audio.volume = 0.2f;
                    hacked_audio.time = 0f;
                    hacked_audio.Play();
                }
                break;
            case "stop_hacked":
                hacked_audio.Stop();
                break;
        }
    }

    private float return_agentDistance()
    {
        return agent.remainingDistance;
    }

    // This function tells the enemy to stop and pick new random target for "n" seconds after collision
    IEnumerator CollisionConfusion()
    {
        CollisionCycling = true;

        float timer = 0f;
        detectionTimer = -1f;

        while (timer < 1.5f)
        {
            detectionTimer = -1f;
            agent.speed = 0f;
            CycleMoveTargetNum();

            timer += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        agent.speed = patrolSpeed_Val;
        CollisionCycling = false;
    }

    // collisionScript
    // This function handles the behaviour once the enemy makes contact with another enemy.
    void OnCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Enemy")
        {
            enemyCollisionTimer = 0f;

            enemySc enemyScript = collisionInfo.gameObject.GetComponent<enemySc>();

            
            // Other robot hacked
            if (enemyScript.hacked && !CollisionCycling && detectionTimer < 0)
            {
                StartCoroutine(CollisionConfusion());
            }

            // Neither robot hacked: the one further from its destination gives way
            if (!enemyScript.hacked && !hacked && return_agentDistance() > enemyScript.return_agentDistance() && !CollisionCycling && detectionTimer < 0)
            {
                StartCoroutine(CollisionConfusion());
            }

            if (hacked)
            {
                // a collision speeds up the end of the hack
                if (!unHackByCollisionRunning)
                {
                    StartCoroutine(unHackByCollision());
                }

                if (Random.value > 0.2f)
                {
                }
            }
            else
            {
                if (Random.value < 0.3f)
                {
                }
            }
            if (enemyScript.detectionTimer > 0 || detectionTimer > 0)
            {
                if (!lines_parent.playerDetected)
                {
                    // Sets new last known location
                    lines_parent.playerLastLocation = gameObject.transform.position;
                }
                if (!enemyScript.lines_parent.playerDetected)
                {
                    // Sets new last known location
                    enemyScript.lines_parent.playerLastLocation = enemyScript.gameObject.transform.position;
                }
            }

        }
        // Hack trigger on player contact
        if (collisionInfo.gameObject.layer == 21)
        {
            detectionTimer = 0f;
            lines_parent.Unhack_GradualLine();
        }
    }

    //This function tells the robot not to float into the air and thus take away from its believability
    void OnCollisionStay(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Plane")
        {
            onFloor = true;
        }

        if (collisionInfo.gameObject.tag == "Enemy")
        {
            enemyCollisionTimer += Time.deltaTime;

            if (enemyCollisionTimer > 5f)
            {
                if (Random.value > 0.5f)
                {
                    CycleMoveTargetNum();
                }
            }
        }
    }

    private float enemyCollisionTimer;

    void OnCollisionExit(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Enemy")
        {
            enemyCollisionTimer = 0f;
        }
    }

    public void InitiateRecall(int frameNumber)
    {
        recalling = true;

        if (gameObject.activeInHierarchy)
        {
            localFrameNumber = frameNumber;
            lines_parent.playerDetected = false;
            lines_parent.enabled = false;

            // Moves line cache until end player
            lines_parent.CheckLine_IncrementIndex();
            lines_parent.UpdateLineViz();

            enemyCol.enabled = false;
            agent.enabled = false;
            enemy_body_collider.enabled = false;
            transform.position = playerPastPositions[frameNumber];
            robotBody.transform.eulerAngles = playerPastRotations[frameNumber];
            hacked = playerPastHackStatus[frameNumber];
            hackTimer = playerPastHackTimer[frameNumber];
            agent.velocity = agentPastVelocity[frameNumber];
            moveTargetNum = pastMoveTargetNum[frameNumber];
            hackProgress = pastHackProgress[frameNumber];

            if (detectionTimer >= chasePlayer_TimeThresh)
            {
                detectionTimer = chasePlayer_TimeThresh - 0.5f;
            }
        }
    }

    IEnumerator Recall()
    {
        yield return null;
    }


    public void ExitRecall()
    {
        print("agent exiting recall");
        recalling = false;
        enemyCol.enabled = true;
        enemy_body_collider.enabled = true;
        agent.enabled = true;

        if (!hacked)
            lines_parent.gameObject.SetActive(true);
        lines_parent.playerDetected = false;
        lines_parent.enabled = true;

        if (detectionTimer >= chasePlayer_TimeThresh)
        {
            detectionTimer = chasePlayer_TimeThresh - 0.5f;
        }
    }

    IEnumerator Recall_SetAgentDest()
    {
        while (!agent.enabled)
        {
            yield return new WaitForEndOfFrame();
        }

        agent.destination = destAgentDestination;
    }

    // This function makes the robot face the direction it is moving in.
    void FaceTargetDirection(Vector3 targetPosition, float spinSpeed)
    {
        // This distinction is to decide whether the player has been killed or not
        if (playerCaught != true)
        {
            movementDir = targetPosition - transform.position;
        }

        // This script flattens the desired velocity, to remove the Y-axis movement
        // value.
        movementDir = new Vector3(movementDir.x, 0, movementDir.z);
        movementDir = movementDir.normalized;
        float newYAngle = Mathf.Atan2(movementDir.x, movementDir.z) * Mathf.Rad2Deg;
        Vector3 previousMoveDir = movementDir;


        // This if statement ensures that the robot doesn't start spinning
        // randomly when the velocity is zero
        float angleValuePlayer = Mathf.LerpAngle(robotBody.transform.eulerAngles.y, newYAngle, Time.deltaTime * spinSpeed);

        // This if statement gets rid of cases where the angle is NaN
        if (!float.IsNaN(angleValuePlayer))
        {
            robotBody.transform.eulerAngles = new Vector3(0, angleValuePlayer, 0);
        }
    }

    void SetUpNearBots()
    {

        List<GameObject> enemiesList = new List<GameObject>();

        foreach (GameObject enemyObj in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            if (enemyObj.transform.parent.parent == transform.parent.parent)
            {
                if (enemyObj != this.gameObject)
                    enemiesList.Add(enemyObj);
            }
        }

        enemies = enemiesList.ToArray();
        enemies_scripts = new enemySc[enemies.Length];

        // Cache script for faster execution later
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies_scripts[i] = enemies[i].GetComponent<enemySc>();
        }
    }

    public Vector3 hackedObject_location = Vector3.zero;

    void NotifyNearBot(bool drawLine_arg)
    {
        int i = 0;
        GameObject nearestEnemyObj = enemies[0];
        enemySc nearestEnemyScript = enemies_scripts[0];

        foreach (GameObject enemyObj in enemies)
        {
            float distanceToNearest = Vector3.Distance(transform.position, nearestEnemyObj.transform.position);
            float distanceToTester = Vector3.Distance(transform.position, enemyObj.transform.position);
            if (nearestEnemyScript.hacked)
            {
                nearestEnemyObj = enemyObj;
                nearestEnemyScript = enemies_scripts[i];
            }
            else if (distanceToTester < distanceToNearest)
            {
                if (!enemies_scripts[i].hacked)
                {
                    nearestEnemyObj = enemyObj;
                    nearestEnemyScript = enemies_scripts[i];
                }
            }

            i++;
        }

        enemy_script_hackRescue = nearestEnemyScript;
        notifiedNearBot = enemy_script_hackRescue.gameObject;

        if (drawLine_arg)
        {
            if (enemy_script_hackRescue.detectionTimer < 0 || !enemy_script_hackRescue.playerLocation_known)
            {
                enemy_script_hackRescue.helpHackedObject = true;
                enemy_script_hackRescue.hackedObject_location = transform.position;
            }
        }
    }

    public void MoveCurrentTargetLoc(Vector3 pos)
    {
    }


    public bool GetPlayerCaught()
    {
        return playerCaught;
    }

    public float Return_chasePlayer_TimeThresh()
    {
        return chasePlayer_TimeThresh;
    }

    private static float chasePlayer_TimeThresh = 3.3f;

    public void Enable_BlobShadow(bool enable_bool)
    {
        blobShadowProjector_obj.SetActive(enable_bool);
    }
}
