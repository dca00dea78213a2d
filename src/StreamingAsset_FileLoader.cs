/*
 * Loads a small flag texture for a country code from the streaming assets folder, switching to the
 * in-package path on Android and waiting synchronously for the load.
 */
using System;
using UnityEngine;

public class StreamingAsset_FileLoader : MonoBehaviour
{
	public StreamingAsset_FileLoader () { }

    public void Someting() { }

	// Format codes as ISO 3166-1.
	public static Texture2D LoadFlagImage (string countryCode)
	{
        // File names are looked up in lower case, so "DE" and "de" load the same file.
        countryCode = countryCode.ToLower();

        string platformPath = Application.streamingAssetsPath;
        string filepathPC = platformPath + "/flags-mini/" + countryCode + ".png";
        WWW www = new WWW("file://" + filepathPC);

        if (Application.platform == RuntimePlatform.Android)
        {
            platformPath = Application.dataPath + "!/assets";
            string filepathAndroid = platformPath + "/flags-mini/" + countryCode + ".png";
            www = new WWW("jar:file://" + filepathAndroid);
        }

        while (!www.isDone) { }
        return www.texture;
	}
}
