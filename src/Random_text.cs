/*
 * Shows one random space-separated word from a text asset, changing after a random 0.1 to 0.5
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Random_text : MonoBehaviour
{
    public TextAsset textFile;
    public Text textComp;
    private float timer;
    private string[] words;

    // Use this for initialization
    private void Start()
    {
        char[] separator = {' '};
        words = textFile.text.Split(separator);
    }

    // Update is called once per frame
    private void Update()
    {
        timer += Time.deltaTime;
        // The limit is drawn again each frame, so the actual wait varies within that range.
        if (timer > Random.Range(0.1f, 0.5f))
        {
            // Subtracting 0.1 keeps the cast index below words.Length; with 5 words the range 0 to
            // 4.9 gives indices 0 to 4.
            textComp.text = words[(int)Random.Range(0f, words.Length - 0.1f)];
            timer = 0;
        }
    }
}
