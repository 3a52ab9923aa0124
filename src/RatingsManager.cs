/*
 * Decides when to show the Android review dialog. Init registers a timestamp of the last request
 * (default 0) and a do-not-ask flag (default false) and marks both for saving; it must run before
 * CheckForRating, which reads them. Answers from the dialog arrive as events, and two of the three
 * set the do-not-ask flag.
 */
using UnityEngine;
using System;

public class RatingsManager : Singleton<RatingsManager>
{
	private const int HOURS_BETWEEN_RATING_REQUEST = 24;

	private void Start()
	{
		EtceteraAndroidManager.askForReviewDontAskAgainEvent += _HandleDontAskAgain;
		EtceteraAndroidManager.askForReviewRemindMeLaterEvent += _HandleRemindMeLater;
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent += _HandleOpenMarket;
	}
	

	private void OnDestroy()
	{
		EtceteraAndroidManager.askForReviewDontAskAgainEvent -= _HandleDontAskAgain;
		EtceteraAndroidManager.askForReviewRemindMeLaterEvent -= _HandleRemindMeLater;
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= _HandleOpenMarket;
	}
	
	public void Init()
	{
		Singleton<VarManager>.Instance.RegisterVar(new VarData<int>("TIME_OF_RATE_REQUEST", 0));
		Singleton<VarManager>.Instance.RegisterVar(new VarData<bool>("DONT_ASK_FOR_RATE_AGAIN", false));
		
		Singleton<SaveDataManager>.Instance.RegisterVar("TIME_OF_RATE_REQUEST");
		Singleton<SaveDataManager>.Instance.RegisterVar("DONT_ASK_FOR_RATE_AGAIN");

		Singleton<SaveDataManager>.Instance.RegisterSaveEvent("TIME_OF_RATE_REQUEST");
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent("DONT_ASK_FOR_RATE_AGAIN");
	}

	public bool CheckForRating(string title, string message)
	{
		bool dontAskAgain = Singleton<VarManager>.Instance.GetVar<bool> ("DONT_ASK_FOR_RATE_AGAIN");
		if (dontAskAgain)
		{
			Debug.Log("Dont ask for review again");
			return false;
		}

		// Current time as whole seconds since the Unix epoch.
		int currentTime = Convert.ToInt32 (System.DateTime.UtcNow.Subtract (new System.DateTime (1970, 1, 1)).TotalSeconds);
		int lastTime =  Singleton<VarManager>.Instance.GetVar<int>("TIME_OF_RATE_REQUEST");

		int diff = currentTime - lastTime;

		// The gap must exceed 24 × 3600 = 86400 seconds; with the default timestamp 0 the first
		// check always passes.
		if (diff > HOURS_BETWEEN_RATING_REQUEST * 3600) 
		{
			// The timestamp is stored before the dialog is shown, so a later check within 24 hours
			// returns false whatever the answer.
			Singleton<VarManager>.Instance.SetVar<int>("TIME_OF_RATE_REQUEST", currentTime);
			EtceteraAndroid.askForReviewNow (title, message, false);
			return true;
		}
		return false;
	}

	public void OpenReviewPage()
	{
		Debug.Log ("OpenReviewPage Regular");
		EtceteraAndroid.openReviewPageInPlayStore (false);
	}

	void _HandleDontAskAgain()
	{
		Singleton<VarManager>.Instance.SetVar<bool>("DONT_ASK_FOR_RATE_AGAIN", true);
	}
	
	/// <summary>
	/// Leaves both variables unchanged, so the stored timestamp alone delays the next request by a
	/// day.
	/// </summary>
	void _HandleRemindMeLater()
	{
	}
	
	void _HandleOpenMarket()
	{
		Singleton<VarManager>.Instance.SetVar<bool>("DONT_ASK_FOR_RATE_AGAIN", true);
	}

}
