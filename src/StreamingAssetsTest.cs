/*
 * Loads one image from the streaming assets folder into the texture field when the scene starts,
 * using the packaged path on Android.
 */
using System.Collections;
using UnityEngine;

public class StreamingAssetsTest : MonoBehaviour
{
    string pathStart;

    public Texture2D texture;

    // Use this for initialization
    void Start ()
    {
        pathStart = "file://" + Application.dataPath + "/StreamingAssets";

        if (Application.platform == RuntimePlatform.Android)
            pathStart = "jar:file://" + Application.dataPath + "!/assets";
        print(pathStart);

        StartCoroutine(LoadFile());
    }

    IEnumerator LoadFile()
    {
        WWW www = new WWW(pathStart + "/frame-000150.jpg");
        // Yielding the request resumes the coroutine only after the download completes.
        yield return www;

        texture = www.texture;
	}


    // Update is called once per frame
    void Update ()
    {
	}
}
