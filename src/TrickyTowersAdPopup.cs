/*
 * Full-screen ad overlay: Start finds the ad and cancel buttons by path under AdCamera and adds
 * click delegates to them. Clicking the ad opens an external web page; cancel destroys the whole
 * overlay object.
 */
using UnityEngine;

public class TrickyTowersAdPopup : MonoBehaviour
{
	private string _prevState;
	private GameObject _cancelButton;
	private GameObject _adButton;

	private UIButtonDelegate _cancelDelegate;
	private UIButtonDelegate _adDelegate;


	private void Start()
	{
		_adButton = WBTools.FindChildByName(gameObject, "AdCamera/Panel/Anchor/TrickyTowersAd/Ad");
		_adDelegate = _adButton.AddComponent<UIButtonDelegate>();
		_adDelegate.OnClickEvent += _HandleAdClicked;

		_cancelButton = WBTools.FindChildByName(gameObject, "AdCamera/Panel/Anchor/TrickyTowersAd/CancelButton");
		_cancelDelegate = _cancelButton.AddComponent<UIButtonDelegate>();
		_cancelDelegate.OnClickEvent += _HandleCancelClicked;

	}

	void OnDestroy()
	{
		if(_cancelDelegate != null)
		{
			_cancelDelegate.OnClickEvent -= _HandleCancelClicked;
		}

		if(_adDelegate != null)
		{
			_adDelegate.OnClickEvent -= _HandleAdClicked;
		}
	}

	void _HandleCancelClicked(BaseEvent evt)
	{
		// Destroying the object triggers OnDestroy, which removes both click handlers.
		Destroy(gameObject);
	}

	void _HandleAdClicked(BaseEvent evt)
	{
		Application.OpenURL("http://www.sister-game.example/");
	}
}
