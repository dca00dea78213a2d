/*
 * Gives an enemy a line of sight toward the player and reports what it sees to the
 * Enemy_lines_parent on its parent object. Awake and Start find that parent, the player's
 * transform and the scene objects; after that, the parent or some other caller is expected to call
 * LineUpdate repeatedly. Each call casts a ray toward the player, limited by a sight range and a
 * 30-degree cone. Start_GradualIncrease and LineLengthToFull change hackedTimer, which controls
 * how long that range is.
 */
using UnityEngine;

public class enemy_lines : MonoBehaviour {
    private Vector3 origin;
    private Vector3 direction;
    private float distance;
    private Ray ray;
    private RaycastHit hit;
    /// <summary>
    /// Static, so every instance shares it, and each Awake writes the same value. It combines
    /// layers 10, 11, 13 and 21, and only colliders on these layers can block or satisfy the sight
    /// ray.
    /// </summary>
    private static int layerMask;

    [SerializeField] private float lineDistance, lineIncrement, detectionDistance;

    private LineRenderer lr;

    public Sprite dot;
    public Sprite tri;

    private float dotSize;

    private GameObject[] dots;

    public Material dotMat;
    private SpriteRenderer[] sr;

    private Vector3 initDir;
    private GameObject camera;
    private Light light;
    /// <summary>
    /// Interpolation factor for the sight range. Mathf.Lerp clamps it to 0–1, so the starting value
    /// of 1, or anything larger, gives the full lineDistance.
    /// </summary>
    private float hackedTimer = 1;

    private Enemy_lines_parent line_parent;
    private string playerString = "Player";
    private string dummyPlayerString = "dummyPlayer";
    private bool running;
    private bool LineSetupComplete;
    private bool hacked;

    private void Awake() {
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        lr = GetComponent<LineRenderer>();
        // The LineRenderer is removed straight away, and the range is passed to sightconeGPU_Mat
        // instead.
        Destroy(lr);

        layerMask = (1 << 13) | (1 << 11) | (1 << 10) | (1 << 21);

        lineDistance = 7.5f;
        lineIncrement = 0.5f;
        dotSize = 0.7f;
        // Requires a Light on the grandparent object and an Enemy_lines_parent on the parent
        // object.
        light = transform.parent.parent.gameObject.GetComponent<Light>();

        line_parent = transform.parent.gameObject.GetComponent<Enemy_lines_parent>();
    }

    private void Start() {
        float angle = transform.localEulerAngles.y;
        Vector3 initDir_cache = new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad), 0, Mathf.Cos(angle * Mathf.Deg2Rad));
        detectionDistance = lineDistance;
        LineSetupComplete = true;

        furthestDotPosition = Vector3.zero;

        // LineUpdate reads playerTrans, so it must not run before this Start.
        playerTrans = line_parent.Return_PlayerTrans();
    }

    public void LineUpdate() {
        // Example with a 0.02 s fixed step: each call adds 0.011, so after Start_GradualIncrease
        // it takes about 91 calls to grow from 0 to the full 7.5.
        detectionDistance = Mathf.Lerp(0, lineDistance, hackedTimer);
        sightconeGPU_Mat.SetFloat("_DetectionDistance", detectionDistance);
        hackedTimer += (Time.fixedDeltaTime * 0.55f);
        // The ray starts 0.7 above the pivot, but the direction on the next line is taken from the
        // pivot itself.
        origin = new Vector3(transform.position.x, transform.position.y + 0.7f, transform.position.z);
        direction = (playerTrans.position - transform.position).normalized;
        float angle = Vector3.Angle(direction, transform.forward);


        ray = new Ray(origin, direction);
        // The first collider hit on the mask must be the player for a sighting to count, so
        // anything on those layers in between blocks the view. Targets more than 30 degrees off
        // forward are ignored even if the ray reaches them.
        if (Physics.Raycast(ray, out hit, detectionDistance, layerMask) && angle <= 30) {

            distance = Vector3.Distance(origin, hit.point);

            if (hit.collider.gameObject.tag == playerString || hit.collider.gameObject.tag == dummyPlayerString) {
                line_parent.UpdatePlayerLocation(hit.collider.gameObject.transform.position, transform.localEulerAngles.y);
                if (hit.collider.gameObject.tag == playerString) {
                    // Only the real Player tag clears the dummy flag; a dummyPlayer hit still
                    // reports its location.
                    line_parent.CheckDummyTrue(false);
                }
            }
        }
        else {
            distance = detectionDistance;
        }

        Debug.DrawRay(origin, direction * detectionDistance, Color.red);
        // Reset on every update; nothing in this class raises it, so Return_FurthestDotPos returns
        // origin.
        activeDotsCount = 0;
    }

    public void Start_GradualIncrease() {
        hackedTimer = 0f;
        distance = 0f;
    }

    public void LineLengthToFull() {
        // Any value of 1 or more is clamped to full range by the Lerp in LineUpdate.
        hackedTimer = 20f;
    }

    public Vector3 Return_Origin() {
        return origin;
    }
    private int activeDotsCount;
    private Vector3 furthestDotPosition;
    private Transform furthestDotTransform;
    private Transform playerTrans;
    public Material sightconeGPU_Mat;
    public Vector3 Return_FurthestDotPos() {
        if (activeDotsCount == 0) return origin;
        return furthestDotTransform.position + direction * 0.1f;
    }
}
