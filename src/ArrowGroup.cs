/*
 * Fades a group of child arrow sprites in one after another, holds them, fades them all out
 * together, then repeats every three seconds.
 */
using UnityEngine;

public class ArrowGroup : MonoBehaviour {

	SpriteRenderer[] sr_array;

	float timer = 0f;

	void Awake()
	{

	}

	// Use this for initialization
	void Start () {
		// The child order is reversed so that index 0, which fades in first, is the last child
		// found.
		sr_array = GetComponentsInChildren<SpriteRenderer>();
		SpriteRenderer[] temp_array = new SpriteRenderer[sr_array.Length];

		for(int i = 0; i < sr_array.Length; i++)
		{
			temp_array[i] = sr_array[sr_array.Length-1-i];
		}

		sr_array = temp_array;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime*2f;

		for(int i = 0; i < sr_array.Length; i++)
		{
			float x = 0f;

			// The timer runs at 2 per second. At 2.5, arrows 0, 1 and 2 get alpha 2.5, 1.5 and
			// 0.5. From 5 to 6 all share 6 minus the timer.
			if(timer < 5f)
			{
				x = timer-i;
			}
			else
			{
				x = 6f-timer;
			}

			sr_array[i].color = new Color(1f,1f,1f,x);
			
		}

		if(timer > 6f)
		{
			timer = 0f;
		}
	}
}
