/*
 * Drives the menu's leaderboard button and the world score board while signed in and signed out.
 * It checks which heights reach the PlayStoreManager implementation and what the labels show.
 * EndRound is the shared way to finish a round with a chosen height without playing one.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class LeaderboardTests
{
	const string BUTTON = "GUI/GuiCamera/Menu/GameCenter/BtnGameCenter";
	const string BOARD = "GUI/GuiCamera/Menu/WorldScoreBoardContainer/Container/WorldScoreBoard(Clone)";

	/// <summary>
	/// The cast throws if the LeaderboardManager holds any other implementation.
	/// </summary>
	static PlayStoreManager PlayStore
	{
		get { return (PlayStoreManager)Singleton<LeaderboardManager>.Instance.leaderboardManagerImplementation; }
	}

	static string ButtonText
	{
		get { return GameObject.Find(BUTTON + "/Label").GetComponent<UILabel>().text; }
	}

	static string BoardText
	{
		get { return GameObject.Find(BOARD + "/OpenTextLabel").GetComponent<UILabel>().text; }
	}

	/// <summary>
	/// Sets the round's best height and dispatches NORMAL_GAME_ENDED directly, then runs 0.2 s so
	/// that its listeners can submit the score.
	/// </summary>
	static void EndRound(float height)
	{
		GameHarness.Vars.SetVar<float>("Score_MaxInGame", height);
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.NORMAL_GAME_ENDED));
		GameHarness.Run(0.2f);
	}

	[Fact]
	public void SignedInAtStartTheRoundsHeightIsReportedAndReadBackAfterARestartAndTheButtonShowsTheWorldsLeaderboard()
	{
		GameHarness game = new GameHarness().Boot();
		GameHarness.Run(0.2f);
		Assert.True(PlayGameServices.isSignedIn());
		Assert.Equal("Leaderboards", ButtonText);

		// Leaderboard ids are the current world id plus "_HEIGHT", so WORLD_1 gives
		// "WORLD_1_HEIGHT".
		string leaderboard = Singleton<WorldManager>.Instance.currentWorld.id + "_HEIGHT";
		EndRound(4200f);
		Assert.Equal(4200, PlayStore.GetLastSynchedScore(leaderboard));
		// The reboot keeps the save, so the 4200 must be read back through LoadScores, whose
		// callback fills loaded during the 0.2 s run.
		game.Boot();
		ScoreData[] loaded = null;
		Singleton<LeaderboardManager>.Instance.LoadScores(leaderboard, scores => loaded = scores, UserScope.FriendsOnly, TimeScope.AllTime);
		GameHarness.Run(0.2f);
		Assert.Equal(4200, loaded[0].score);

		GameHarness.Click(BUTTON);
		// The button shows the current world's leaderboard, which is the last id in
		// shownLeaderboards.
		Assert.Equal("YOUR_LEADERBOARD_ID_" + Singleton<WorldManager>.Instance.currentWorld.id, PlayGameServices.shownLeaderboards[PlayGameServices.shownLeaderboards.Count - 1]);
	}

	[Fact]
	public void SignedOutTheButtonAndTheBoardSaySignInAndATapOnTheBoardSignsInAndSendsTheWaitingHeight()
	{
		new GameHarness().Boot();
		GameHarness.Run(0.2f);
		string leaderboard = Singleton<WorldManager>.Instance.currentWorld.id + "_HEIGHT";
		PlayGameServices.signOut();
		Assert.Equal("Sign in", ButtonText);
		Assert.Equal("Sign in", BoardText);
		// While signed out, the height waits and is not sent, so the last synched score stays 0.
		EndRound(300f);
		Assert.Equal(0, PlayStore.GetLastSynchedScore(leaderboard));

		// signInFails is static, so the finally clears it even when an assert throws and later
		// tests can sign in.
		try
		{
			PlayGameServices.signInFails = true;
			GameHarness.Click(BUTTON);
			GameHarness.Run(0.2f);
			Assert.True(GameHarness.Vars.GetVar<bool>("AUTHENTICATION_CANCELLED"));
			Assert.Equal("Sign in", ButtonText);
		}
		finally
		{
			PlayGameServices.signInFails = false;
		}

		// A tap on the board signs in, which switches both labels and sends the waiting 300.
		GameHarness.Click(BOARD + "/BoardLeaderboards");
		GameHarness.Run(0.2f);
		Assert.Equal("Leaderboards", ButtonText);
		Assert.Equal("Open", BoardText);
		Assert.Equal(300, PlayStore.GetLastSynchedScore(leaderboard));
	}
}
