using UnityEngine;

public class shortHand_script : MonoBehaviour {


    public Vector3 origPos;
    public Vector3 moveDir = Vector3.zero;
    public bool launchReady = true;

    WheelyBoss_script bossScript;
    Transform emitterParent;
    public float distanceFromParent;
    static float distanceThresh = 50f;
  
    void Awake ()
    {
        origPos = transform.position;

        transform.localEulerAngles = new Vector3(270, UnityEngine.Random.value * 360, 0);

          bossScript = GetComponentInParent<WheelyBoss_script>();
           emitterParent = transform.parent;



    }
		
	void Update ()
    {

        //if the thing is too far away... destroy... plus reset pos. so it can re-launch
        distanceFromParent = Vector3.Distance(transform.position, new Vector3(emitterParent.position.x, transform.position.y, emitterParent.position.z));

        if (distanceFromParent > distanceThresh)
        {
            moveDir = Vector3.zero;
            transform.position = new Vector3(emitterParent.position.x, transform.position.y, emitterParent.position.z);
            launchReady = true;

            if(bossScript.currentState != WheelyBoss_script.BossState.Babies)
             gameObject.SetActive(false); //get rid of it since we are done
        }
        else if (distanceFromParent > 1)
        {
            launchReady = false;
        }

        //can also get rid of it if close to parent..
        if(distanceFromParent < 0.1f)
        {

            if (bossScript.currentState != WheelyBoss_script.BossState.Babies)
            {
                launchReady = true;
                gameObject.SetActive(false);
            }
            
        }
       
        

       
        //if the move direction is null... just keep an eye on the anchor position
        if (moveDir == Vector3.zero)
        {
            transform.position = new Vector3(emitterParent.position.x, transform.position.y, emitterParent.position.z);
        }

    }

    private void FixedUpdate()
    {
        transform.position +=  moveDir;
    }


    void OnCollisionEnter (Collision collision)
    {
		
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<CubeMover>().KiledByTurret();
        }
    }

}
