/*
 * Checks how the game picks its language at boot from the device language and the saved choice,
 * and that labels show translated text. Each test starts from a new harness with an empty save
 * folder. A second Boot on the same harness keeps the saved vars, which is how these tests model
 * the next start of the game.
 */
using UnityEngine;
using Xunit;

public class LanguageTests
{
	[Fact]
	public void EnglishDeviceShowsEnglishTextsWithTokensFilled()
	{
		// With nothing saved yet, the device language alone decides the selected code, "English"
		// giving "en".
		new GameHarness().Boot("English");

		Assert.Equal("en", GameHarness.Vars.GetVarString("SELECTED_LANGUAGE"));
		Assert.Equal("Please rate us on Google Play. Thank you!", LanguageManager.Gets("RATE_POPUP_TEXT"));

		// Every UILanguageLabel in the scene must have replaced its languageID with real text and
		// filled every brace token; the label's name goes into the failure message so the bad one
		// can be found.
		foreach (UILanguageLabel label in Object.FindObjectsOfType(typeof(UILanguageLabel)))
		{
			string text = label.GetComponent<UILabel>().text;
			Assert.True(text != label.languageID && !text.Contains("{"), label.name + " shows " + text);
		}
	}

	[Fact]
	public void JapaneseDevicePicksJpAndLabelsGetTheJapaneseFont()
	{
		new GameHarness().Boot("Japanese");
		Assert.Equal("jp", GameHarness.Vars.GetVarString("SELECTED_LANGUAGE"));

		UILabel label = GameObject.Find("GUI/GuiCamera/Menu/ShopButton/Label").GetComponent<UILabel>();

		Assert.Equal("Meiryo_30_O_JP_RU", label.bitmapFont.name);
	}

	[Fact]
	public void SavedChoiceWinsOverTheDeviceLanguageAtTheNextStart()
	{
		GameHarness game = new GameHarness().Boot("Dutch");
		Assert.Equal("nl", GameHarness.Vars.GetVarString("SELECTED_LANGUAGE"));
		// A language without its own texts shows the English ones.
		Assert.Equal("Open", LanguageManager.Gets("OPEN"));

		// Same harness, so the saved "nl" is kept, and the English device language must not
		// replace it.
		game.Boot("English");
		Assert.Equal("nl", GameHarness.Vars.GetVarString("SELECTED_LANGUAGE"));
	}

	[Fact]
	public void DeviceInALanguageAddedLaterIsSwitchedToItOnce()
	{
		GameHarness game = new GameHarness().Boot("English");
		// As saved by a version that knew only the first batch of languages.
		GameHarness.Vars.SetVar<int>("LAST_LANGUAGE_UPDATE", 1);

		// The saved update marker is older than the Japanese texts, so this boot moves the
		// selection to "jp".
		game.Boot("Japanese");
		Assert.Equal("jp", GameHarness.Vars.GetVarString("SELECTED_LANGUAGE"));

		// After the player picks English again, a later boot on a Japanese device keeps "en", so
		// the switch happens only once.
		GameHarness.Vars.SetVar<string>("SELECTED_LANGUAGE", "en");
		game.Boot("Japanese");
		Assert.Equal("en", GameHarness.Vars.GetVarString("SELECTED_LANGUAGE"));
	}
}
