/*
 * Keeps this object alive when a new scene loads.
 */
using UnityEngine;

public class AudioDestroySetting : MonoBehaviour {


	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
	}

	// Use this for initialization
	void Start () {

	}
}
