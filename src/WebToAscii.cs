/*
 * Downloads a news image search page for hashTag and takes the first quoted value on each line
 * containing "data-url=" as an image address. It then downloads up to 50 of those images. After
 * that it cycles through them every two seconds, showing each as a sprite and as ASCII text mapped
 * from brightness. Any key press stops the running cycle and starts the whole fetch again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WebToAscii : MonoBehaviour {

    public Text textComp;
    public Image imgComp;
    public string hashTag = "war";
    // Use this for initialization
    void Start () {
        StartCoroutine(FetchFromTwitter());
    }

    void Update() {
        if (Input.anyKeyDown) {
            // Stopping first keeps a single cycle writing to the Text.
            StopAllCoroutines();
            StartCoroutine(FetchFromTwitter());
        }
    }
    
    IEnumerator FetchFromTwitter() {
        string url = "https://twitter.com/search?f=images&vertical=news&q="+hashTag+"&src=typd&lang=en";
        WWW www = new WWW(url);
        yield return www;
        // An error is only logged, and parsing goes on with whatever text came back.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        char[] separators = new char[] { '\n' };
        var lines = www.text.Split(separators);   // split string

        char[] imageSeparators = new char[] {'"'};
        List<string> imageUrls = new List<string>();           // image urls found in the page

        foreach (string line in lines)
        {
            if (line.Contains("data-url="))
            {
                // Splitting on double quotes makes element 1 the text between the first pair of
                // quotes on the line.
                imageUrls.Add(line.Split(imageSeparators)[1]);               // parse out the image url
            }
        }

        bool running = imageUrls.Count > 0;
        var count = 0;
        // Caps the downloads at 50: a page with 80 matches yields 50 textures, and one with 12
        // yields 12.
        int picNum = imageUrls.Count > 50 ? 50 : imageUrls.Count ;
        Texture2D[] downloadedTextures = new Texture2D[picNum];
        // Each image download is awaited before the next one starts.
        for (int i = 0; i < picNum; i++) {                                      // Download each image
            var imageWWW = new WWW(imageUrls[i]);                               // as a Texture2D
            yield return imageWWW;

            downloadedTextures[i] = imageWWW.texture;
        }

        while (running) {
            AssignTextureToImageComp(downloadedTextures[count]);
            textComp.text = ConvertImageToASCII(downloadedTextures[count]);
            count ++;
            // The index wraps to 0 after the last texture, so three images show in the order 0, 1,
            // 2, 0, and so on.
            if (count == downloadedTextures.Length)
                count = 0;
            yield return new WaitForSeconds(2f);
            print(count);
        }

        yield return null;
    }

    void AssignTextureToImageComp(Texture2D texture_arg) {
        Texture2D myTexture = texture_arg;
        float size_x = 300;
        // Keeps the aspect ratio at 300 wide: a 600 by 400 texture gives 300 by 200 for the scale
        // call and for the image's size.
        float size_y = (float)myTexture.height / myTexture.width * size_x;
        Vector2 size_vector = new Vector2(size_x, size_y);
        TextureScale.Point(myTexture, (int)size_x, (int)size_y);
        Sprite mySprite = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height) , new Vector2(0.5f, 0.5f) );
        imgComp.GetComponent<RectTransform>().sizeDelta = size_vector;
        imgComp.sprite = mySprite;
    }

    string ConvertImageToASCII(Texture2D texture_arg) {
        int width = 100;
        // Works on a copy, so the texture shown as the sprite is not scaled to 100 wide.
        Texture2D myNewTexture = Instantiate(texture_arg);
        TextureScale.Point(myNewTexture, width, (int)((float)myNewTexture.height / myNewTexture.width * width));
        var pixels = myNewTexture.GetPixels();      // All the pixels of the texture
        Destroy(myNewTexture);

        string validText = string.Empty;            // image converted to ascii chars

        textComp.text = validText;
        int charCount = 0;
        // Walks pixels from last to first, one character each, and stops after 13000 characters,
        // which is 130 rows of 100.
        for (int i = pixels.Length - 1; i >= 0; i--)
        {
            charCount ++;
            if (charCount > 13000)
                break;
            // Weighted brightness from 0 to 1 is scaled to 0 to 3 and divided by 0.4 to pick a
            // character. Mid-gray 0.5 gives 1.5, index 3, '-'; white gives 7.5, index 7, '#'.
            float pixelValue = 0.299f * pixels[i].r + 0.587f * pixels[i].g + 0.114f * pixels[i].b;    // Calculate pixel brightness
            pixelValue *= 3;

            int charIndex = (int)(pixelValue / 0.4f);
            string ASCII_chars = " .,-=+*#%@";
            validText += ASCII_chars[charIndex];

            if (i % width == 0) {
                validText += "\n";
            }
        }


        return validText;
    }

}
