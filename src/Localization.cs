using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The game's texts in every language, read from Documents/Localization on first use. Each row
/// holds a string id and then one column per language in Language order, English first.
/// </summary>
public class Localization
{
	private static Dictionary<int, string[]> allStrings = null;
	private static Dictionary<string, int> idsByEnglishText = null;

	/// <summary>
	/// The text of iStringID in GameModel.language; an unknown id gives an empty string.
	/// </summary>
	public static string GetLocalizedString(int iStringID){
		if (allStrings == null){
			LoadAllStrings();
		}
		string[] texts;
		if (!allStrings.TryGetValue(iStringID, out texts)){
			Debug.LogWarning("Localization: no string " + iStringID);
			return string.Empty;
		}
		return texts[(int)GameModel.language];
	}

	public static string GetLocalizedString(SID iStringID){
		return GetLocalizedString((int)iStringID);
	}

	/// <summary>
	/// The English text iEnglishText in GameModel.language. A text that is not in the table is
	/// given back as it is.
	/// </summary>
	public static string GetLocalizedString(string iEnglishText){
		if (allStrings == null){
			LoadAllStrings();
		}
		int stringID;
		if (!idsByEnglishText.TryGetValue(iEnglishText, out stringID)){
			return iEnglishText;
		}
		return GetLocalizedString(stringID);
	}

	private static void LoadAllStrings(){
		allStrings = new Dictionary<int, string[]>();
		idsByEnglishText = new Dictionary<string, int>();

		TextAsset textAsset = (TextAsset)Resources.Load("Documents/Localization", typeof(TextAsset));
		if (textAsset == null){
			Debug.LogError("Can't load Localization.txt");
			return;
		}
		string[] rows = textAsset.text.Split('\n');

		// Row 0 is the header.
		for (int rowIndex = 1; rowIndex < rows.Length; rowIndex++){
			if (rows[rowIndex].Trim() == string.Empty){
				continue;
			}
			string[] cells = GHTool.ParseRow(rows[rowIndex]);

			int stringID = Convert.ToInt32(cells[0]);
			string[] texts = new string[GHConst.LANGUAGE_COUNT];
			for (int i = 0; i < GHConst.LANGUAGE_COUNT; i++){
				texts[i] = cells[i + 1];
			}
			allStrings.Add(stringID, texts);
			if (!idsByEnglishText.ContainsKey(texts[0])){
				idsByEnglishText.Add(texts[0], stringID);
			}
		}
	}
}
