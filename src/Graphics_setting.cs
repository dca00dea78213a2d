/*
 * A button that toggles the stored lowPowerMode setting between 0 and 1, applies it to whichever
 * of Input_script, LightShow and CubeMover exist in the scene, and then updates its label.
 */
using UnityEngine;
using UnityEngine.UI;


public class Graphics_Setting : MonoBehaviour
{
    private Input_script input_script;
    private LightShow light_show_script;
    private CubeMover player_script;

    private Text textComp;
    private Button buttonComp;
    // Use this for initialization
    void Start()
    {
        // Any of these may be absent from a scene; ToggleSetting checks each one before use.
        input_script = FindObjectOfType<Input_script>();
        light_show_script = FindObjectOfType<LightShow>();
        player_script = FindObjectOfType<CubeMover>();

        textComp = GetComponentInChildren<Text>();
        buttonComp = GetComponent<Button>();

        textComp.text = PlayerPrefs.GetInt("lowPowerMode") == 1 ? "GFX: LOW" : "GFX: HIGH";
        buttonComp.onClick.AddListener(ToggleSetting);
    }

    void ToggleSetting()
    {
        // A missing key reads as 0, so the first click switches to low power.
        int newPowerMode = PlayerPrefs.GetInt("lowPowerMode") == 1 ? 0 : 1;
        PlayerPrefs.SetInt("lowPowerMode", newPowerMode);

        if (input_script != null)
        {
            input_script.lowPowerMode = PlayerPrefs.GetInt("lowPowerMode") == 1 ? true : false;
            input_script.Bloom_Opt_OnOff(!(PlayerPrefs.GetInt("lowPowerMode") == 1));
        }

        if (light_show_script != null)
        {
            light_show_script.Set_ShadowSetting();
        }


        if(player_script != null)
        {
            // Blob shadows are enabled in low power mode and disabled otherwise.
            player_script.Enable_BlobShadow(PlayerPrefs.GetInt("lowPowerMode") == 1 ? true : false);
        }

        textComp.text = PlayerPrefs.GetInt("lowPowerMode") == 1 ? "GFX: LOW" : "GFX: HIGH";

    }
}
