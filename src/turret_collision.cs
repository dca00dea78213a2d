/*
 * Runs one laser turret: each frame it casts a ray along the turret's facing, sizes its laser line
 * to the first hit, and reports a kill when that hit is the player. FixedUpdate sweeps the barrel
 * on a sine of barrelSin until the turret is killed-out, hacked or static, and records barrelSin,
 * hackTimer and hacked so InitiateRecall can restore an earlier step. Outside the last level,
 * holding the hack button near the turret fills hackPercentage. At 100 the turret turns hacked,
 * which hides the laser, stops the kill check and freezes the sweep until hackTimer runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class turret_collision : MonoBehaviour
{
    public GameObject navCubeCollider;
    private GameObject player;
    private GameObject hackDeviceModel;
    private PlayerSkills skill_script;
    private bool colliding;
    private LineRenderer lr;
    private Ray r;
    /// <summary>
    /// Static, so it is shared by every turret and rewritten by each one's Start; the raycast in
    /// Update only sees layers in this mask.
    /// </summary>
    static int layerMask;
    private float distance;
    private float playerDistance;
    public float startingAngle;
	public float barrelAngleMax=45;


	private float barrelSin;
	private float barrelSinIncrement;
	private float barrelAngle;

	public bool playerKiled;
    Color safe;
    Color red;

    CubeMover playerScript;
    int pastFrames;
    /// <summary>
    /// Parallel history buffers with one slot per recorded fixed step, sized from the main camera's
    /// Input_script. FixedUpdate writes and shifts them, and InitiateRecall reads them.
    /// </summary>
    float[] pastBarrelSin;
	float[] pastHackTimer;
	bool[] pastHacked;

	float destBarrelSin;
	float destHackTimer;
	bool destHacked;


    bool recalling;
    float recallFrameCount;

    const float hackCircleFullScale=1.15f;
    const float hackCircleStartSize=0.25f;
    const int circleVertexCount = 50;
    const float hackDistanceThreshold=3.0f;
    /// <summary>
    /// Static, so one speed serves all turrets; Update overwrites it from the player's skills
    /// before HackUpdate uses it.
    /// </summary>
    static float hackSpeedMultiplier=45;
    public LineRenderer hackLR;
    bool hackable;
	bool hacked;
    /// <summary>
    /// Progress from 0 to 100, reset only on completing a hack or on Unhack, so walking out of
    /// range keeps partial progress.
    /// </summary>
    float hackPercentage;
    float hackTimer;
    const float hackLineHeight = 0.13f;
    /// <summary>
    /// Seconds a completed hack lasts before Unhack runs.
    /// </summary>
    const float hackTimerThreshold=10;
    public GameObject hackSprite_obj;
    SpriteRenderer hackSprite_comp;
    hackButton hackButton_script;
    public LineRenderer hackLines_comp;
    const int hackLines_comp_vertCount = 50;
    const float hackLinesDistance = 1.5f;
    Color hackCircle_hackingColour;
    Color hackCircle_hackedColour;
    

    //audio
    float hackPlayerDistance;
    public AudioSource hack_asource;
    public AudioSource hacked_asource;
    bool lastLevel;


    bool static_noRotation;
    private Input_script camInputScript;
    // Use this for initialization
    void Awake()
    {
        // Turrets whose object name contains "static" never sweep; FixedUpdate pins their local
        // rotation to zero.
        if(name.Contains("static")){
            static_noRotation=true;
        }

        hack_asource.volume=0.3f;
        
    }
    void Start()
    {
        lr = GetComponent<LineRenderer>();
        player = GameObject.FindGameObjectWithTag("Player");
        hackDeviceModel = GameObject.FindGameObjectWithTag("HackDeviceModel");
        skill_script = player.GetComponent<PlayerSkills>();

        layerMask = 2108416;

        // Replaces any inspector value, so every turret sweeps ±45 degrees.
        barrelAngleMax = 45;
		// A random step size and start phase keep turrets from sweeping in step with each other.
		barrelSinIncrement = Random.Range(0.002f,0.0025f);
		barrelSin = Random.Range(0,10f);



        playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<CubeMover>();

        navCubeCollider.GetComponent<MeshRenderer>().enabled=false;

        safe = new Color(1,1,1,0.5f);
        red = new Color(1,0,0,1);
        lr.SetColors(red, red);
        // Must run after barrelSin is randomised, because it seeds the history with that value.
        ResetPastFrames();

        // Requires a grandparent transform; on the last level HackSetup and the per-frame hack
        // logic are both skipped.
        if(transform.parent.parent.name=="Scene18"){
            lastLevel=true;
        }

        if(!lastLevel){
        HackSetup();
        }
    }

    /// <summary>
    /// Re-reads the history length from the camera and refills every slot with the current
    /// barrelSin and an unhacked state, so a recall before the buffers fill lands on the present
    /// sweep position.
    /// </summary>
    public void ResetPastFrames(){
        camInputScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();
        pastFrames = camInputScript.GetPastFrames();
        recallFrameCount = camInputScript.GetRecallFrameCount();
        pastBarrelSin = new float[pastFrames];
		pastHacked=new bool[pastFrames];
		pastHackTimer = new float[pastFrames];

        for (int i = 0; i < pastFrames; i++)
        {
            pastBarrelSin[i]=barrelSin;
			pastHacked[i]=false;
			pastHackTimer[i]=0;
		}
    }
    
	/// <summary>
	/// Clearing playerKiled lets FixedUpdate resume the sweep; hackPercentage is left as is.
	/// </summary>
	public void Reset(){
		playerKiled=false;
		hacked=false;
		hackTimer=0;
	}

    void HackSetup(){
        hackLR.positionCount = circleVertexCount;
        hackLR.useWorldSpace=false;

        hackButton_script = GameObject.FindGameObjectWithTag("hackButton").GetComponent<hackButton>();
        hackCircle_hackingColour = new Color(1,1,1,0.17f);
        hackCircle_hackedColour = new Color(0,0,0,0.35f);


        // The step is 2π/24, i.e. 15°, so vertex 24 closes the ring and the remaining 25 vertices
        // retrace it.
        float angle = Mathf.PI*2/((float)circleVertexCount/2-1);

        for (int i = 0; i < circleVertexCount; i++)
        {
            float angleTheta = angle*i;
            hackLR.SetPosition(i, new Vector3(Mathf.Cos(angleTheta) * hackDistanceThreshold, hackLineHeight,Mathf.Sin(angleTheta) * hackDistanceThreshold));
        }


        hackSprite_comp=hackSprite_obj.GetComponent<SpriteRenderer>();

        hackLines_comp.positionCount=hackLines_comp_vertCount;

        hackLines_comp.useWorldSpace=true;

        for(int i=0;i<hackLines_comp_vertCount;i++){
            hackLines_comp.SetPosition(i,Vector3.zero);
        }
       
    }

    /// <summary>
    /// A turret is hackable only while the player is within 3 units and it is not already hacked.
    /// </summary>
    void HackUpdate(){
        hackPlayerDistance = Vector3.Distance(player.transform.position,transform.position);
        hackable = (hackPlayerDistance < hackDistanceThreshold) && !hacked;
        if(hackable){

            hackLR.startColor =Color.white;
            hackLR.endColor=Color.white;
            
            //fill up circle
            hackSprite_comp.color = hackCircle_hackingColour;

            //set scale
            float scaleToSet = (hackCircleFullScale - hackCircleStartSize)  * (hackPercentage/100) + hackCircleStartSize;
            // The sprite grows with progress, e.g. 50% gives 0.9·0.5+0.25 = 0.7.
            hackSprite_obj.transform.localScale = new Vector3(scaleToSet,scaleToSet,1);


            


            if(hackButton_script.pressed){
                // With the default multiplier of 45, a full hack takes 100/45 ≈ 2.2 seconds of
                // held button.
                hackPercentage+= Time.deltaTime * hackSpeedMultiplier;
                Play_Audio("start_hacking");
            }
            else{
                Play_Audio("pause_hacking");
            }

           

        }
        else if(!hacked){
            hackLR.startColor=Color.clear;
            hackLR.endColor=Color.clear;
            hackSprite_comp.color = Color.clear;
            Play_Audio("unhack");
        }

        // Sets hacked at once, so SkillIncrement fires only once per completed hack.
        if(hackPercentage>=100 && !hacked){
            hackPercentage = 0;
            hacked=true;
            skill_script.SkillIncrement();
            
        }
        if(hacked){
            Play_Audio("hacked");
            hackLR.startColor =Color.white;
            hackLR.endColor=Color.white;
            hackTimer+=Time.deltaTime;

            //fill up circle
            hackSprite_comp.color = hackCircle_hackedColour;

            //set scale
            float scaleToSet = (hackCircleFullScale - hackCircleStartSize) * (1-hackTimer/hackTimerThreshold)  + hackCircleStartSize;
            // The sprite shrinks as the hack expires, from 1.15 down to 0.25; 5 s into a 10 s hack
            // gives 0.7.
            hackSprite_obj.transform.localScale = new Vector3(scaleToSet,scaleToSet,1);

            if(hackTimer>hackTimerThreshold){
                Unhack();
            }
        }
        
    }

    void Unhack(){
        hacked=false;
        hackPercentage=0;
        hackTimer=0;
        Play_Audio("unhack");
    }

    /// <summary>
    /// Hacked turrets scatter 50 random points within ±1.5 units of the turret. Hackable ones
    /// alternate between a point above the turret at player height and the hack device, drawing a
    /// beam between them.
    /// </summary>
    void HackLineUpdate(){
        if(hacked){
            hackLines_comp.startColor = new Color(1,1,1,Random.value);
            hackLines_comp.endColor = new Color(1,1,1,Random.value);
            for(int i=0;i<hackLines_comp_vertCount;i++){
                Vector3 pos = new Vector3(Random.Range(-hackLinesDistance,hackLinesDistance),Random.Range(-hackLinesDistance,hackLinesDistance),Random.Range(-hackLinesDistance,hackLinesDistance));
                hackLines_comp.SetPosition(i,transform.position + pos);
            }
        }
        else if(hackable){
            hackLines_comp.startColor = new Color(1,1,1,Random.value);
            hackLines_comp.endColor = new Color(1,1,1,Random.value);
            Vector3 cornerPos = new Vector3(transform.position.x,player.transform.position.y,transform.position.z);
            for(int i=0;i<hackLines_comp_vertCount;i++){
                if(i%2==0)
                hackLines_comp.SetPosition(i,cornerPos);
                else
                hackLines_comp.SetPosition(i,hackDeviceModel.transform.position);
            }
        }
        else{
            hackLines_comp.startColor=Color.clear;
            hackLines_comp.endColor=Color.clear;
        }
    }
    void Update()
    {
        // Runs before HackUpdate so progress that frame uses the current skill speed.
        hackSpeedMultiplier = skill_script.RobotHackSpeed();
        if(!lastLevel){
            HackUpdate();
            HackLineUpdate();
        }

        // Both vectors follow the turret's yaw. At 90°, sin is 1 and cos is 0, so the ray starts 1
        // unit along +x and 0.8 up and runs 100 units along +x.
        Vector3 offsetPos = new Vector3(1 * Mathf.Sin(Mathf.Deg2Rad * transform.eulerAngles.y), 0.8f, 1 * Mathf.Cos(Mathf.Deg2Rad * transform.eulerAngles.y));
        Vector3 rayDir = new Vector3(100 * Mathf.Sin(Mathf.Deg2Rad * transform.eulerAngles.y), 0,100* Mathf.Cos(Mathf.Deg2Rad * transform.eulerAngles.y));    

        r = new Ray(transform.position + offsetPos, rayDir);
        RaycastHit info;
        // The raycast runs even when hacked, but the !hacked test then sends it to the full-length
        // branch, so a hacked turret never kills.
        if(Physics.Raycast(r, out info, 100, layerMask) && !hacked)
        {   
           
            distance = Vector3.Distance(info.point, r.origin);
            // The extra 0.9 extends the line past the hit point; a miss draws it the full 100
            // units.
            lr.SetPosition(0, new Vector3(0, 1.15f,distance+0.9f));

            if(info.collider.gameObject.tag=="Player")
            {
                playerDistance=distance;
				playerKiled=true;
                playerScript.KiledByTurret();
            }
        }
        else
        {
           lr.SetPosition(0, new Vector3(0, 1.15f,100));
        }

        if(hacked){
            lr.startColor = Color.clear;
            lr.endColor = Color.clear;
        }
        else{
            lr.startColor=red;
            lr.endColor=red;
        }
    }

    void FixedUpdate()
	{
		// The sweep freezes once the player is killed, the player script reports not alive, or the
		// turret is hacked.
		if(!playerKiled && playerScript.alive && !hacked && !static_noRotation)
		{
			barrelAngle = Mathf.Sin(barrelSin) * barrelAngleMax;
			// At 0.002 to 0.0025 per step, one full sweep cycle takes about 2500 to 3140 fixed
			// steps.
			barrelSin += barrelSinIncrement;
			transform.localEulerAngles= new Vector3(0,barrelAngle,0);
		}


        if(static_noRotation){
            transform.localEulerAngles=Vector3.zero;
        }
		
        // The newest values go into the last slot and everything then shifts left one place. The
        // newest values therefore sit in the last two slots, and index 0 holds the oldest.
        pastBarrelSin[pastBarrelSin.Length-1]=barrelSin;
		pastHackTimer[pastHackTimer.Length-1]=hackTimer;
		pastHacked[pastHacked.Length-1]=hacked;
		 
        for (int i = 0; i < pastBarrelSin.Length-1; i++)
        {
            pastBarrelSin[i]=pastBarrelSin[i+1];
			pastHackTimer[i]=pastHackTimer[i+1];
			pastHacked[i]=pastHacked[i+1];
        }

        

    }

    /// <summary>
    /// frameNum indexes the history, with lower numbers further back; it must be below pastFrames.
    /// Inactive turrets ignore the call.
    /// </summary>
    public void InitiateRecall(int frameNum){

        if(this.gameObject.activeInHierarchy){
            recalling=true;
			barrelSin=pastBarrelSin[frameNum];
			hackTimer=pastHackTimer[frameNum];
			hacked=pastHacked[frameNum];
			// Recomputes and applies the angle at once, so the rewound pose shows even when the
			// sweep is frozen.
			barrelAngle = Mathf.Sin(barrelSin) * barrelAngleMax;
     		transform.localEulerAngles= new Vector3(0,barrelAngle,0);
        }


    }

    IEnumerator Recall()
    {
       recalling=true;
	   destBarrelSin=pastBarrelSin[0];
	   destHackTimer=pastHackTimer[0];
	   destHacked=pastHacked[0];
       for(float i=0;i<recallFrameCount;i++){
			    barrelSin = Mathf.Lerp(barrelSin, destBarrelSin,i/recallFrameCount);

                yield return new WaitForFixedUpdate();
       }
	   barrelSin=destBarrelSin;
	   hackTimer=destHackTimer;
	   hacked=destHacked;

       yield return  new WaitForSeconds (0.1f);
       recalling=false;
    }

    public void ExitRecall(){
        recalling=false;
    }

    /// <summary>
    /// Runs every frame from HackUpdate, so each case is guarded or idempotent rather than a
    /// one-shot trigger.
    /// </summary>
    private void Play_Audio(string command){


        switch(command){
    
            case "start_hacking":
                if(!hack_asource.isPlaying){
                    // A time of 0 means the clip was rewound by "unhack", so it restarts;
                    // otherwise a paused hack resumes where it stopped.
                    if(hack_asource.time==0){
                        hack_asource.Play();
                    }
                    else{
                        hack_asource.UnPause();
                    }
                }
                break;
            case "hacked":
                hack_asource.Stop();
                if(!hacked_asource.isPlaying)                 
                {
                    hacked_asource.Play();
                }
                break;
            case "pause_hacking":
                hack_asource.Pause();
                break;
            case "unpause_hacking":
                hack_asource.UnPause();
                break;

            case "unhack":
                // Rewinding both sources makes the next hack attempt play its sound from the
                // start.
                hack_asource.time=0;
                hack_asource.Stop();
                hacked_asource.time=0;
                hacked_asource.Stop();
                break;
        }
    }




	

    

}
