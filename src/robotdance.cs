/*
 * Animates a robot rig for a scripted scene. Awake hides the mesh and collects every child
 * transform whose name contains Spine, Left or Right, each with six random noise seeds. Appear
 * later reveals the mesh with a particle burst. The public Start methods each launch a coroutine
 * that runs for up to 3000 steps; they may overlap, and StopPrevRoutines cancels all of them at
 * once. The seven named bone fields must be assigned, because Start and the dance coroutines write
 * to them directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class robotdance : MonoBehaviour {
    private SkinnedMeshRenderer smr;
    public ParticleSystem particleSys;
    private Transform[] transforms;
    public Transform spine0, spine1, spine2, leftShoulder, leftForeArm, rightShoulder, rightForeArm;

    private float[] noiseValTransforms;

    private void Awake() {
        smr = GetComponentInChildren<SkinnedMeshRenderer>();
        smr.enabled = false;

        List<Transform> temp_t_list = new List<Transform>();
        Transform[] allTransforms = GetComponentsInChildren<Transform>();
        for (int i = 0; i < allTransforms.Length; i++) {
            bool addBool = false;
            // Name matching also catches any other child whose name contains these words, not only
            // bones.
            if (allTransforms[i].gameObject.name.Contains("Spine")) addBool = true;
            if (allTransforms[i].gameObject.name.Contains("Left")) addBool = true;
            if (allTransforms[i].gameObject.name.Contains("Right")) addBool = true;
            if (addBool) temp_t_list.Add(allTransforms[i]);
        }
        transforms = temp_t_list.ToArray();
        // Six seeds per collected transform: two Perlin inputs for each of the three axes.
        noiseValTransforms = new float[transforms.Length * 3 * 2];
        noiseValTransforms = new float[transforms.Length * 6];
        for (int i = 0; i < noiseValTransforms.Length; i++) {
            noiseValTransforms[i] = Random.Range(0f, 100f);
        }

    }
    // Use this for initialization
    void Start () {
        // Sets the resting pose, with the shoulders raised 70 degrees in opposite directions on Z.
        leftShoulder.localEulerAngles = new Vector3(0f, 0f, 70f);
        rightShoulder.localEulerAngles = new Vector3(0f, 0f, -70f);
    }

    public void Appear() {
        particleSys.Play();
        smr.enabled = true;
    }
    
    // Update is called once per frame
    void Update () {
		
	}

    public void StopPrevRoutines() {
        StopAllCoroutines();
    }

    public void StartSlowRobotDance() {
        StartCoroutine(Do_SlowRobotDance());
    }


    IEnumerator Do_SlowRobotDance() {
        int i = 0;
        while (i < 3000) {
            // A new random pose every 0.205 s. Each joint turns around only one axis within its
            // range, for example the left forearm 0 to 90 and the right forearm −90 to 0 degrees
            // on Y. At most 3000 poses is about 615 s.
            spine1.localEulerAngles = new Vector3(0, Random.Range(-90f, 90f), 0f);
            leftShoulder.localEulerAngles = new Vector3(Random.Range(-60f, 60f), 0f, 0f);
            leftForeArm.localEulerAngles = new Vector3(0, Random.Range(0f, 90f), 0f);

            rightShoulder.localEulerAngles = new Vector3(Random.Range(-60f, 60f), 0f, 0f);
            rightForeArm.localEulerAngles = new Vector3(0, Random.Range(-90f, 0f), 0f);

            i++;

            yield return new WaitForSeconds(0.205f);
        }
    }


    public void StartRotation(float direction) {
        StartCoroutine(Do_Rotation(direction));
    }

    IEnumerator Do_Rotation(float direction) {
        Transform thisTrans = transform;
        // The starting angle and radius come from the current local position. The radius is
        // measured in 3D from (0, −0.56, 0), so any height difference is included before the
        // object is moved onto the circle at y = −1.
        float angle = Mathf.Atan2(thisTrans.localPosition.z, thisTrans.localPosition.x);
        float distance = Vector3.Distance(transform.localPosition, new Vector3(0f, -0.5600001f, 0f));

        int i = 0;
        while (i < 3000) {
            thisTrans.localPosition = new Vector3(Mathf.Cos(angle) * distance, -1f, Mathf.Sin(angle) * distance);
            // Advances by direction/3 radians per second, so with direction 1 a full circle takes
            // about 18.8 s; a negative value reverses the turn.
            angle += Time.deltaTime / 3 * direction;

            yield return new WaitForEndOfFrame();
            i++;
        }
    }


    public void StartUpDown(float waitAmount) {
        StartCoroutine(Do_UpDown(waitAmount));
    }

    IEnumerator Do_UpDown(float waitAmount) {
        yield return new WaitForSeconds(waitAmount);
        int i = 0;
        float yHeightSin = 0f;
        float yHeightBase = 1.1875f;
        // The spine height is sin(phase)·b + b, which ranges from 0 to 2b. b grows by 0.6 per step
        // and is clamped only after it has been used, so from the eighth step on it is 5.6 each
        // time and the height swings between 0 and 11.2.
        while (i < 3000) {
            yHeightSin += 0.07f;
            yHeightBase += 0.6f;
            spine1.localPosition = new Vector3(0f, Mathf.Sin(yHeightSin) * yHeightBase + yHeightBase, 0f);
            yHeightBase = Mathf.Clamp(yHeightBase, 1.1875f, 5f);

            // Two fixed steps per iteration. With a 0.02 s step and the phase rising 0.07 per
            // iteration, one bob takes about 90 iterations, roughly 3.6 s.
            yield return new WaitForFixedUpdate();
            yield return new WaitForFixedUpdate();
            i++;
        }
    }
    public void StartGrowEverything() {
        StartCoroutine(GrowEverything());
    }

    IEnumerator GrowEverything() {
        int i = 0;
        float size = 0.02f;
        float noiseIncrement = 0.015f;
        // All seeds advance together, and every collected transform is pushed by Perlin noise
        // scaled by 0.02 on each axis. The noise is roughly 0 to 1, so the offsets build up frame
        // by frame and the rig drifts apart.
        while (i < 3000) {
            for (int j = 0; j < noiseValTransforms.Length; j++) {
                noiseValTransforms[j] += noiseIncrement;
            }
            for (int j = 0; j < transforms.Length; j++) {
                float noise_1 = Mathf.PerlinNoise(noiseValTransforms[6*j], noiseValTransforms[6*j + 1]) * size;
                float noise_2 = Mathf.PerlinNoise(noiseValTransforms[6 * j + 2], noiseValTransforms[6 * j + 3]) * size;
                float noise_3 = Mathf.PerlinNoise(noiseValTransforms[6 * j + 4], noiseValTransforms[6 * j + 5]) * size;
                transforms[j].localPosition += new Vector3(noise_1, noise_2, noise_3);
            }
            yield return new WaitForEndOfFrame();
            i++;
        }
    }
}
