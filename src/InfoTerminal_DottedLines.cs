/*
 * Animates a column of child sprites that slide down local z, wrap back to zero, and fade out as
 * they fall, tinted with the parent sprite's colour.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfoTerminal_DottedLines : MonoBehaviour
{
	Transform[] children;
	SpriteRenderer[] children_sr;
	SpriteRenderer thisSR;

	static float height = -2.5f;


	void Start()
	{
		thisSR = GetComponent<SpriteRenderer> ();

		List<Transform> childrenList = new List<Transform> ();

		for (int i = 0; i < transform.childCount; i++)
		{
			childrenList.Add (transform.GetChild (i));
		}

		children = childrenList.ToArray ();
		children_sr = new SpriteRenderer[children.Length];

		for (int i = 0; i < children.Length; i++)
		{
			// Spaces children evenly from 0 toward height. With five children, z is 0, -0.5, -1,
			// -1.5 and -2.
			children [i].localPosition = new Vector3 (0, 0, height / children.Length * i);
			children_sr [i] =  children [i].GetComponent<SpriteRenderer> ();
		}
	}

	void Update()
	{
		int count = 0;
		foreach (Transform child in children)
		{
			child.localPosition -= new Vector3 (0, 0, Time.deltaTime);
			if (child.localPosition.z < height)
			{
				child.localPosition = Vector3.zero;
			}

			// At z 0 the lerp t is 0.15, giving an alpha of 0.68; the alpha reaches 0 at z =
			// -2.125.
			children_sr[count].color = new Color (thisSR.color.r, thisSR.color.g, thisSR.color.b, Mathf.Lerp (0.8f, 0f, child.localPosition.z / height + 0.15f));
			count++;
		}
	}
}
