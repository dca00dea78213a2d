/*
 * Looks up localized text by content kind, row number and language code. Each kind has its own
 * Resources file (localization_ui.json, localization_story.json) shaped as
 * { "EN": { "4": "TAP TO MOVE", ... }, ... }. A language missing from the file falls back to
 * "EN", and a row missing from both gives string.Empty.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public static class LocalizationJSONParser {

	public enum Content {
		UI,
		Story
	}

	// Parsed files, read once each (CamControlSlider asks every frame).
	static Dictionary<Content, JSONNode> loaded = new Dictionary<Content, JSONNode>();

	public static string Return_LocalizedText(Content content, int row, string language) {
		JSONNode root = Load(content);
		if (root == null)
			return string.Empty;

		string key = row.ToString();
		JSONNode text = null;
		if (!string.IsNullOrEmpty(language) && root[language] != null)
			text = root[language][key];
		if (text == null && root["EN"] != null)
			text = root["EN"][key];

		return text == null ? string.Empty : text.Value;
	}

	static JSONNode Load(Content content) {
		JSONNode root;
		if (loaded.TryGetValue(content, out root))
			return root;

		TextAsset file = Resources.Load("localization_" + content.ToString().ToLower()) as TextAsset;
		if (file == null)
			return null;
		root = JSON.Parse(file.text);
		loaded[content] = root;
		return root;
	}
}
