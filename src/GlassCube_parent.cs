/*
 * Fills the level with tall, randomly placed copies of orig_cube parented to this object. Awake
 * sets the glass material's colour and emission and checks whether the scene name contains
 * "memory". Start runs as a coroutine: it waits for the end of the first frame, sizes the array
 * from the camera's x position, and creates the copies in batches.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GlassCube_parent : MonoBehaviour
{
    public GameObject orig_cube;
    public GameObject[] cubes_array;
    private Transform thisTrans;
    private Transform camTrans;

    public float x, y, z;

    public Material floaty_glass_mat;
    Color default_material_color;

    bool memoryLevel;

    // Use this for initialization
    void Awake()
    {
        thisTrans = transform;

        // set the floaty glass.
        default_material_color = new Color(0.05f, 0.05f, 0.05f);
        camTrans = GameObject.FindGameObjectWithTag("MainCamera").transform;

        // These changes go to the material asset itself, so every renderer using it is affected.
        floaty_glass_mat.color = new Color(1, 1, 1, 0.5f);
        floaty_glass_mat.SetColor("_EmissionColor", default_material_color);

        if (SceneManager.GetActiveScene().name.Contains("memory"))
        {
            memoryLevel = true;
        }
    }
    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        // Two cubes per unit between the camera's x and 2000; with the camera at x = 0 that is
        // 4000 cubes.
        cubes_array = new GameObject[Mathf.RoundToInt((2000 - camTrans.position.x) * 2)];

        for (int i = 0; i < cubes_array.Length; i++)
        {
            GameObject copy = Instantiate(orig_cube);

            copy.transform.parent = transform;

            float x;
            float y;
            float z;

            if(memoryLevel)
            {
                // Memory levels spread cubes wider in z and stop at x = 1000 instead of 2000; both
                // keep y between -300 and -260.
                x = Random.Range(thisTrans.position.x-400, 1000);
                y = Random.Range(-300.0f, -260.0f);
                z = Random.Range(-300.0f, 300.0f);
            }
            else
            {
                x = Random.Range(thisTrans.position.x-100, 2000);
                y = Random.Range(-300.0f, -260.0f);
                z = Random.Range(-100.0f, 100.0f);
            }


            copy.transform.position = new Vector3(x, y, z);

            float xS = Random.Range(1f, 10f);
            float yS = 500f;
            float zS = Random.Range(1f, 10f);
            
            copy.transform.localScale = new Vector3(xS, yS, zS);

            cubes_array[i] = copy;
            copy.isStatic = true;

            // Yields at i = 0, 1000, 2000 and so on, so instantiation is spread over several
            // frames.
            if (i % 1000 == 0)
			{
                yield return new WaitForEndOfFrame();
            }
        }

        orig_cube.isStatic = true;
        // Passes true when low power mode is off.
        Enable_Disable_Blocks(PlayerPrefs.GetInt("lowPowerMode") == 0);
        yield return null;
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator Activate_on_Distance()
	{
       yield return new WaitForEndOfFrame();
    }

    public void Enable_Disable_Blocks(bool bool_arg)
	{
	}


}
