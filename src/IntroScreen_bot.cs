/*
 * Animates an intro-screen figure: each frame it eases toward an on-screen pose while mainCanvas
 * is active and toward an off-screen pose otherwise, and swings two arms about their local z axis
 * with Perlin noise. Start must run before Update, because it computes both target positions from
 * the main camera.
 */
using UnityEngine;

public class IntroScreen_bot : MonoBehaviour {

	private float noiseArmL;
	private float noiseArmR;

    public GameObject armL;
    public GameObject armR;
    private Vector3 armLEuler;
	private Vector3 armREuler;
	private float armLAngle;
	private float armRAngle;

	private Vector3 startScreenPosition;
	private Vector3 offScreenPosition;

	private Vector3 startScreenAngles;
	private Vector3 offScreenAngles;

	private Camera cam;

    public GameObject mainCanvas;

	private void Start() {
		// The int overload of Random.Range returns whole numbers, so the left arm starts at 0–49
		// and the right at 50–99 in the noise field, which keeps the two arms out of step.
		noiseArmL = Random.Range(0, 50);	
		noiseArmR = Random.Range(50, 100);

		cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		// The on-screen target is 79% across and 20% up the screen, 2.43 units in front of the
		// camera. The off-screen target has the same height and depth but sits 160% across, past
		// the right edge.
		startScreenPosition = cam.ScreenToWorldPoint(new Vector3(Screen.width*0.79f,Screen.height*0.2f,2.43f));
        offScreenPosition = cam.ScreenToWorldPoint(new Vector3(Screen.width*1.6f, Screen.height*0.2f, 2.43f));

		startScreenAngles = new Vector3(0, 240.65f, 0);
		offScreenAngles = new Vector3(0, 90f, 0);
	}
	void Update() {
	    UpdateArmAngle(Time.deltaTime/5f);
        if (mainCanvas.activeInHierarchy) {
            // A Lerp with factor deltaTime closes that fraction of the remaining gap each frame,
            // so the move slows as it nears the target. Rotation uses factor 10 and settles
            // sooner.
            transform.position = Vector3.Lerp(transform.position, startScreenPosition, Time.deltaTime * 1f);
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, startScreenAngles, Time.deltaTime * 10f);
        } else {
            transform.position = Vector3.Lerp(transform.position, offScreenPosition, Time.deltaTime * 1f);
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, offScreenAngles, Time.deltaTime * 10f);
        }
		
	}
	void UpdateArmAngle(float timeDif) {
		noiseArmL += timeDif * 2f;
		noiseArmR += timeDif * 2f;

		// Noise is mapped onto -50..50 degrees; for example, a sample of 0.75 gives 25.
		armLAngle = Mathf.Lerp(-50f, 50f, Mathf.PerlinNoise(noiseArmL, 0f));
		armRAngle = Mathf.Lerp(-50f, 50f, Mathf.PerlinNoise(noiseArmR, 0f));

        armLEuler = new Vector3(armL.transform.localEulerAngles.x, armL.transform.localEulerAngles.y, armLAngle);
        armREuler = new Vector3(armR.transform.localEulerAngles.x, armR.transform.localEulerAngles.y, armRAngle);

        armL.transform.localEulerAngles = armLEuler;
		armR.transform.localEulerAngles = armREuler;
	}
}
