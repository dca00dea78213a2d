/*
 * Shows a fake crash screen, typed out a few characters at a time. After that the player holds the
 * mouse button to fill a "memory reset" bar. When the bar is full, a countdown shows and the next
 * level loads. The flow is ShowText → errorMessageFinished → Update's progress bar →
 * LoadNextLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ErrorScreen_script : MonoBehaviour {
    public Text bulk_errorMessage;
    public Text reboot_message;


    string errorMessage = "panic(cpu 0 caller 0x8087e8f4): sleh_abor: prefetch abort in kernel mode: fault_addr=0x0\n"
    + "r0: 0x00000000\tr1: 0x00000000\tr2: 0x00000000\tr3: 0x00000000\n"
    + "r4: 0x00000000\tr5: 0x00000000\tr6: 0x00000000\tr7: 0xc9cf3fa8\n"
    + "r8: 0x00000000\tr9: 0xc08712b8\tr10: 0x808229b9\tr11: 0x8081f3f9\n"
    + "12: 0xc88712b8\tsp: 0xc9cf3e34\t\tlr: 0x8882219d\t\tpc: 0x00000000\n"
    + "cpsr:\t8x68888892\tfsr: 8x88888885\tfar: 0x00000000\n\n"
    + "Debugger message:  panic\n"
    + "OS version: MARUTA\n"
    + "Client number: 279\n"
    + "Paniclog version: 0\n"
    + "Unexpected progress made\n"
    + "Task 0xc8868d28: 20 pages, 3 threads: unknown state\n"
    + "thread: 8x882fa688";

    bool errorMessageFinished;

    float countdown = 3f;
    bool loadingNextLevel;

    float progress;

    static float bootNumberLimit = 0.9f;

    // Use this for initialization
    void Awake()
    {
        reboot_message.enabled = false;
        reboot_message.text = string.Empty;

    }
	void Start () {
        StartCoroutine(ShowText());

    }
	
	// Update is called once per frame
	void Update () {
        // Progress is kept between 0 and 0.9. Once it reaches 0.9 the branch below no longer runs,
        // so the bar stays full.
        progress = Mathf.Clamp(progress, 0f, bootNumberLimit);

        if (errorMessageFinished)
        {
            if (progress < bootNumberLimit)
            {
                // Progress drains at 0.5 per second, and holding the button adds 1 per second, for
                // a net gain of 0.5. From empty, the bar fills after about 1.8 seconds of holding.
                progress -= Time.deltaTime / 2f;

                if (Input.GetMouseButton(0))
                {
                    progress += Time.deltaTime;
                }

                reboot_message.text = "memory reset: IN PROGRESS\n";
                // One star is drawn for every 0.01 of progress, so a progress of 0.45 shows about
                // 45 stars.
                for (float f = 0f; f < progress; f += 0.01f)
                {
                    reboot_message.text += "*";
                }
            }
        }

        if (progress >= bootNumberLimit)
        {
            countdown -= Time.deltaTime;
            reboot_message.text = "memory reset: OVERRIDE";
            reboot_message.text += " " + countdown.ToString();
            reboot_message.text += "\n";
            for (float f = 0f; f < bootNumberLimit; f += 0.01f)
            {
                reboot_message.text += "*";
            }

            // loadingNextLevel makes sure the loader starts only once, even though this branch
            // runs every frame.
            if (!loadingNextLevel)
            {
                loadingNextLevel = true;
                StartCoroutine(LoadNextLevel());
            }
        }
    }

    IEnumerator ShowText()
    {
        bulk_errorMessage.text = string.Empty;
        var charArray = errorMessage.ToCharArray();
        for (int i = 0; i < charArray.Length; i++)
        {
            // copy initial chars
            var tempCharArray = new char[i + 1];
            // Each step rebuilds the prefix of length i+1. The wait below comes every fifth
            // character, so the text grows in small bursts.
            for (int j = 0; j < tempCharArray.Length; j++)
            {
                tempCharArray[j] = charArray[j];
            }

            // convert to string
            string inputString = new string(tempCharArray);
            bulk_errorMessage.text = inputString;
            if (i % 5 == 0)
            {
                yield return new WaitForSeconds(Time.fixedDeltaTime / 10f);
            }
        }
        errorMessageFinished = true;
        reboot_message.enabled = true;
    }

    IEnumerator LoadNextLevel()
    {
        yield return new WaitForSeconds(3f);
        // The level is stored in PlayerPrefs before build index 1 loads.
        PlayerPrefs.SetInt("SelectedLevel", 8);
        SceneManager.LoadScene(1);
    }
}
