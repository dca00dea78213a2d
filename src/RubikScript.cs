/*
 * Animates a cube built from small blocks that turns one slice at a time, like a puzzle cube.
 * Awake sorts the children into blocks and pivots by name, and Start scrambles the cube with ten
 * instant slice turns. Update spins the whole object slowly, maps number keys and Space to slice
 * turns, and asks for a random slice turn every frame. Each slice turn reparents one layer of
 * blocks under a pivot, and a coroutine rotates that pivot a quarter turn. The rotating flag, set
 * by the request method and cleared by the coroutine, lets only one turn run at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class RubikScript : MonoBehaviour
{
	GameObject[] blocks;
	GameObject[] pivots;
	bool rotating;

	void Awake()
	{
		// Both lists follow the child order in the hierarchy, so a pivot's index depends on where
		// it sits; turns index up to 8, so nine PIVOT children are needed.
		List<GameObject> blocs = new List<GameObject>();
		List<GameObject> pivs = new List<GameObject>();

		for (int i = 0; i < transform.childCount; i++)
		{
			if(transform.GetChild(i).gameObject.name.Contains("Cube"))
			{
				blocs.Add(transform.GetChild(i).gameObject);
			}
			if(transform.GetChild(i).gameObject.name.Contains("PIVOT"))
			{
				pivs.Add(transform.GetChild(i).gameObject);
			}
		}

		blocks = blocs.ToArray();
		pivots = pivs.ToArray();
	}

	IEnumerator Start()
	{
		for(int i = 0; i < 10; i++)
        {
			// Rounding Random.Range(0f,8f) gives 0 to 8, with 0 and 8 half as likely as the rest
			// (7.6 becomes 8). With show_transition false, each turn finishes before the call
			// returns.
			Set_ChildCubes_To_ParentPivot(Mathf.RoundToInt(Random.Range(0f,8f)),false); 
			yield return new WaitForSecondsRealtime(Time.deltaTime*3);
		}
        yield return null;
    }

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			Set_ChildCubes_To_ParentPivot(0,true);
		}
		if(Input.GetKeyDown(KeyCode.Alpha2))
		{
			Set_ChildCubes_To_ParentPivot(1,true);
		}
		if(Input.GetKeyDown(KeyCode.Alpha3))
		{
			Set_ChildCubes_To_ParentPivot(2,true);
		}
		if(Input.GetKeyDown(KeyCode.Alpha4))
		{
			Set_ChildCubes_To_ParentPivot(3,true);
		}
		if(Input.GetKeyDown(KeyCode.Alpha5))
		{
			Set_ChildCubes_To_ParentPivot(4,true);
		}
		if(Input.GetKeyDown(KeyCode.Alpha6))
		{
			Set_ChildCubes_To_ParentPivot(5,true);
		}
		if(Input.GetKeyDown(KeyCode.Alpha7))
		{
			Set_ChildCubes_To_ParentPivot(6,true);
		}
		if(Input.GetKeyDown(KeyCode.Alpha8))
		{
			Set_ChildCubes_To_ParentPivot(7,true);
		}
		if(Input.GetKeyDown(KeyCode.Alpha9))
		{
			Set_ChildCubes_To_ParentPivot(8,true);
		}
		if(Input.GetKeyDown(KeyCode.Space))
		{
			Set_ChildCubes_To_ParentPivot(Mathf.RoundToInt(Random.Range(0f,8f)),true); 
		}

		RotateEntireCube();
		// Called every frame but ignored while a turn is running, so a new turn starts as soon as
		// the last one ends.
		Set_ChildCubes_To_ParentPivot(Mathf.RoundToInt(Random.Range(0f,8f)),true); 

	}

	void RotateEntireCube()
	{

		// Each axis gets a random speed of up to 10 degrees per second, drawn again on every
		// frame.
		transform.Rotate(Vector3.forward,Time.deltaTime * Random.value *10);
		transform.Rotate(Vector3.up,Time.deltaTime * Random.value *10);
		transform.Rotate(Vector3.right,Time.deltaTime * Random.value *10);


	}

	public void Rotate_W_Transition(int num)
	{
		Set_ChildCubes_To_ParentPivot(num,true);
	}

	public void Set_ChildCubes_To_ParentPivot(int pivotNum, bool show_transition)
	{
		// Requests made during a turn are dropped, not queued.
		if(!rotating)
		{

			rotating = true;

			// Each turn first puts every block back under the root and snaps its local position to
			// whole numbers. This removes drift from the small rotation steps so that the exact ==
			// tests below still match.
			foreach(GameObject bloc in blocks)
			{
				bloc.transform.parent = transform;
				bloc.transform.localPosition = new Vector3(Mathf.Round(bloc.transform.localPosition.x),
				                                           Mathf.Round(bloc.transform.localPosition.y),
				                                           Mathf.Round(bloc.transform.localPosition.z));
			}



			// Pivots 0-2 take the layers at x = -1, 0 and 1, pivots 3-5 the same values of y, and
			// pivots 6-8 the same values of z.
			if(pivotNum == 0)
			{
				foreach(GameObject bloc in blocks)
				{
					if(bloc.transform.localPosition.x == -1)
					{
						bloc.transform.parent = pivots[pivotNum].transform;
					}
				}
			}

			if(pivotNum == 1)
			{
				foreach(GameObject bloc in blocks)
				{
					if(bloc.transform.localPosition.x == 0)
					{
						bloc.transform.parent = pivots[pivotNum].transform;
					}
				}
			}

			if(pivotNum == 2)
			{
				foreach(GameObject bloc in blocks)
				{
					if(bloc.transform.localPosition.x == 1)
					{
						bloc.transform.parent = pivots[pivotNum].transform;
					}
				}
			}

			if(pivotNum == 3)
			{
				foreach(GameObject bloc in blocks)
				{
					if(bloc.transform.localPosition.y == -1)
					{
						bloc.transform.parent = pivots[pivotNum].transform;
					}
				}
			}

			if(pivotNum == 4)
			{
				foreach(GameObject bloc in blocks)
				{
					if(bloc.transform.localPosition.y == 0)
					{
						bloc.transform.parent = pivots[pivotNum].transform;
					}
				}
			}

			if(pivotNum == 5)
			{
				foreach(GameObject bloc in blocks)
				{
					if(bloc.transform.localPosition.y == 1)
					{
						bloc.transform.parent = pivots[pivotNum].transform;
					}
				}
			}

			if(pivotNum == 6)
			{
				foreach(GameObject bloc in blocks)
				{
					if(bloc.transform.localPosition.z == -1)
					{
						bloc.transform.parent = pivots[pivotNum].transform;
					}
				}
			}

			if(pivotNum == 7)
			{
				foreach(GameObject bloc in blocks)
				{
					if(bloc.transform.localPosition.z == 0)
					{
						bloc.transform.parent = pivots[pivotNum].transform;
					}
				}
			}

			if(pivotNum == 8)
			{
				foreach(GameObject bloc in blocks)
				{
					if(bloc.transform.localPosition.z == 1)
					{
						bloc.transform.parent = pivots[pivotNum].transform;
					}
				}
			}

			StartCoroutine(RotatePivotParent(pivots[pivotNum],pivotNum,show_transition));
		}
	}


	IEnumerator RotatePivotParent(GameObject pivot, int pivotNum,bool showTransition)
	{
		float startAngle = 0;
		float endAngle = 0;
		// The direction, +90 or -90 degrees, is chosen at random on each turn, whichever key asked
		// for it.
		float incrementAmount = Random.value >= 0.5f ? 90 : -90;

        if(pivotNum >= 0 && pivotNum < 3)
		{
			startAngle = pivot.transform.localEulerAngles.x;
		}
		if(pivotNum >= 3 && pivotNum < 6)
		{
			startAngle = pivot.transform.localEulerAngles.y;
		}
		if(pivotNum >= 6 && pivotNum < 9)
		{
			startAngle = pivot.transform.localEulerAngles.z;
		}

		endAngle = startAngle + incrementAmount;


		float timeIncrementStep = 0.05f;
		// With 0.05 steps this is 20, so each pass turns the pivot by 4.5 degrees.
		float steps = Mathf.Round(1/timeIncrementStep);

		for(float timer = 0; timer <= 1; timer += timeIncrementStep)
		{
			// The axis follows the pivot group, x for 0-2, y for 3-5 and z for 6-8, matching the
			// layers chosen in Set_ChildCubes_To_ParentPivot.
			if(pivotNum >= 0 && pivotNum < 3)
			{
				pivot.transform.Rotate(Vector3.right,incrementAmount/steps);
			}
			if(pivotNum >= 3 && pivotNum < 6)
			{
				pivot.transform.Rotate(Vector3.up,incrementAmount/steps);
			}
			if(pivotNum >= 6 && pivotNum < 9)
			{
				pivot.transform.Rotate(Vector3.forward,incrementAmount/steps);
			}

			// Without a transition there is no yield inside the loop, so the whole turn and the
			// reset of rotating happen synchronously.
			if(showTransition)
			{
				yield return new WaitForFixedUpdate();
			}
		}



		// Cleared before the final yield, so a new turn can be requested within the same frame.
		rotating = false;
		yield return new WaitForEndOfFrame();
	}
}
