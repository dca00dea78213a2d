/*
 * Signs the local user in to the platform's leaderboards (UnityEngine.Social) and shows them.
 * startMenu_script and LevelPanel_script hook the leaderboard buttons to ShowLeaderboardMenuPopup.
 */
using UnityEngine;

public class SocialScript : MonoBehaviour {

	public bool authenticated;

	public void Authenticate() {
		Social.localUser.Authenticate((bool success) => {
			authenticated = success;
		});
	}

	public void ShowLeaderboardMenuPopup() {
		if (!authenticated) {
			Authenticate();
		}
		if (authenticated) {
			Social.ShowLeaderboardUI();
		}
	}
}
