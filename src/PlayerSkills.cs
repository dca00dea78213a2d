/*
 * Holds the player's hack, rewind and reflex levels. Awake loads them from PlayerPrefs, clamps
 * them to 1..13 and writes them back, so missing keys become 1. The timing getters return fixed
 * values, except ReflexAmount, which a tutorial can override.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerSkills : MonoBehaviour 
{
    public float hackLevel;
    public float rewindLevel;
    public float slowmoLevel;

    Text hackComboText;

    public float timer;
    float hackX;
    float hackA;
    float rechargeX;
    float rechargeA;
    float rewindX;
    float rewindA;
    float reflexVal = 0.4f;
    void Awake ()
    {
        UpdateSkillPoints();

        float hackMin = 7.5f;
        float hackMax = 12.5f;
        // This is the per-level step across 12 steps between min and max. For hacking, (12.5 -
        // 7.5) / 12 is about 0.417.
        hackX = (hackMax - hackMin)/12.0f;
        hackA = hackMin - hackX;

        float rechargeMax = 15.0f;
        float rechargeMin = 7.0f;
        // The recharge step is negative, about -0.667, so its line runs down from the max as
        // levels rise.
        rechargeX = (rechargeMin - rechargeMax)/12.0f;
        rechargeA = (rechargeMax) - rechargeX;

        float rewindMin = 7.0f;
        float rewindMax = 15.0f;
        rewindX = (rewindMax - rewindMin)/12.0f;
        rewindA = rewindMin - rewindX;

	}

    void Update()
    {
        hackLevel = Mathf.Clamp(hackLevel, 1.0f, 13.0f);
        rewindLevel = Mathf.Clamp(rewindLevel, 1.0f, 13.0f);
        slowmoLevel = Mathf.Clamp(slowmoLevel, 1.0f, 13.0f);
    }

    public void SkillIncrement()
    {
    }

    void SetText()
    {
    }


    public void UpdateSkillPoints()
    {
        // GetFloat returns 0 for a missing key, and the clamp below raises that to 1.
        hackLevel = PlayerPrefs.GetFloat("hackLevel");
        rewindLevel = PlayerPrefs.GetFloat("rewindLevel");
        // The slowmo level is stored under the reflexLevel key.
        slowmoLevel = PlayerPrefs.GetFloat("reflexLevel");

        hackLevel = Mathf.Clamp(hackLevel, 1.0f, 13.0f);
        rewindLevel = Mathf.Clamp(rewindLevel, 1.0f, 13.0f);
        slowmoLevel = Mathf.Clamp(slowmoLevel, 1.0f, 13.0f);

        PlayerPrefs.SetFloat("hackLevel", hackLevel);
        PlayerPrefs.SetFloat("rewindLevel", rewindLevel);
        PlayerPrefs.SetFloat("reflexLevel", slowmoLevel);

    }

    public float TerminalHackSpeed()
    {
        // Returns a fixed 8.75. RobotHackSpeed is four times this, which is 35.
        return (7.5f + 1.25f) * 1.0f;
    }
    public float RobotHackSpeed()
    {
        return  TerminalHackSpeed() * 4.0f;
    }

    public float RewindChargeTime()
    {
        return 10.0f;
    }

    public float ReflexLength()
    {
        return 2.5f;
    }

    public float ReflexAmount()
    {
        return reflexVal;
    }

    public float RewindLength()
    {
        return 8.5f;
    }

    public void WipePlayerData_DebugOnly()
    {
        PlayerPrefs.DeleteAll();
    }


    public void Set_Tutorial_ReflexVal(float reflex_val_arg)
    {
        reflexVal = reflex_val_arg;
    }
}
