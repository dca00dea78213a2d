/*
 * Shows a randomly chosen saved drawing from the doodles folder under the persistent data path on
 * the first child's mesh, and swaps it for another every three to six seconds. Start gives the
 * renderer its own Toon/Basic material, and each later load changes only that material's colour
 * and texture.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class Pre_end_monitors : MonoBehaviour
{
    private float interval = 3;
    private MeshRenderer monitor_mr;
    public Material newMat;

    public Texture2D tex;
    private float timer;
    public string fileName;
    private bool updateTexture = true;

    // Use this for initialization
    private void Start()
    {
        monitor_mr = transform.GetChild(0).GetComponent<MeshRenderer>();
        newMat = new Material(Shader.Find("Toon/Basic"));
        monitor_mr.material = newMat;
        LoadLocalImage();
    }

    // Update is called once per frame
    private void Update()
    {

        timer += Time.deltaTime;
        // The first swap waits the initial 3 seconds; after that each wait is drawn again from 3
        // to 6 seconds.
        if (timer > interval)
        {
            interval = Random.Range(3f, 6f);
            timer = 0;
            LoadLocalImage();
        }
    }

    private void LoadLocalImage()
    {
        // FloorToInt of a value in [0, 19] gives the names 0.png to 18.png, and 19.png only when
        // Range returns its upper bound.
        fileName = Application.persistentDataPath + "/doodles/" + Mathf.FloorToInt(Random.Range(0f, 19f)).ToString() + ".png";
        
        if (File.Exists(fileName))
        {
            var bytes = File.ReadAllBytes(fileName);
            var loadedTex = new Texture2D(256, 256);
            loadedTex.LoadImage(bytes);
            // A picture with no pure black pixel counts as blank and turns the screen black
            // instead of being shown.
            if (Check_BlankPicture(loadedTex))
            {
                Destroy(loadedTex);
                newMat.SetColor("_Color", Color.black);
            }
            else
            {
                Destroy(tex);
                tex = loadedTex;
                newMat.SetColor("_Color", Color.white * 0.5f);
                newMat.SetTexture("_MainTex", tex);
                monitor_mr.material = newMat;
            }
        }
        else
        {
            newMat.SetColor("_Color", Color.black);
            monitor_mr.material = newMat;
        }
    }

    private IEnumerator DownloadNewTexture()
    {
        string fileName = Application.persistentDataPath + "/doodles/" + Mathf.FloorToInt(Random.Range(0f, 10f)).ToString() + ".png";
        var bytes = File.ReadAllBytes(fileName);
        var tempTex = new Texture2D(256, 256);
        tempTex.LoadImage(bytes);
        tex = tempTex;

        newMat.SetColor("_Color", Color.white * 0.5f);
        newMat.SetTexture("_MainTex", tex);
        monitor_mr.material = newMat;
        updateTexture = true;
        yield return null;
    }

    /// <summary>
    /// Returns true only when no pixel equals Color.black exactly; one black pixel anywhere makes
    /// the picture count as drawn on.
    /// </summary>
    private bool Check_BlankPicture(Texture2D pic)
    {
        bool isBlank = true;
        for (int x = 0; x < pic.width; x++)
        {
            for (int y = 0; y < pic.height; y++)
            {
                if (pic.GetPixel(x, y) == Color.black)
                {
                    isBlank = false;
                    break;
                }
            }
        }
        return isBlank;
    }
}
