using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Boots the game as a device would: Preloader, then the Game scene, until the state is MAIN.
/// Each harness has its own save folder, kept across its boots (so a second boot is the next start)
/// and removed when the test ends.
/// </summary>
public class GameHarness
{
	static readonly List<string> _saveFolders = new List<string>();

	public readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	public class RemoveSaveFolders : Xunit.Sdk.BeforeAfterTestAttribute
	{
		public override void After(MethodInfo methodUnderTest)
		{
			_saveFolders.ForEach(folder => Directory.Delete(folder, true));
			_saveFolders.Clear();
		}
	}

	/// <summary>The widest the loading bar's fill got during the last boot.</summary>
	public int maxFillWidth;

	/// <summary>
	/// Boots to MAIN; the tutorials count as done (as for a player who has played them, so a round
	/// starts at once) unless withTutorials.
	/// </summary>
	public GameHarness Boot(string deviceLanguage = "English", bool withTutorials = false)
	{
		if (!_saveFolders.Contains(saveFolder)) _saveFolders.Add(saveFolder);
		Directory.CreateDirectory(saveFolder);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
		Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", deviceLanguage);

		Host.Boot("Preloader");

		UISprite fill = GameObject.Find("UI Root/Loading/Fill").GetComponent<UISprite>();
		maxFillWidth = 0;

		Host.RunUntil(() =>
		{
			maxFillWidth = Math.Max(maxFillWidth, fill.width);
			return State == StateManager.MAIN;
		}, 30f);

		if (!withTutorials)
		{
			foreach (string id in new[] { "TUTORIAL_WORLD_1", "TUTORIAL_WORLD_2", "TUTORIAL_ENDLESS", "TUTORIAL_GAME_COMPLETED" })
			{
				Vars.SetVar<bool>(id, true);
			}
		}

		return this;
	}

	/// <summary>The game state, or null before the state manager has started.</summary>
	public static string State
	{
		get
		{
			try
			{
				return Singleton<StateManager>.exists ? Singleton<StateManager>.Instance.state : null;
			}
			catch (NullReferenceException)
			{
				return null;
			}
		}
	}

	public static VarManager Vars
	{
		get { return Singleton<VarManager>.Instance; }
	}

	public static void Run(float seconds)
	{
		Host.Run(seconds);
	}

	public static void Click(string path)
	{
		Host.Click(path);
	}
}
