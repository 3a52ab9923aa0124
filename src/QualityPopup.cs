/*
 * Lets the player choose low or high graphics quality. _Init finds the LowButton and HighButton
 * children and adds a delegate component to each, whose Press writes the HIGH_QUALITY variable and
 * closes the popup. _Cleanup removes both Press handlers. The cloud background is chosen from the
 * HIGH_QUALITY value current when it is created.
 */
using UnityEngine;

public class QualityPopup : BasePopup 
{
	UIButton _buttonLow;
	UIButton _buttonHigh;
	UIDelegateButton _buttonLowDelegate;
	UIDelegateButton _buttonHighDelegate;

	protected override void _Init()
	{
		WBTools.AddFontChanger(gameObject);
		
		_buttonLow = WBTools.FindChildByName(gameObject,"LowButton").GetComponent<UIButton>();
		_buttonLowDelegate = _buttonLow.gameObject.AddComponent<UIDelegateButton>();
		_buttonLowDelegate.Press += _HandleLowPressed;

		_buttonHigh = WBTools.FindChildByName(gameObject,"HighButton").GetComponent<UIButton>();
		_buttonHighDelegate= _buttonHigh.gameObject.AddComponent<UIDelegateButton>();
		_buttonHighDelegate.Press += _HandleHighPressed;
	}

	/// <summary>
	/// The popup is placed at the world origin at the given depth, not at a local offset.
	/// </summary>
	public override void SetInitialPosition(float zPosIn)
	{
		_zPos = zPosIn;
		base.SetInitialPosition(_zPos);
		gameObject.transform.position = new Vector3(0.0f, 0.0f, _zPos);

	}

	protected override void _Cleanup ()
	{
		base._Cleanup ();
		_buttonLowDelegate.Press -= _HandleLowPressed;
		_buttonHighDelegate.Press -= _HandleHighPressed;

	}

	public override void HandlePopupOpen()
	{
		// The base curtain-closed handler is called directly with a null event when the popup
		// opens.
		_HandleCurtainClosed(null);
	}
	
	protected override void _CreateBackground()
	{
		string bgResource = Singleton<VarManager>.Instance.GetVar<bool>("HIGH_QUALITY") ? "POPUP_BACKGROUND_CLOUDS" : "POPUP_BACKGROUND_CLOUDS_LOW_QUALITY";
		GameObject instance = NGUITools.AddChild(gameObject, Singleton<ResourceManager>.Instance.GetByName(bgResource));
		Vector3 newPosition = instance.transform.localPosition;
		// The background sits at local z 10, behind the popup's other children.
		newPosition.z= 10.0f;
		instance.transform.localPosition = newPosition;
	}

	void _HandleLowPressed(UIDelegateButton button, object data)
	{
		Singleton<VarManager>.Instance.SetVar<bool>("HIGH_QUALITY", false);
		Singleton<PopupManager>.Instance.ClosePopup(gameObject);
	}


	void _HandleHighPressed(UIDelegateButton button, object data)
	{
		Singleton<VarManager>.Instance.SetVar<bool>("HIGH_QUALITY", true);
		Singleton<PopupManager>.Instance.ClosePopup(gameObject);
	}
}
