using System.Collections;
using UnityEngine;

public class StreamingAssetsTest : MonoBehaviour
{
    string pathStart;

    public Texture2D texture;

    // Use this for initialization
    void Start ()
    {
        pathStart = Application.dataPath + "/StreamingAssets";

        pathStart = "jar:file://" + Application.dataPath + "!/assets";
        print(pathStart);

        StartCoroutine(LoadFile());
    }

    IEnumerator LoadFile()
    {
        WWW www = new WWW("file://" + pathStart + "/frame-000150.jpg");
        yield return www;

        texture = www.texture;
	}


    // Update is called once per frame
    void Update ()
    {
	}
}
