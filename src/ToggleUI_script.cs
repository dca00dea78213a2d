/*
 * Drives an on/off switch for one of four settings stored in PlayerPrefs. Start reads the stored
 * value into on and places the knob. A click animates the knob and flips the on flag through
 * AnimateMoving, and SetNewValues flips the stored value and applies its effects. The knob sits at
 * x -40 when on and +40 when off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ToggleUI_script : MonoBehaviour {

    public SettingType thisSettingType;

    Button buttonComp;
    RectTransform movingImgTransform;

    /// <summary>
    /// This is looked up once in Start, so if no GlassGroup object exists then, the GFX toggle
    /// skips the glass blocks.
    /// </summary>
    GlassCube_parent glass_cube_parent_script;

    public bool on;

    // Use this for initialization
    void Start () {
        buttonComp = GetComponent<Button>();
        // The knob is taken to be the third child, and it needs a RectTransform.
        movingImgTransform = transform.GetChild(2).GetComponent<RectTransform>();

        SetState();


        buttonComp.onClick.AddListener(MoveToggleSwitch);


        if (GameObject.FindGameObjectWithTag("GlassGroup") != null)
        {
            glass_cube_parent_script = GameObject.FindGameObjectWithTag("GlassGroup").GetComponent<GlassCube_parent>();
        }

    }

    void SetState()
    {

        // Missing keys read as zero. Auto and BGM therefore start off, while Sound and GFX start
        // on. For GFX, "on" means lowPowerMode is 0, which is full quality.
        switch (thisSettingType)
        {
            case SettingType.Auto:
                if (PlayerPrefs.GetInt("AutoEnabled") == 1)
                {
                    on = true;
                }
                else
                {
                    on = false;
                }
                break;

            case SettingType.Sound:
                if (PlayerPrefs.GetFloat("VolumeReverse") == 0) //misleading nomenclature is a feature, not a bug
                {
                    on = true;
                }
                else
                {
                    on = false;
                }
                break;

            case SettingType.BGM:
                // The exact float comparison matches because SetNewValues only ever writes 0 or
                // 0.3f to this key.
                if (PlayerPrefs.GetFloat("BGM_volume") == 0.3f)
                {
                    on = true;
                }
                else
                {
                    on = false;
                }
                break;

            case SettingType.GFX: //quality setting
                if (PlayerPrefs.GetInt("lowPowerMode") == 0)
                {
                    on = true;
                }
                else
                {
                    on = false;
                }
                break;

            default:
                break;

        }

        // The knob snaps into place with no animation when the state is read.
        movingImgTransform.anchoredPosition = new Vector2(on ? -40 : 40, 0); 
    }

    // Update is called once per frame
    void Update () {
		
	}



    public void MoveToggleSwitch()
    {

        // This halts any half-finished slide. The new slide starts from the endpoint implied by
        // on, so a rapid second click makes the knob jump to that endpoint before moving back.
        StopAllCoroutines();

        print("SETTINGS BUTTON PRESSED");
        StartCoroutine(AnimateMoving());
        SetNewValues();
    }

    IEnumerator AnimateMoving()
    {
        print("SETTINGS BUTTON ANIMATING");

        // on is read before it is flipped. When on is true, the knob moves from -40 to 40 and on
        // becomes false.
        float destX = (on ? 40 : -40);
        float startX = (on ? -40 : 40);
        on = !on;
        // lerpVal steps by 0.2 every 0.017 real seconds, so the slide takes about 0.1 seconds.
        // Float rounding may end the loop just short of 1, so the line after it snaps the knob to
        // destX.
        for (float lerpVal = 0; lerpVal <= 1; )
        {
            movingImgTransform.anchoredPosition = new Vector2(Mathf.Lerp(startX, destX, lerpVal), 0);
            yield return new WaitForSecondsRealtime(0.017f);

            lerpVal += 0.2f;

        }
        
   
        movingImgTransform.anchoredPosition = new Vector2(destX, 0);
        yield return null;
    }



    void SetNewValues()
    {
        switch (thisSettingType)
        {
            case SettingType.Auto:

                // This flips between 1 and 0. A missing key reads as 0, so the first click enables
                // Auto.
                int newAutoValue = PlayerPrefs.GetInt("AutoEnabled") == 1 ? 0 : 1;
                PlayerPrefs.SetInt("AutoEnabled", newAutoValue);

                break;

            case SettingType.Sound:
                // VolumeReverse 1 means muted. Flipping from 0 sets it to 1 and drops the global
                // listener volume to 0.
                float newVolReverseVal = PlayerPrefs.GetFloat("VolumeReverse") == 0 ? 1 : 0;
                PlayerPrefs.SetFloat("VolumeReverse", newVolReverseVal);

                AudioListener.volume = newVolReverseVal == 1f ? 0 : 1;

                break;

            case SettingType.BGM:
                // This toggles between 0.3 and 0. The BGM source then takes the stored value
                // directly.
                float newBGM_vol = PlayerPrefs.GetFloat("BGM_volume") == 0.3f ? 0f : 0.3f;
                PlayerPrefs.SetFloat("BGM_volume", newBGM_vol);

                if (GameObject.FindGameObjectWithTag("BGM") != null)
                {
                    AudioSource bgm = GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>();
                    bgm.volume = PlayerPrefs.GetFloat("BGM_volume");
                }

                if (GameObject.FindGameObjectWithTag("BossBGM") != null)
                {
                    AudioSource bossbgm = GameObject.FindGameObjectWithTag("BossBGM").GetComponent<AudioSource>();
                    // Boss music uses its own level: 0.7 when music is enabled and 0 when it is
                    // disabled.
                    bossbgm.volume = newBGM_vol == 0.3f ? 0.7f : 0f;
                }

                break;

            case SettingType.GFX:

                Input_script player_input = FindObjectOfType<Input_script>();
                LightShow physical_lights_script = FindObjectOfType<LightShow>();
                CubeMover moving_cube = FindObjectOfType<CubeMover>();
                enemySc[] enemy = FindObjectsOfType<enemySc>();

                // 1 means low power mode. It is flipped here and read back so that every effect
                // below follows the new value.
                int newPowerMode = PlayerPrefs.GetInt("lowPowerMode") == 1 ? 0 : 1;
                PlayerPrefs.SetInt("lowPowerMode", newPowerMode);

                bool currentPowerMode = PlayerPrefs.GetInt("lowPowerMode") == 1 ? true : false;

                // Low power halves the physics rate: fixed steps of 1/30 s instead of 1/60 s.
                if (currentPowerMode)
                {
                    Time.fixedDeltaTime = 1f / 30f; //30 physics frames per realtime second
                }
                else
                {
                    Time.fixedDeltaTime = 1f / 60f; //60 physics frames per realtime second
                }
                
                // Each lookup is null-checked because these objects exist only in some scenes. In
                // low power the input script's flag is set and bloom is turned off.
                if (player_input != null)
                {
                    player_input.lowPowerMode = PlayerPrefs.GetInt("lowPowerMode") == 1 ? true : false;
                    player_input.Bloom_Opt_OnOff(PlayerPrefs.GetInt("lowPowerMode") == 1 ? false : true);
                }

                if (physical_lights_script != null)
                {
                    physical_lights_script.Set_ShadowSetting();
                }

                if (moving_cube != null)
                {
                    // Blob shadows are enabled in low power mode, on the moving cube here and on
                    // every enemy below.
                    moving_cube.Enable_BlobShadow(currentPowerMode);
                }

                if (glass_cube_parent_script != null)
                {
                    // Glass blocks are enabled only when low power mode is off.
                    glass_cube_parent_script.Enable_Disable_Blocks(!currentPowerMode);
                }

                foreach (enemySc each in enemy)
                {
                    each.Enable_BlobShadow(currentPowerMode);
                }

                break;


            default:
                break;
        }


    }


}
