/*
 * Wires this object's Button so each click opens a new support email with a preset subject in the
 * default mail client.
 */
using UnityEngine;
using UnityEngine.UI;

public class Support_Button : MonoBehaviour
{
    Button btn;

    // Use this for initialization
    void Start ()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(Send_MailTo);
	}

    void Send_MailTo()
    {
        Application.OpenURL("mailto:support@norvonix.example?Subject=[Maruta_Support]");
    }
}
