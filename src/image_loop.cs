/*
 * Animates a UI Image by loading every sprite under the conveyor_loop resources folder and showing
 * them in order, one every frame_time seconds, then wrapping back to the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class image_loop : MonoBehaviour
{
    public Sprite[] loop;
    Image img;

    public float frame_time = 0.15f;

    void Start ()
    {
        // This replaces any sprites set in the inspector. An empty folder makes loop[0] throw.
        loop = Resources.LoadAll<Sprite>("conveyor_loop");
        img = GetComponent<Image>();

        img.sprite = loop[0];

        StartCoroutine(SetFrames());
	}
	
	void Update ()
    {
		
	}

    IEnumerator SetFrames()
    {
        bool running = true;
        int frame = 0;

        while(running)
        {
            img.sprite = loop[frame];
            yield return new WaitForSeconds(frame_time);

            if(frame < loop.Length - 1)
            {
                frame++;
            }
            else
            {
                frame = 0;
            }
        }
    }
}
