/*
 * Handles a roadblock object. When something tagged Player collides with it, it logs the hit and
 * calls onRoadblockButtonClicked. Start caches the BoxCollider and starts UpdateUI, which yields
 * for one frame and then ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TheLabel_roadblock : MonoBehaviour {

    public Text status;
    BoxCollider boxCol;

    public GameObject stopSign;

  
    // Use this for initialization
    void Start () {
        boxCol = GetComponent<BoxCollider>();

        StartCoroutine(UpdateUI());

    }

  

    IEnumerator UpdateUI()
    {

    

        yield return null;
    }




    // Update is called once per frame
    void Update () {
		
	}

    void OnCollisionEnter(Collision other)
    {
        // The tag check keeps collisions with anything other than the player from firing the
        // handler.
        if (other.gameObject.tag == "Player")
        {
            print("roadblock triggered");
            onRoadblockButtonClicked();
        }

    }

    void onInit()
    {

    }


    void onRoadblockButtonClicked()
    {
 

    }

    void onRoadblockDismissed()
    {
      
    }


}
