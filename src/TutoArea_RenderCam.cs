/*
 * Once the player passes x = -115, swaps the tutorial text for the image and disables this
 * component, so the check stops running.
 */
using UnityEngine;

public class TutoArea_RenderCam : MonoBehaviour {
    private Transform playerTrans;
    public GameObject text, image;
    public TutoArea_RenderCam tutoAreaComp;

	void Start () {
        playerTrans = GameObject.FindGameObjectWithTag("Player").transform;
        tutoAreaComp = GetComponent<TutoArea_RenderCam>();
    }
	
	void Update () {
		if (playerTrans.position.x >-115) {
            text.gameObject.SetActive(false);
            image.gameObject.SetActive(true);
            tutoAreaComp.enabled = false;
        }
    }
}
