/*
 * Makes every transform under this object, the object itself included, sway about its z axis
 * within 20 degrees of its starting angle. Each one is driven by its own random phase, which grows
 * by a random amount each frame.
 */
using UnityEngine;

public class giantHand_script : MonoBehaviour
{
    Transform[] allChildren_transform;
    Vector3[] jointAngles_orig;
    
    float[] angle_xyz;

    float rangeOfMotion = 20;

    void Awake ()
    {
        allChildren_transform = gameObject.GetComponentsInChildren<Transform>();
        jointAngles_orig = new Vector3[allChildren_transform.Length];
        // Three phases are stored per joint, but Update reads only the third one, at index 3i+2.
        angle_xyz = new float[allChildren_transform.Length * 3];

        for(int i = 0; i < jointAngles_orig.Length; i++)
        {
            jointAngles_orig[i] = allChildren_transform[i].localEulerAngles;
        }

        for(int i = 0; i < angle_xyz.Length; i++)
        {
            angle_xyz[i] = Random.Range(0, 1f);
        }
    }
	
	void Start ()
    {
		
	}

	void Update ()
    {
        for(int i = 0; i < angle_xyz.Length; i++)
        {
            // Each step adds up to 30 radians per second, so the sine swings fast and unevenly.
            angle_xyz[i] += Random.Range(0, Time.deltaTime * 30);
        }

        for(int i = 0; i < allChildren_transform.Length; i++)
        {
            Vector3 tempVect = new Vector3(0, 
                                           0, 
                                           Mathf.Sin(angle_xyz[(3 * i) + 2]) * rangeOfMotion);

            allChildren_transform[i].localEulerAngles = jointAngles_orig[i] + tempVect;
        }
	}
}
