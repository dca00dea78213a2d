/*
 * Once the boss is active and this object's x falls below the boss's x, floats it over roughly 200
 * physics steps to a random offset and rotation, then destroys it ten seconds later. Its collider
 * is removed at Start, and the floating flag keeps the coroutine from starting twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class memory_object_Float : MonoBehaviour {

    static float range = 50;
	Vector3 startPos;
	Vector3 randomPos;

	Vector3 startAngle;
	Vector3 randomAngle;


	GameObject utility_obj;
    GameObject boss_obj;

    bool floating;

	void Start ()
	{
		startPos = transform.position;
		// The offset is up to 50 units on each axis, but x only moves backward and y only moves
		// upward.
		randomPos = startPos + new Vector3(Random.Range(-range,0), Random.Range(0f, 50f), Random.Range(-range, range));

		startAngle = transform.eulerAngles;
		randomAngle = Random.onUnitSphere * 360;
		
		utility_obj = GameObject.FindGameObjectWithTag("Utility");

		Destroy(GetComponent<Collider>());

        boss_obj = GameObject.FindGameObjectWithTag("BossTrigger").GetComponent<BossChase_Trigger>().boss;

    }
	
	void Update ()
	{
        if(boss_obj.activeInHierarchy)
        {
            if (transform.position.x < boss_obj.transform.position.x && !floating)
            {
                floating = true;
                StartCoroutine(FloatToNewPos());
            }
        }

	}
	IEnumerator FloatToNewPos()
	{

		// Reparenting under the Utility object detaches it from its old parent before it moves.
		transform.SetParent(utility_obj.transform);

		for (float i = 0; i <= 1; i += 0.005f)
		{
			transform.position = Vector3.Lerp(startPos, randomPos, i);
			transform.eulerAngles = Vector3.Lerp(startAngle, randomAngle, i);
			yield return new WaitForFixedUpdate();
		}

		yield return new WaitForSeconds(10);
		Destroy(gameObject);


	}

}
