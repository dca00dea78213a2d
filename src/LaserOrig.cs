/*
 * Casts a horizontal laser in the direction given by rayAngle, draws it with a LineRenderer and
 * passes hits to Reflector objects, which append bounce points through Add_ReflectedPosToList.
 * Update clears the list and casts, reflectors refill it in the same frame, and LateUpdate copies
 * it into the line after the two fixed vertices. Colour doubles as state: SetLaserColor makes the
 * laser lethal only when red, and green shows the Laser_out target was reached. A hack circle and
 * progress sprite can toggle laserOn.
 */
using System.Collections.Generic;
using UnityEngine;

public class LaserOrig : MonoBehaviour {

    Ray ray;
    RaycastHit raycastHit;
    public float rayAngle;
    LineRenderer lr;
    public GameObject reflectorOrig;

    const float maxDist = 100f;

    List<Vector3> positions;

    /// <summary>
    /// Layer 0 plus layers 9, 10, 11, 13, 14 and 21; the raycast ignores all other layers.
    /// </summary>
    const int layerMask = 1 | 1 << 9 | 1 << 10 | 1 << 11 | 1 << 13 | 1 << 14 | 1 << 21;

    public LineRenderer hack_circleLR;

    GameObject player;
    CubeMover player_script;

    hackButton hackButton_script;

    static float hackDistanceThresh = 2.5f;

    float hackPercentage;
    static float hackCircleSpriteSize = 1f;
    public GameObject hackCircleSprite_obj;
    public Laser_out laser_out_script;

    public bool laserOn = true;

    bool laserActive = true;


    // Use this for initialization
    void Start () {
        lr = GetComponent<LineRenderer>();

        positions = new List<Vector3>();

        SetUpHackCirlce();

        player = GameObject.FindGameObjectWithTag("Player");
        player_script = player.GetComponent<CubeMover>();

        hackButton_script = GameObject.FindGameObjectWithTag("hackButton").GetComponent<hackButton>();
    }


    void SetUpHackCirlce() {
        // 50 points spaced 360/49 degrees apart put the last point back on the first, which closes
        // the ring in the local x-z plane. Its radius equals hackDistanceThresh, and it starts
        // hidden.
        hack_circleLR.positionCount = 50;
        hack_circleLR.startColor = Color.clear;
        hack_circleLR.endColor = Color.clear;

        float x;
        float z;

        float angle = 0f;

        for (int i = 0; i < (hack_circleLR.positionCount); i++) {
            x = Mathf.Sin(Mathf.Deg2Rad * angle) * hackDistanceThresh;
            z = Mathf.Cos(Mathf.Deg2Rad * angle) * hackDistanceThresh;

            Vector3 pos = new Vector3(x, 0, z);

            hack_circleLR.SetPosition(i, pos);
            angle += (360f / (hack_circleLR.positionCount - 1));
        }

        hackCircleSprite_obj.transform.localScale = Vector3.zero;
    }

    void Update () {
        if (laserOn) {
            positions.Clear();

            ray = new Ray(transform.position, Return_AngledDirection());
            // Vertices 0 and 1 are the laser's own segment; reflected points start at index 2.
            lr.SetPosition(0, transform.position);
            if (Physics.Raycast(ray, out raycastHit, maxDist, layerMask)) {
                lr.SetPosition(1, raycastHit.point);
                try {
                    // A hit with no rigidbody or no Reflector throws inside the try, so the beam
                    // simply ends there.
                    raycastHit.rigidbody.gameObject.GetComponent<Reflector>().Reflect(raycastHit.normal, this.gameObject, raycastHit.point, transform.position);

                } catch (System.Exception e) {

                }

                try {
                    // A direct hit kills the player only while the laser is red and the target has
                    // not been reached.
                    if (!laser_out_script.laserReached && laserActive && raycastHit.rigidbody.gameObject.tag == "Player") {
                        positions.Clear();
                        raycastHit.rigidbody.gameObject.GetComponent<CubeMover>().KiledByTurret();
                    }
                } catch (System.Exception e) {

                }
            } else {
                lr.SetPosition(1, transform.position + Return_AngledDirection() * maxDist);
            }
        }

        if (laser_out_script.laserReached) {
            SetLaserColor(Color.green);
        }

        // When the player dies, the colour goes back to red, which arms the laser again.
        if (!player_script.alive) {
            Reset();
        }
    }

    void Reset() {
        
        SetLaserColor(Color.red);
    }

    void HackUpdate() {

        float dist = Vector3.Distance(transform.position, player.transform.position);
        hackCircleSprite_obj.transform.localScale = Vector3.one * hackPercentage / 100f;

        if(dist < hackDistanceThresh) {
            
            hack_circleLR.startColor = Color.white;
            hack_circleLR.endColor = Color.white;


            if(hackButton_script.pressed) {
                // Inside the circle, holding the button adds 100 per second, so about one second
                // toggles the laser. Stepping outside resets progress to 0.
                hackPercentage += Time.deltaTime * 100;
            }

        } else {
            hack_circleLR.startColor = Color.clear;
            hack_circleLR.endColor = Color.clear;

            hackPercentage = 0;
        }

        if(hackPercentage > 100f) {
            hackPercentage = 0;

            if (laserOn) {
                laserOn = false;
                SetLaserColor(Color.clear);
            } else {
                laserOn = true;
                SetLaserColor(Color.red);
            }
        }

    }
	
    void LateUpdate() {
        // The line needs two fixed vertices plus one per reflected point, so three bounces give 5
        // vertices.
        lr.positionCount = positions.Count + 2;

        for (int i = 0; i < positions.Count; i++) {
            lr.SetPosition(i + 2, positions[i]);
        }
    }

    public bool Laser_Puzzle_Complete() {
        return laser_out_script.laserReached;
    }

    Vector3 Return_AngledDirection() {
        // The angle is in degrees from +z toward +x: 0 points along +z and 90 along +x.
        float angleX = Mathf.Sin(Mathf.Deg2Rad*rayAngle);
        float angleZ = Mathf.Cos(Mathf.Deg2Rad*rayAngle);

        return new Vector3(angleX, 0, angleZ);
    }

    public void Add_ReflectedPosToList(Vector3 reflectedPos) {
        positions.Add(reflectedPos);
    }

    public void SetLaserColor(Color col) {
        lr.startColor = col;
        lr.endColor = col;

        // Only exact red arms the laser. Any other colour, including the dimmed white used while a
        // reflector turns, makes it harmless.
        if (col == Color.red) {
            laserActive = true;
        } else {
            laserActive = false;
        }
    }

    public bool Get_LaserActiveStatus() {
        return laserActive;
    }
}
