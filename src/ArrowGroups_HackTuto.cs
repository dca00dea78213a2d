/*
 * Shows one set of guide arrows until the linked enemy reports it is hacked, then swaps to a
 * second set and turns off the dotted area.
 */
using UnityEngine;

/// <summary>
/// 跟敌人互动时才出现的方向箭头 的控制器
/// </summary>
public class ArrowGroups_HackTuto : MonoBehaviour {

	public enemySc hackableEnemy;

	public GameObject arrows_before;
	public GameObject arrows_after;

	public GameObject dottedArea;


	/// <summary>
	/// Local flag so the swap runs only once, even though the enemy's flag stays true afterwards.
	/// </summary>
	bool hacked = false;

	// Use this for initialization
	void Start () {
		arrows_before.SetActive(true);
		arrows_after.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(!hacked && hackableEnemy.hacked)
		{
			// switch arrows
			arrows_before.SetActive(false);
			arrows_after.SetActive(true);
			// close trigger to duplicate the arrows
			dottedArea.SetActive(false);

			// done
			hacked = true;

		}
		
	}
}
