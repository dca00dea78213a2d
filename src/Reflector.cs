/*
 * A mirror that continues a laser. When hit, Reflect mirrors the incoming direction about the
 * surface normal, casts again, reports the hit point to LaserOrig, and then recurses into the next
 * Reflector, kills the player, or times the beam's stay on Laser_out. Rotate90Deg turns the mirror
 * by ±90 degrees while dimming the laser. FixedUpdate records a rolling rotation history, so
 * InitiateRecall can rewind to a stored frame and ExitRecall can resume an interrupted turn. When
 * the player dies, the mirror returns to its starting angle after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Reflector : MonoBehaviour {

    Ray ray;
    RaycastHit raycastHit;
    float angle;
    const float maxDist = 100f;
    float timer;
    float multiplier;

    int reflectCount = 0;

    const int layerMask = 1 | 1 << 9 | 1 << 10 | 1 << 11 | 1 << 13 | 1 << 14 | 1 << 21;

    public LaserOrig laserOrig_script;

    public Vector3 normal;
    public Vector3 rayOrigin;
    public Vector3 thisPosition;

    bool rotating;
    float openTimer;

    Vector3 originalAngle;

    GameObject player;
    CubeMover player_script;

    bool resetComplete = false;
    bool hittingPlayer = false;

    Color dimColor = new Color(1f,1f,1f, 0.3f);

    Coroutine RotateCoroutine;

    float initY;
    float destY;
    float coroutineTime;

    int pastFrames;

    /// <summary>
    /// These history buffers are pastFrames long, with the newest sample at the last index and the
    /// oldest at index 0.
    /// </summary>
    Vector3[] angles;
    bool[] pastRotating;
    bool recallRotation;

    public float[] pastInitY;
    public float[] pastDestY;
    public float[] pastCoroutineTime;

    Input_script camInputScript;

    bool recalling;


    // Use this for initialization
    void Start () {
        originalAngle = transform.eulerAngles;

        multiplier = Random.value > 0.5f ? 2 : -2;

        player = GameObject.FindGameObjectWithTag("Player");
        player_script = player.GetComponent<CubeMover>();

        ResetPastFrames();
    }

	// Update is called once per frame
	void Update () {
        thisPosition = transform.position;
        timer += Time.deltaTime;

        // resetComplete starts only one ResetCoroutine per death; the coroutine clears it when it
        // finishes.
        if(!player_script.alive && !resetComplete){
            resetComplete = true;
            Reset();
        }
    }

    private void FixedUpdate() {

        // Recording pauses during recall so the rewind does not overwrite the history it reads.
        // The rotation fields for the last slot are written by SaveRotationData, not here.
        if (!recalling) {

            angles[angles.Length - 1] = transform.localEulerAngles;
            pastRotating[pastRotating.Length - 1] = rotating;

            for (int i = 0; i < (angles.Length-1); i++) {
                angles[i] = angles[i + 1];
                pastRotating[i] = pastRotating[i + 1];
                pastInitY[i] = pastInitY[i + 1];
                pastDestY[i] = pastDestY[i + 1];
                pastCoroutineTime[i] = pastCoroutineTime[i + 1];
            }
        }
    }

    public void ResetPastFrames() {
        // All history arrays are rebuilt at the length Input_script reports and filled with the
        // current angle, no turn in progress, and progress 1.
        camInputScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();

        pastFrames = camInputScript.GetPastFrames();

        angles = new Vector3[pastFrames];
        pastRotating = new bool[pastFrames];

        pastInitY = new float[pastFrames];
        pastDestY = new float[pastFrames];
        pastCoroutineTime = new float[pastFrames];

        for (int i = 0; i < angles.Length; i++) {
            angles[i] = transform.localEulerAngles;
            pastRotating[i] = false;

            pastInitY[i] = transform.localEulerAngles.y;
            pastDestY[i] = transform.localEulerAngles.y;
            pastCoroutineTime[i] = 1f;
        }
    }

    void SaveRotationData(float initY, float destY, float coroutineTime) {
        pastInitY[pastInitY.Length - 1] = initY;
        pastDestY[pastDestY.Length - 1] = destY;
        pastCoroutineTime[pastCoroutineTime.Length - 1] = coroutineTime;
    }

    void Reset() {
        StartCoroutine(ResetCoroutine());
    }

    IEnumerator ResetCoroutine() {
        Vector3 currentAngle = transform.eulerAngles;

        // The wait uses real time, so timeScale does not affect it. The final assignment lands
        // exactly on the original angle whatever float value the stepped loop ended at.
        yield return new WaitForSecondsRealtime(2f);

        for (float i = 0; i <= 1f; i += 0.1f) {
            transform.eulerAngles = Vector3.Lerp(currentAngle, originalAngle, i);

            yield return new WaitForSecondsRealtime(0.1f);
        }

        transform.eulerAngles = originalAngle;

        resetComplete = false;
        hittingPlayer = false;
    }

    void LateUpdate() {
        // Clearing the count after all of this frame's Reflect calls caps continuations at 19 per
        // mirror per frame, which stops endless bouncing between facing mirrors.
        reflectCount = 0;
    }

    public void Reflect(Vector3 normal, GameObject originObj, Vector3 hitPoint, Vector3 rayOrigin) {
        timer = 0f;

        reflectCount += 1;

        this.normal = normal;
        // The field stores the caller's position, used later to choose the turn direction. The
        // parameter of the same name is the actual ray start used for the reflection.
        this.rayOrigin = originObj.transform.position;

        // This is the incoming direction. Vector3.Reflect mirrors it about the normal, so (1,0,0)
        // hitting normal (-1,0,0) becomes (-1,0,0).
        Vector3 ogToRay = (hitPoint - rayOrigin).normalized;

        ray = new Ray(hitPoint, Vector3.Reflect(ogToRay, normal));

        if (Physics.Raycast(ray, out raycastHit, maxDist, layerMask)) {
            Debug.DrawLine(hitPoint, raycastHit.point, Color.green);
            if (reflectCount < 20) { 


                laserOrig_script.Add_ReflectedPosToList(raycastHit.point);


                Reflector newReflector = null;
                Laser_out newLaserOut = null;


                try {
                    if (laserOrig_script.Get_LaserActiveStatus() && raycastHit.rigidbody.gameObject.tag == "Player") {
                        raycastHit.rigidbody.gameObject.GetComponent<CubeMover>().KiledByTurret();
                        // hittingPlayer stays true until ResetCoroutine finishes, and it blocks
                        // further continuations from this mirror.
                        hittingPlayer = true;
                    }
                } catch (System.Exception e) {

                }

                if (!hittingPlayer) {
                    try {
                        newReflector = raycastHit.rigidbody.gameObject.GetComponent<Reflector>();
                        newReflector.Reflect(raycastHit.normal, this.gameObject, raycastHit.point, hitPoint);
                    } catch (System.Exception e) {
                    }

                    try {
                        if (laserOrig_script.Get_LaserActiveStatus()) {
                            newLaserOut = raycastHit.rigidbody.gameObject.GetComponent<Laser_out>();
                            // Time accumulates while the red beam rests on Laser_out, and the
                            // target counts as reached after more than 0.5 seconds.
                            openTimer += Time.deltaTime;
                        }

                    } catch (System.Exception e) {

                    }


                    if (newLaserOut != null && laserOrig_script.Get_LaserActiveStatus() && openTimer > 0.5f) {
                        newLaserOut.laserReached = true;
                    }
                }
            }
            
        } else {
            // On a miss, the beam is drawn out to maxDist.
            laserOrig_script.Add_ReflectedPosToList(hitPoint + ray.direction * maxDist);
        }
    }

    public void Rotate90Deg() {
        if (!rotating) {
            RotateCoroutine = StartCoroutine(RotateSlowly());
        }

    }

    IEnumerator RotateSlowly() {

        rotating = true;

        float sixtyFPSTIme = 0.016666668f;

        float startY = Mathf.Round(transform.localEulerAngles.y > 0 ? transform.localEulerAngles.y: transform.localEulerAngles.y + 180f);
        // The turn is +90 or -90 depending on the mirror's angle and the side the beam arrives
        // from.
        float add = DetermineRotateAmount(startY, DetermineLaserDirection(rayOrigin));
        float endY = transform.localEulerAngles.y + add;





        SaveRotationData(startY, endY, 1f);

        // Steps of 0.005 make about 200 iterations of roughly 1/60 s real time each, or about 3.3
        // s in total. Each step is saved so a recall can resume mid-turn.
        for (float i = 0f; i <= 1f; i+= 0.005f) {
            coroutineTime = i;
            transform.localEulerAngles = new Vector3(0, (Mathf.Lerp(startY, endY, i)), 0);

            laserOrig_script.SetLaserColor(dimColor);

            SaveRotationData(startY, endY, i);

            yield return new WaitForSecondsRealtime(sixtyFPSTIme);
        }

        transform.localEulerAngles = new Vector3(0, endY, 0);

        rotating = false;
        laserOrig_script.SetLaserColor(Color.red);
    }

    string DetermineLaserDirection(Vector3 rayOrigin) {
        // Positions are compared after rounding. If both share an x column, the result is "left"
        // when the mirror is further along z and "right" otherwise. If not, it is "up" when the
        // mirror's x is greater and "down" otherwise.
        if(Mathf.RoundToInt(transform.position.x) == Mathf.RoundToInt(rayOrigin.x)) {
            if(Mathf.RoundToInt(transform.position.z) > Mathf.RoundToInt(rayOrigin.z)) {
                return "left";
            } else {
                return "right";
            }
        }

        if(Mathf.RoundToInt(transform.position.x) > Mathf.RoundToInt(rayOrigin.x)) {
            return "up";
        } else {
            return "down";
        }
    }

    float DetermineRotateAmount(float startYAngle, string direction) {

        // The angle is folded into 0–180. For example, 225 with direction "up" becomes 45, which
        // returns +90.
        if(startYAngle > 180) {
            startYAngle -= 180;
        }

        print(startYAngle + " : " + direction);
        if (direction == "up" || direction == "down"){
            if(Mathf.RoundToInt(startYAngle) == 45) {
                return 90;
            } else {
                return -90;
            }
        } else if(direction == "left" || direction == "right") {
            if (Mathf.RoundToInt(startYAngle) == 135) {
                return 90;
            } else {
                return -90;
            }
        }

        return 90;
    }

    public bool return_rotating() {
        return rotating;
    }

    /// <summary>
    /// frameNumber must lie within 0 to pastFrames-1. Any running turn stops, and the angle and
    /// turn progress come from that history slot.
    /// </summary>
    public void InitiateRecall(int frameNumber) {
        recalling = true;

        if(RotateCoroutine != null) { 

            print(initY + " : " + destY + " : " + coroutineTime);
            StopCoroutine(RotateCoroutine);
            RotateCoroutine = null;
        }

        rotating = pastRotating[frameNumber];
        recallRotation = pastRotating[frameNumber];

        transform.localEulerAngles = angles[frameNumber];

        initY = pastInitY[frameNumber];
        destY = pastDestY[frameNumber];
        coroutineTime = pastCoroutineTime[frameNumber];

        laserOrig_script.SetLaserColor(dimColor);
    }


    public void ExitRecall() {
        recalling = false;

        laserOrig_script.SetLaserColor(Color.red);

        // If the recalled slot was mid-turn, the turn resumes from its stored progress.
        if (recallRotation) {
            RotateCoroutine = StartCoroutine(InterrupedRotation());
        }
    }

    IEnumerator InterrupedRotation() {
        rotating = true;

        float startY = initY;
        float endY = destY;


        // The loop steps once per fixed update rather than in real time. For example, progress 0.5
        // leaves about 100 steps.
        for (float i = coroutineTime; i <= 1f; i += 0.005f) {
            transform.localEulerAngles = new Vector3(0, (Mathf.Lerp(startY, endY, i)), 0);

            laserOrig_script.SetLaserColor(dimColor);

            SaveRotationData(startY, endY, i);

            yield return new WaitForFixedUpdate();
        }

        transform.localEulerAngles = new Vector3(0, destY, 0);

        rotating = false;
        laserOrig_script.SetLaserColor(Color.red);
    }
}
