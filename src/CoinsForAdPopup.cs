/*
 * Closes the popup on each of its three exits: offer wall, cancel and the global BACK event. _Init
 * finds the two buttons by child name and hooks their Release handlers, and _Cleanup unhooks them
 * before the base cleanup. Only the offer-wall path first dispatches SHOW_OFFER_WALL for other
 * listeners.
 */
using UnityEngine;

/// <summary>
/// The personal ad: offers coins through the offer wall. The offer-wall button opens the wall, which
/// pays coins for completed offers; cancel or back closes the popup.
/// </summary>
public class CoinsForAdPopup : BasePopup
{
	public static string SHOW_OFFER_WALL = "SHOW_OFFER_WALL";

	private UIDelegateButton _offerWallDelegateButton;
	private UIDelegateButton _cancelDelegateButton;

	protected override void _Init()
	{
		_offerWallDelegateButton = WBTools.FindChildByName(gameObject, "OfferWallButton").AddComponent<UIDelegateButton>();
		_offerWallDelegateButton.Release += _HandleOfferWall;
		_cancelDelegateButton = WBTools.FindChildByName(gameObject, "CancelButton").AddComponent<UIDelegateButton>();
		_cancelDelegateButton.Release += _HandleCancel;
		// BACK is app-wide, so this listener stays registered until _Cleanup removes it.
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BACK, _HandleBack);
	}

	protected override void _Cleanup()
	{
		_offerWallDelegateButton.Release -= _HandleOfferWall;
		_cancelDelegateButton.Release -= _HandleCancel;
		// Removal is skipped when the EventManager singleton no longer exists.
		if(Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BACK, _HandleBack);
		}
		base._Cleanup();
	}

	void _HandleOfferWall(UIDelegateButton uiDelegateButton, object data)
	{
		// Dispatched before the close is requested.
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(SHOW_OFFER_WALL));
		Singleton<PopupManager>.Instance.ClosePopup(gameObject);
	}

	void _HandleCancel(UIDelegateButton uiDelegateButton, object data)
	{
		Singleton<PopupManager>.Instance.ClosePopup(gameObject);
	}

	void _HandleBack(BaseEvent evt)
	{
		Singleton<PopupManager>.Instance.ClosePopup(gameObject);
	}
}
