/*
 * Builds every two-letter uppercase code from AA to ZZ in Awake, which gives 676 entries. It then
 * maps between a code and its position, where the position is first letter index times 26 plus
 * second letter index.
 */
using System.Collections.Generic;
using UnityEngine;

public class CountryCodes : MonoBehaviour {

    const string CODES_ALPHABET = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    public List<string> CODES_LIST;

    // Use this for initialization
    void Awake () {
        CODES_LIST = new List<string>();

        for(int i=0; i < CODES_ALPHABET.Length; i++) {
            for(int j=0; j < CODES_ALPHABET.Length; j++) {
                char[] codeLetters = { CODES_ALPHABET[i], CODES_ALPHABET[j] };

                CODES_LIST.Add( new string(codeLetters) );
            }
        }
    }    

    /// <summary>
    /// Returns -1 for a code that is not listed, and lowercase codes are not listed. For example,
    /// "US" gives 20*26+18 = 538.
    /// </summary>
    public int return_CountryNumber(string countryCode_arg) {
        return CODES_LIST.IndexOf(countryCode_arg);
    }

    public string Return_CountryCode(int number) {
        // A number outside 0 to 675 throws ArgumentOutOfRangeException.
        return CODES_LIST[number];
    }
}
