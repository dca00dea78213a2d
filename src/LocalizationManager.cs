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
		char[] delimiter_1 = {'\n'};
		char[] delimiter_2 = {','};
		string[] rows = text.Split (delimiter_1);

		string[] languageRow = rows [0].Split (delimiter_2);
		int languageCount = 0;
		for (int i = 0; i < languageRow.Length; i++){
			if (languageRow[i].Trim().Equals(language_arg)){
				languageCount = i;
			}
		}

		int wordRowCount = 0;

		//loops through words and finds correct word
		for (int u = 0; u < rows.Length; u++){
			string[] splitWord = rows [u].Split (delimiter_2);
			string word = splitWord[0].Trim();
			word = word.ToLower ();
			if (word.Equals(word_arg.Trim().ToLower ()) == true){
				wordRowCount = u;
			}
		}

		string resultRow = rows [wordRowCount];

		string[] localizedWords = resultRow.Split (delimiter_2);

		string result = localizedWords [languageCount];

		return result;
	}

	public static string LocalizeWord_ByInt(string language_arg, int wordRow_Int_arg){

		TextAsset archive = Resources.Load ("maruta_localization") as TextAsset;
		string text = archive.text;
		char[] delimiter_1 = {'\n'};
		char[] delimiter_2 = {','};
		string[] rows = text.Split (delimiter_1);

		//find right language column
		string[] languageRow = rows [0].Split (delimiter_2);
		int languageCount = 0;
		for (int i = 0; i < languageRow.Length; i++){
			if (languageRow[i].Trim().Equals(language_arg)){
				languageCount = i;
			}
		}


		//find right row
		string[] resultRow = new string[4];
		try {
			resultRow = rows [wordRow_Int_arg - 1].Split (delimiter_2);
		} catch (System.IndexOutOfRangeException){
			print (wordRow_Int_arg);
		}


		try {
			return resultRow [languageCount];
		} catch (System.IndexOutOfRangeException){
			print ("INDEX ERROR AT WORD ROW: " + wordRow_Int_arg);
		}

		return "error";
	}

	public static int Return_WordRowNumber(string word_arg){
		TextAsset archive = Resources.Load ("maruta_localization") as TextAsset;
		string text = archive.text;
		char[] delimiter_1 = {'\n'};
		char[] delimiter_2 = {','};
		string[] rows = text.Split (delimiter_1);

		string[] languageRow = rows [0].Split (delimiter_2);
		int languageCount = 0;

		int wordRowCount = 0;

		//loops through words and finds correct word
		for (int u = 0; u < rows.Length; u++){
			string[] splitWord = rows [u].Split (delimiter_2);
			string word = splitWord[0].Trim();
			word = word.ToLower ();
			if (word.Equals(word_arg.Trim().ToLower ()) == true){
				wordRowCount = u;
			}
		}

		return wordRowCount;
	}
}
