// Stand-in for the Etcetera Android plugin's event manager: the player's answer to the open rating dialog,
// picked by the host or a test, closes it and raises the event the plugin would.
using System;

public class EtceteraAndroidManager
{
	public enum ReviewAnswer { DontAskAgain, RemindMeLater, OpenMarket }

	public static event Action askForReviewDontAskAgainEvent;
	public static event Action askForReviewRemindMeLaterEvent;
	public static event Action askForReviewWillOpenMarketEvent;

	public static void AnswerReview(ReviewAnswer answer)
	{
		if (!EtceteraAndroid.reviewOpen) return;
		EtceteraAndroid.reviewOpen = false;
		Action handler = answer == ReviewAnswer.DontAskAgain ? askForReviewDontAskAgainEvent
			: answer == ReviewAnswer.RemindMeLater ? askForReviewRemindMeLaterEvent : askForReviewWillOpenMarketEvent;
		if (handler != null) handler();
	}

	// A new boot starts with nothing recorded, as a new process would.
	internal static void Reset()
	{
		EtceteraAndroid.reviewsAsked.Clear();
		EtceteraAndroid.reviewOpen = false;
	}
}
