/*
 * The start menu's camera. It moves between the menu's views: the start view, the extra menus
 * (info station, doodles) and a close view of a story file's content. Moves use unscaled time,
 * since the info station pauses the game.
 */
using UnityEngine;
using System.Collections;

public class StartMenu_Cam : MonoBehaviour {

	public Transform startView;
	public Transform extraMenusView;
	public Transform fileContentView;
	public float transitionTime = 0.5f;

	public void MoveToStart(bool transition) {
		MoveTo(startView, transition);
	}

	public void MoveToFileContent() {
		MoveTo(fileContentView, true);
	}

	public void BackToStart_FromInfoStation() {
		MoveTo(startView, true);
	}

	public void MoveToExtraMenus_NoTransition(bool fileContent) {
		MoveTo(fileContent ? fileContentView : extraMenusView, false);
	}

	void MoveTo(Transform view, bool transition) {
		StopAllCoroutines();
		if (transition) {
			StartCoroutine(Move_Coroutine(view));
		} else {
			transform.position = view.position;
			transform.rotation = view.rotation;
		}
	}

	IEnumerator Move_Coroutine(Transform view) {
		Vector3 startPos = transform.position;
		Quaternion startRot = transform.rotation;
		for (float t = 0f; t < 1f; t += Time.unscaledDeltaTime / transitionTime) {
			float s = Mathf.SmoothStep(0f, 1f, t);
			transform.position = Vector3.Lerp(startPos, view.position, s);
			transform.rotation = Quaternion.Slerp(startRot, view.rotation, s);
			yield return null;
		}
		transform.position = view.position;
		transform.rotation = view.rotation;
	}
}
