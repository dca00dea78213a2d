/*
 * Splits a text asset into words at spaces, punctuation, brackets and line breaks. Start then
 * fills every Text in textComps with the same 750 randomly chosen words, each followed by a space.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RandomText_boss : MonoBehaviour
{
    public TextAsset textFile;
    private string[] words;
    public Text[] textComps;
    
    private static int counterThresh = 800;
    private int counter = 0;
    private int frameCounter = 0;
    private char[] separator = {' ','.', ',', '\n', '[',']','<',')'};
    private int frameThresh = 10;
    // Use this for initialization
    private void Start()
    {
        // Adjacent separators produce empty entries, which can be picked and show up as doubled
        // spaces.
        words = textFile.text.Split(separator);
        for (int i = 0; i < 750; i++)
        {
            string newWord = words[(int)Random.Range(0f, words.Length - 1f)] + " ";
            foreach (Text text in textComps)
            {
                text.text += newWord;
            }
        }
    }

    private IEnumerator AddWords()
    {
        int counter = 0;

        while (counter < 750)
        {
            foreach (Text text in textComps)
            {
                text.text = text.text + words[(int)Random.Range(0f, words.Length - 1f)] + " ";
            }
            counter += 1;
            print("add words running" + counter);
            yield return new WaitForSeconds(0.3f);
        }
    }
}
