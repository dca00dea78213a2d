/*
 * Keeps the camera trailing the player's NavMeshAgent and lets the user steer and zoom. The
 * camera's starting position fixes a direction and a distance from the world origin. FixedUpdate
 * eases the camera toward the player plus that direction times the distance, plus customOffset.
 * Update turns a held click or touch into a NavMesh destination and turns pinch and scroll-wheel
 * input into distance changes, then clamps distance to 50–150. The two frame counters keep a pinch
 * from also firing the tap raycast.
 */
using UnityEngine;
using UnityEngine.AI;

public class Cam_input_HK : MonoBehaviour {

    public Vector3 customOffset = Vector3.zero;

    //input
    public NavMeshAgent playerNavMesh;
    private GameObject player;

    private Vector3 camPosOffset;

    public float distance;

    private int multiTouchFrameCount;
    private int singleTouchFrameCount;

    private Vector2 touch0, touch1;

    private float prevTouchDistance;
    private float currentTouchDistance;

    public float zoomSpeed;

    private int layerMaks = 1 << 8;
    private Camera cam;


    // Use this for initialization
    void Start() {

        player = playerNavMesh.gameObject;

        // The start position read from the origin becomes a unit direction and a length, e.g.
        // (0,60,-80) gives direction (0,0.6,-0.8) and distance 100.
        camPosOffset = transform.position.normalized;

        distance = transform.position.magnitude;

        cam = GetComponent<Camera>();

    }

    // Update is called once per frame
    void Update() {
        // Multitouch zoom
        if (Input.touchCount > 1) {
            //Set to 0 to avoid conflicts with raycast
            singleTouchFrameCount = 0;

            MultitouchZoom();
            multiTouchFrameCount++;
        }
        else {
            multiTouchFrameCount = 0;
        }

        // Set target
        if (Input.GetMouseButton(0)) {
            // Counts consecutive frames the button is held; a second finger resets this to 0, so
            // the raycast waits again after any pinch.
            singleTouchFrameCount++;

            //Wait for few transform before allowing raycast
            //To avoid conflicts with multitouch
            if (singleTouchFrameCount > 3) {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();

                // hit box for hotel
                if (Physics.Raycast(ray, out hit, 1000f, layerMaks) && hit.collider.gameObject.tag == "Plane") {
                    playerNavMesh.SetDestination(hit.point);
                }
            }
        }

        if (Input.GetAxis("Mouse ScrollWheel") > 0f) {
            // The scroll wheel changes distance by 500 units per second of frame time in either
            // direction.
            distance += Time.deltaTime * 500;
        }

        if (Input.GetAxis("Mouse ScrollWheel") < 0f) {
            distance -= Time.deltaTime * 500;
        }

        // The clamp runs after the pinch and scroll changes, so every input source ends within
        // 50–150.
        distance = Mathf.Clamp(distance, 50, 150);
    }

    void FixedUpdate() {

        // A factor of fixedDeltaTime*2 (0.04 at a 0.02 step) closes that fraction of the remaining
        // gap per physics step, giving an eased follow.
        transform.position = Vector3.Lerp(transform.position,
                                          player.transform.position + camPosOffset * distance + customOffset,
                                          Time.fixedDeltaTime * 2);
    }

    /// <summary> Zoom in a scene using two touches </summary>
    void MultitouchZoom() {
        // Current Distance
        touch0 = new Vector2(Input.touches[0].position.x / Screen.width, Input.touches[0].position.y / Screen.height);
        touch1 = new Vector2(Input.touches[1].position.x / Screen.width, Input.touches[1].position.y / Screen.height);
        currentTouchDistance = Vector2.Distance(touch0, touch1);

        // Move Camera
        zoomSpeed = currentTouchDistance - prevTouchDistance;
        // The first frames of a pinch are skipped because prevTouchDistance still holds the spread
        // from the previous pinch; afterward a spread growth of 0.02 lowers distance by 2.
        if (multiTouchFrameCount > 5) {
            distance -= zoomSpeed * 100;

        }

        prevTouchDistance = currentTouchDistance;
    }
}
