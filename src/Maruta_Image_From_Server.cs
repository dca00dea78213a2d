/*
 * Pressing C downloads the image at url and reads a country code out of it. Pixels going up column
 * 0 are read as bits, green as 0 and black as 1, until the first white pixel. The resulting binary
 * number is looked up through the scene's CountryCodes component and lowercased.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Maruta_Image_From_Server : MonoBehaviour
{
    public string url;
    public string country_code;
    CountryCodes countryCodes_script;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            StartCoroutine(GetImage_ParseCountryCode());
        }
    }

    IEnumerator GetImage_ParseCountryCode()
    {
        countryCodes_script = FindObjectOfType<CountryCodes>();

        // A random code is stored first and replaced once the image is decoded.
        country_code = countryCodes_script.Return_CountryCode((int)Random.Range(0f, 300f));

        WWW www = new WWW(url);
        yield return www;
        Texture2D img = www.texture;

        string binaryString = string.Empty;
        // Colours other than green, black and white add no bit. Green, black, black, white gives
        // "011", which is 3.
        for (int i = 0; i < img.height; i++)
        {
            Color pixelColor = img.GetPixel(0, i);

            if (pixelColor == Color.green)
            {
                binaryString += "0";
            }
            if (pixelColor == Color.black)
            {
                binaryString += "1";
            }
            if (pixelColor == Color.white)
            {
                break;
            }

        }

        print(binaryString);
        print(System.Convert.ToInt32(binaryString, 2));
        country_code = countryCodes_script.Return_CountryCode(System.Convert.ToInt32(binaryString, 2)).ToLower();
        print(country_code);
    }
}
