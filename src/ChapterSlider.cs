/*
 * Slides this panel between chapter 1 at x 0 and chapter 2 at x -660. SkipToChapter sets the
 * target and restarts the easing, and Update shows the navigation button for the other chapter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterSlider : MonoBehaviour {

	private float delta;
	
	private Vector3 mousePrev;
	
	//scrolling vars
	private Vector3 destPos;
	private float lerpT;
	private static float scrollSpeed = 15;
	
	private float swipeTimer;
	public GameObject ch1NavButton;
	public GameObject ch2NavButton_1;
	// Use this for initialization
	void Start () {
		lerpT = 0; 
		destPos = new Vector3 (0, 0, 0);
	}
	
	// Update is called once per frame
	void Update () {
		
		// t grows by 5 per second and reaches 1 after 0.2 seconds, which snaps the panel onto its
		// target. At 60 fps the first frame uses about 0.083.
		lerpT += Time.deltaTime * 5;
		lerpT = Mathf.Clamp (lerpT, 0, 1);
		// Exact comparisons work because destPos is only ever set to these two values.
		if (destPos.x == 0) {
			ch1NavButton.gameObject.SetActive(true);
			ch2NavButton_1.gameObject.SetActive(false);
			ch1NavButton.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(310, 0, 0);
		}
		
		if (destPos.x == -660) {
			ch1NavButton.gameObject.SetActive(false);
			ch2NavButton_1.gameObject.SetActive(true);
			ch2NavButton_1.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(-310, 0, 0);
		}
		//ON MOUSE UP
		if (Input.GetMouseButtonUp (0)) {

				swipeTimer = 0;
			
			
		}
			 
		transform.localPosition = Vector3.Lerp (transform.localPosition, destPos, lerpT);
		mousePrev = Input.mousePosition;
		
		
	}
	
	
	//--------- SCROLLING FUNCTIONS ---------------------
	
	public void SkipToChapter(int chapterNum)
	{
		if (chapterNum == 1) {
			lerpT = 0;
			destPos = new Vector3(0,0,0);
		}
		
		if (chapterNum == 2) {
			lerpT = 0;
			destPos = new Vector3(-660,0,0);
		}
	}
}
