/*
 * Checks that localizer components replace UI text by row number for the language saved under the
 * "language" PlayerPrefs key, and that languages without their own texts get English text in
 * Arial. Each test saves the language before it builds components, then steps the engine so their
 * start-up code runs before any assert. Story text and minigame instructions are checked against
 * the same English texts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 5: localization — UI text by row (JSON), CSV rows, story text, per-language fonts.
public class LocalizationTests : World
{
	// A UI Text with its localizer, as the menus hold them (the editor's font and style set).
	static UI_text_localization LocalizedText(int row, Transform parent = null)
	{
		// The known editor text, font and bold style let the tests tell whether the localizer
		// replaced the text and whether it kept or swapped the font and style.
		Text text = MakeUI<Text>("Text" + row, parent);
		text.text = "EDITOR TEXT";
		text.font = new Font("EditorFont");
		text.fontStyle = FontStyle.Bold;
		UI_text_localization loc = text.gameObject.AddComponent<UI_text_localization>();
		// The row picks the entry: below, row 4 yields "TAP TO MOVE", row 5 "VIRTUAL JOYSTICK" and
		// row 999 has no entry.
		loc.manualNumberRow = row;
		return loc;
	}

	[Fact]
	public void TextsComeBackInEnglishAndAnUnknownRowIsEmpty()
	{
		PlayerPrefs.SetString("language", "EN");
		Text tap = LocalizedText(4).GetComponent<Text>();
		Text unknown = LocalizedText(999).GetComponent<Text>();
		Text instructions = MakeUI<Text>("Instructions");
		instructions.font = new Font("InstructionsFont");
		minigame_instruction_localize mini = Make<minigame_instruction_localize>();
		mini.textComp = instructions;
		EngineHost.Step();

		Assert.Equal("TAP TO MOVE", tap.text);
		Assert.Equal("EditorFont", tap.font.name);
		Assert.Equal(FontStyle.Bold, tap.fontStyle);
		// An unknown row leaves an empty string, not the editor text.
		Assert.Equal("", unknown.text);
		// CSV rows 35-37 of maruta_localization
		Assert.Equal("Swipe to move the green block.\n\nEat the side blocks and then the top block.\n\n"
			+ "Avoid the red blocks before the time runs out.", instructions.text);
		Assert.Equal("InstructionsFont", instructions.font.name);
		Assert.StartsWith("The robot learned to slip between",
			LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.Story, 1, "EN"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AnotherLanguageFallsBackToEnglishTextInArialAndEnglishRestoresTheEditorFont()
	{
		// With "FR" the test expects English text, but in Arial with Normal style.
		PlayerPrefs.SetString("language", "FR");
		StartMenu_Tutorial_Parent settings = Make<StartMenu_Tutorial_Parent>("Settings");
		Text tap = LocalizedText(4, settings.transform).GetComponent<Text>();
		EngineHost.Step();

		Assert.Equal("TAP TO MOVE", tap.text);
		Assert.Equal("Arial", tap.font.name);
		Assert.Equal(FontStyle.Normal, tap.fontStyle);
		Assert.StartsWith("The robot learned to slip between",
			LocalizationJSONParser.Return_LocalizedText(LocalizationJSONParser.Content.Story, 1, "FR"));

		PlayerPrefs.SetString("language", "EN");
		// The language key changes only the saved value; the font and style switch back when
		// LocalizeSettingUI runs again, so the editor font and bold style must survive the earlier
		// switch to Arial.
		settings.LocalizeSettingUI();
		Assert.Equal("EditorFont", tap.font.name);
		Assert.Equal(FontStyle.Bold, tap.fontStyle);
	}

	[Fact]
	public void UnlockableTextShowsOnlyOnceTheGameIsCompleted()
	{
		PlayerPrefs.SetString("language", "EN");
		UI_text_localization loc = LocalizedText(5);
		Button button = loc.gameObject.AddComponent<Button>();
		loc.unlockables = true;
		Text text = loc.GetComponent<Text>();
		EngineHost.Step();

		// While "Game_Completed" is unset, an unlockable row shows dashes and its button cannot be
		// pressed.
		Assert.Equal("- - - -", text.text);
		Assert.False(button.interactable);

		PlayerPrefs.SetInt("Game_Completed", 1);
		// The text is rewritten only when SetStringToLanguage is called again after the key is
		// saved.
		loc.SetStringToLanguage();
		Assert.Equal("VIRTUAL JOYSTICK", text.text);
		Assert.True(button.interactable);
	}
}
