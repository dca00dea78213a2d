using UnityEngine;

public class Boss_Landing_Target : MonoBehaviour {
	public Transform boss_obj;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3 (boss_obj.position.x, transform.position.y, boss_obj.position.z);
	}
}
