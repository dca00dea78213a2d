/*
 * Numbers each child PlusCoinScript from 1 upward, in the order GetComponentsInChildren returns
 * them. This runs in Awake so the numbers exist before any Start runs.
 */
using UnityEngine;
public class PlusCoinParent : MonoBehaviour 
{
    PlusCoinScript[] plusCoinScripts;
	// Use this for initialization
	void Awake () 
    {
        plusCoinScripts = GetComponentsInChildren<PlusCoinScript>();
        int count = 0;
        foreach(PlusCoinScript child in plusCoinScripts)
        {
            child.number = count + 1;
            count += 1;
        }
	}

	void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
}
