/*
 * Looks up translated strings in a comma-separated text asset loaded from Resources, whose first
 * row holds language names and whose first column holds word keys. Each public method reloads the
 * asset and splits it on every call, by newline into rows and by comma into cells. Word keys match
 * case-insensitively after trimming, while language headers must match exactly after trimming.
 * When nothing matches, the index stays 0, so the result comes from the header row or the key
 * column.
 */
using UnityEngine;

public class LocalizationManager : MonoBehaviour{

	static string Return_filePath(){

		string filepath = Application.streamingAssetsPath + "/maruta_localization.csv";
			filepath = Application.dataPath + "!/assets/StreamingAssets";
			filepath = "jar:file://" + filepath + "/maruta_localization.csv";
		return filepath;
	}

	public static string LocalizeWord_ByWord(string language_arg, string word_arg){

		TextAsset archive = Resources.Load ("maruta_localization") as TextAsset;
		string text = archive.text;
		char[] rowDelimiter = {'\n'};
		char[] columnDelimiter = {','};
		string[] rows = text.Split (rowDelimiter);

		string[] languageRow = rows [0].Split (columnDelimiter);
		int languageColumn = 0;
		for (int i = 0; i < languageRow.Length; i++){
			// The loop does not stop at a match, so if several headers match, the last one wins.
			if (languageRow[i].Trim().Equals(language_arg)){
				languageColumn = i;
			}
		}

		int wordRow = 0;

		//loops through words and finds correct word
		for (int u = 0; u < rows.Length; u++){
			string[] splitWord = rows [u].Split (columnDelimiter);
			string word = splitWord[0].Trim();
			word = word.ToLower ();
			if (word.Equals(word_arg.Trim().ToLower ()) == true){
				wordRow = u;
			}
		}

		string resultRow = rows [wordRow];

		string[] localizedWords = resultRow.Split (columnDelimiter);

		// Throws IndexOutOfRangeException if the matched row has fewer cells than languageColumn.
		string result = localizedWords [languageColumn];

		return result;
	}

	public static string LocalizeWord_ByInt(string language_arg, int wordRow_Int_arg){

		TextAsset archive = Resources.Load ("maruta_localization") as TextAsset;
		string text = archive.text;
		char[] rowDelimiter = {'\n'};
		char[] columnDelimiter = {','};
		string[] rows = text.Split (rowDelimiter);

		//find right language column
		string[] languageRow = rows [0].Split (columnDelimiter);
		int languageColumn = 0;
		for (int i = 0; i < languageRow.Length; i++){
			if (languageRow[i].Trim().Equals(language_arg)){
				languageColumn = i;
			}
		}


		//find right row
		string[] resultRow = new string[4];
		try {
			// The row argument is one-based: passing 1 reads rows[0], the language header. An
			// out-of-range row is logged and leaves the four-slot array of nulls in place.
			resultRow = rows [wordRow_Int_arg - 1].Split (columnDelimiter);
		} catch (System.IndexOutOfRangeException){
			print (wordRow_Int_arg);
		}


		try {
			// With that fallback array, a column below 4 returns null and a higher column falls
			// through to the string "error".
			return resultRow [languageColumn];
		} catch (System.IndexOutOfRangeException){
			print ("INDEX ERROR AT WORD ROW: " + wordRow_Int_arg);
		}

		return "error";
	}

	/// <summary>
	/// Returns the zero-based row of the key, or 0 if absent; LocalizeWord_ByInt needs this value
	/// plus one to reach the same row.
	/// </summary>
	public static int Return_WordRowNumber(string word_arg){
		TextAsset archive = Resources.Load ("maruta_localization") as TextAsset;
		string text = archive.text;
		char[] rowDelimiter = {'\n'};
		char[] columnDelimiter = {','};
		string[] rows = text.Split (rowDelimiter);

		string[] languageRow = rows [0].Split (columnDelimiter);
		int languageColumn = 0;

		int wordRow = 0;

		//loops through words and finds correct word
		for (int u = 0; u < rows.Length; u++){
			string[] splitWord = rows [u].Split (columnDelimiter);
			string word = splitWord[0].Trim();
			word = word.ToLower ();
			if (word.Equals(word_arg.Trim().ToLower ()) == true){
				wordRow = u;
			}
		}

		return wordRow;
	}
}
