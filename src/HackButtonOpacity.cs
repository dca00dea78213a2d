using UnityEngine;
using UnityEngine.UI;

public class HackButtonOpacity : MonoBehaviour
{
    UI_script parent_uiScript;
    Image img_comp;

    // Use this for initialization
    void Start()
    {
        parent_uiScript = GetComponentInParent<UI_script>();
        img_comp = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        img_comp.enabled = !parent_uiScript.paused;
    }
}
