/*
 * Fills a pause panel for the level number held by the parent UI_script: the title, the saved
 * personal record, the target time from Level_Times, and achieved or not-achieved sprites for four
 * goals. Those results also decide how many of three power icons look unlocked, shown as full
 * versus faint alpha. Everything is computed once in Awake, so ui_script.level must already be set
 * when this Awake runs, and the panel shows the saved data as of that moment.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PausePanel_script : MonoBehaviour {
	int level;
	
	public GameObject levelText_obj;
	public GameObject recordTime_obj;
	public GameObject worldRank_obj;
	public GameObject escaped_obj;
	public GameObject undetected_obj;
	public GameObject under_obj;
	public GameObject hardMode_obj;
	public GameObject under_time_obj;

	Text levelText;
	Text recordTimeText;
	Text worldRankText;
	Text under_time_Text;

	Image escaped_img;
	Image undetected_img;
	Image under_img;
	Image hardMode_img;

	public Sprite achieved_sprite;
	public Sprite notAchieved_sprite;

	public GameObject slowmo;
	public GameObject decoy;
	public GameObject rewind;

	Image slowmo_img;
	Image decoy_img;
	Image rewind_img;

	Color lockedPower_color;
	Color unlockedPower_color;

	UI_script ui_script;

	void Awake(){
		ui_script = GetComponentInParent <UI_script>();

		level = ui_script.level;

		levelText = levelText_obj.GetComponent <Text>();
		recordTimeText = recordTime_obj.GetComponent <Text>();
		worldRankText = worldRank_obj.GetComponent <Text>();
		under_time_Text = under_time_obj.GetComponent <Text>();

		escaped_img = escaped_obj.GetComponent <Image>();
		undetected_img = undetected_obj.GetComponent <Image>();
		under_img = under_obj.GetComponent <Image>();
		hardMode_img = hardMode_obj.GetComponent <Image>();

		lockedPower_color = new Color (1f, 1f, 1f, 0.15f);
		unlockedPower_color = new Color (1f, 1f, 1f, 1f);

		slowmo_img = slowmo.GetComponent <Image>();
		decoy_img = decoy.GetComponent <Image>();
		rewind_img = rewind.GetComponent <Image>();
		SetValues ();
	}

	void SetValues(){
		levelText.text = "LEVEL " + level.ToString();

		Level_Times times_script = GameObject.FindGameObjectWithTag ("Times").GetComponent <Level_Times>();
		// Levels are one-based while the times array is zero-based: level 1 reads index 0.
		float underTime = times_script.returnTimes()[level - 1];

		string personalRecord_string = "personalRecord_" + level.ToString ();
		// A missing record reads as 0, which the under-time check treats as no record.
		float recordTime = PlayerPrefs.GetFloat (personalRecord_string);
		recordTimeText.text = recordTime.ToString ("N2");
		under_time_Text.text = "UNDER " + underTime.ToString("N2");

		int escaped = PlayerPrefs.GetInt ("escaped_level" + level.ToString ());
		int undetected = PlayerPrefs.GetInt ("undetected" + level.ToString ());
		int under_int = PlayerPrefs.GetInt ("less_than" + level.ToString ());
		int hardmode = PlayerPrefs.GetInt ("escaped_level_hardmode" + level.ToString ());

		// Starts at 1, so slow motion is always shown as unlocked; undetected and under-time each
		// add one, while escaped and hard mode change only their own sprites.
		int unlockedPowers = 1;

		if (escaped == 1){ escaped_img.sprite = achieved_sprite;
		} else { escaped_img.sprite = notAchieved_sprite;}

		if (undetected == 1){ undetected_img.sprite = achieved_sprite; unlockedPowers ++;
		} else { undetected_img.sprite = notAchieved_sprite;}

		// Example: target 30.00 with a record of 27.50 counts; a record of 0, or one equal to the
		// target, does not.
		if (underTime > recordTime && recordTime > 0){ under_img.sprite = achieved_sprite; unlockedPowers ++;
		} else { under_img.sprite = notAchieved_sprite;}

		if (hardmode == 1){ hardMode_img.sprite = achieved_sprite;
		} else { hardMode_img.sprite = notAchieved_sprite;}

		// unlockedPowers is always 1 to 3, so exactly one of these three branches runs.
		if (unlockedPowers == 1){
			slowmo_img.color = unlockedPower_color;
			decoy_img.color = lockedPower_color;
			rewind_img.color = lockedPower_color;
		}
		if (unlockedPowers == 2){
			slowmo_img.color = unlockedPower_color;
			decoy_img.color = unlockedPower_color;
			rewind_img.color = lockedPower_color;
		}
		if (unlockedPowers == 3){
			slowmo_img.color = unlockedPower_color;
			decoy_img.color = unlockedPower_color;
			rewind_img.color = unlockedPower_color;
		}
	}
	
}
