/*
 * Ends a round with RoundTests.StartRound and a held right arrow, then checks the BASK screen
 * under GUI/GuiCamera/Top/BASK_MESSAGE(Clone). It covers the coins label, the height label
 * counting up to Score_MaxInGame, and the share flow with its photo file, gallery save and
 * recorded Android calls. It also checks that Next goes back to MAIN. Waits are either a fixed
 * Host.Run or Host.RunUntil with a time limit, so the assertions depend on those timings.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The end of a round: BASK's result, the photo and its share popup, and Next.
/// </summary>
public class BaskTests
{
	/// <summary>
	/// Plays a round until the last health is lost and the game moves on to BASK.
	/// </summary>
	public static void EndRound()
	{
		RoundTests.StartRound();
		LoseRound();
	}

	/// <summary>
	/// Pushes every brick off the running round until the game moves on to BASK.
	/// </summary>
	public static void LoseRound()
	{
		Host.KeyDown(KeyCode.RightArrow);
		Assert.True(Host.RunUntil(() => GameHarness.State == "BASK", 60f));
		// Releasing the key once BASK is reached leaves no arrow held for what the caller does
		// next.
		Host.KeyUp(KeyCode.RightArrow);
	}

	[Fact]
	public void BaskShowsTheCoinsEarnedAndCountsTheHeightUp()
	{
		EndRound();
		// The score is set after the round has ended but before the count-up is read. The label
		// shows 0m! at first, is past 0m! after 1.6 s, and reads 42m! after 2.6 s in all.
		GameHarness.Vars.SetVar<float>("Score_MaxInGame", 42f);
		UILabel height = GameObject.Find("GUI/GuiCamera/Top/BASK_MESSAGE(Clone)/Content/TowerHeightLabel").GetComponent<UILabel>();

		Assert.Equal("You've earned " + GameHarness.Vars.GetVar<int>("CoinsEarned"), GameObject.Find("GUI/GuiCamera/Top/BASK_MESSAGE(Clone)/Content/CoinsEarnedLabel").GetComponent<UILabel>().text);
		Assert.Equal("0m!", height.text);
		Host.Run(1.6f);
		Assert.NotEqual("0m!", height.text);
		Host.Run(1f);
		Assert.Equal("42m!", height.text);
	}

	[Fact]
	public void ShareTakesAPhotoOpensTheSharePopupSavesAndSharesIt()
	{
		EndRound();
		GameHarness.Vars.SetVar<float>("Score_MaxInGame", 42f);
		Host.Run(1f);

		GameHarness.Click("GUI/GuiCamera/Top/BASK_MESSAGE(Clone)/Content/ShareButton");
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType(typeof(SharePopup)) != null, 3f));
		string photo = Singleton<ScreenshotManager>.Instance.screenshotFilePath;
		// The screenshot must lie under persistentDataPath. After Save, the Gallery folder there
		// holds exactly one file.
		Assert.StartsWith(Application.persistentDataPath, photo);
		Host.Run(1f);

		GameObject popup = ((SharePopup)Object.FindObjectOfType(typeof(SharePopup))).gameObject;
		Host.Click(Host.PathOf(popup) + "/CRButton");
		Assert.Equal("Saved!", GameObject.Find(Host.PathOf(popup) + "/CRButton/Label").GetComponent<UILabel>().text);
		Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Gallery")));

		Host.Click(Host.PathOf(popup) + "/ShareButton");
		// The share is checked only through the Android calls Host records: a putExtra carrying
		// the "42m" text, then startActivity of a chooser.
		Assert.Contains(Host.AndroidCalls, c => c.Contains("putExtra") && c.Contains("42m"));
		Assert.Contains(Host.AndroidCalls, c => c.EndsWith("startActivity(android.content.Intent.createChooser)"));

		Host.Click(Host.PathOf(popup) + "/NoButton");
		Host.Run(1f);
		Assert.Null(Object.FindObjectOfType(typeof(SharePopup)));
		// Closing with No removes the popup but leaves the game in BASK.
		Assert.Equal("BASK", GameHarness.State);
	}

	[Fact]
	public void NextClosesTheCurtainAndGoesToMainWhenNoMissionWaits()
	{
		EndRound();
		Host.Run(2.5f);

		GameHarness.Click("GUI/GuiCamera/Top/BASK_MESSAGE(Clone)/Content/NextButton");
		// The click does not change state at once. MAIN must follow within 2 s, with the BASK
		// message gone and BricksInTower back to 0.
		Assert.Equal("BASK", GameHarness.State);
		Assert.True(Host.RunUntil(() => GameHarness.State == StateManager.MAIN, 2f));
		Assert.Null(GameObject.Find("GUI/GuiCamera/Top/BASK_MESSAGE(Clone)"));
		Assert.Equal(0, GameHarness.Vars.GetVar<int>("BricksInTower"));
	}
}
