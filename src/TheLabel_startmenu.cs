/*
 * Runs a splash screen. A wheel spins and a row of dots cycles until the splash fades out. The
 * fade starts after seven real-time seconds, or at once when a persistent marker shows the scene
 * was entered before. HideSplashCoroutine fades the splash, stops both animation coroutines and
 * sets splashIsClosed, which the timer checks so it does not start a second fade.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TheLabel_startmenu : MonoBehaviour
{
    public Button splashbutton;
    UnityAction splashAction;

    public RectTransform loadingWheel;
    Coroutine loadingWheelCoroutine;
    public GameObject splashHide;

    public Image splashBG;
    public Image splashWheel;

    public float spinSpeed = -50;

    public Image[] dots;

    Coroutine loadingDotsCoroutine;

    bool splashIsClosed;

    // Use this for initialization
    void Start()
    {
        loadingWheelCoroutine = StartCoroutine(Spin_SplashLoading_Wheel());
        loadingDotsCoroutine = StartCoroutine(LoadingDots());

        splashbutton.onClick.AddListener(onSplashClick);
        splashAction = new UnityAction(SplashClose_Action);

        // DontDestroyOnLoad keeps the marker alive across scene loads. Finding it means this scene
        // is being re-entered, so the splash is skipped; on the first load the marker is created
        // instead.
        if (GameObject.FindGameObjectWithTag("LoadedCheck") == null)
        {
            DontDestroyOnLoad(new GameObject("LoadedCheck") { tag = "LoadedCheck" });

        }
        else
        {
            Debug.Log("game has been loaded already");

            SplashClose_Action();
        }

        StartCoroutine(Splash_Timer());
    }

    IEnumerator Splash_Timer()
    {
        // This is a real-time wait, so the timeout still fires when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(7);
        if (!splashIsClosed)
        {
            SplashClose_Action();
        }
    }

    IEnumerator Spin_SplashLoading_Wheel()
    {
        float angle = 0;
        while (true)
        {
            // The angle grows by spinSpeed degrees per scaled second and is never wrapped. For
            // example, -50 gives -90, a quarter turn, after 1.8 seconds.
            angle += Time.deltaTime * spinSpeed;
            loadingWheel.eulerAngles = new Vector3( 0, 0 , angle);
            
            yield return new WaitForEndOfFrame();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


    void onInit()
    {

    }


    void onRoadblockButtonClicked()
    {


    }

    void onSplashClick()
    {

    }

    void onRoadblockDismissed()
    {

    }

    IEnumerator HideSplashCoroutine()
    {
        dots[0].color = Color.clear;
        dots[1].color = Color.clear;
        dots[2].color = Color.clear;
        dots[3].color = Color.clear;
        dots[4].color = Color.clear;
        // Stopping the dots coroutine here keeps it from turning the just-cleared dots white
        // again.
        StopCoroutine(loadingDotsCoroutine);


        

        // Alpha falls by twice the frame time, so the fade lasts about half a second. At 60 fps
        // each frame removes about 0.033.
        for (float t = 1f; t >= 0f; )
        {
            splashBG.color = new Color(0, 0, 0, t);
            splashWheel.color = new Color(1, 1, 1, t);

            yield return new WaitForEndOfFrame();
            t -= Time.deltaTime * 2;
        }

        // The loop exits once t drops below zero without applying that value, so alpha is set to
        // exactly zero here.
        splashBG.color = new Color(0, 0, 0, 0);
        splashWheel.color = new Color(1, 1, 1, 0);
        StopCoroutine(loadingWheelCoroutine);
        splashHide.SetActive(false);
        splashIsClosed = true;
    }

    IEnumerator LoadingDots()
    {
        int iter = 0;

        while (true)
        {
            // iter cycles 0, 1, 2 every 0.3 real seconds, lighting one dot, then three, then all
            // five. dots must hold at least five images.
            switch (iter)
            {
                case 0:
                    dots[0].color = Color.white;
                    dots[1].color = Color.clear;
                    dots[2].color = Color.clear;
                    dots[3].color = Color.clear;
                    dots[4].color = Color.clear;
                    break;

                case 1:
                    dots[0].color = Color.white;
                    dots[1].color = Color.white;
                    dots[2].color = Color.white;
                    dots[3].color = Color.clear;
                    dots[4].color = Color.clear;
                    break;

                case 2:
                    dots[0].color = Color.white;
                    dots[1].color = Color.white;
                    dots[2].color = Color.white;
                    dots[3].color = Color.white;
                    dots[4].color = Color.white;
                    break;

            }


            yield return new WaitForSecondsRealtime(0.3f);
            iter++;
            if (iter == 3)
            {
                iter = 0;
            }
        }
    }

    void SplashClose_Action()
    {
        
        Debug.Log("splash closed");
        StartCoroutine(HideSplashCoroutine());
    }

}
