using UnityEngine;
using System.Collections.Generic;

public class SharePopup : BasePopup
{
	private const string _URL = "http://www.game-site.example/play";

	private string _screenshotPath;
	
	protected GameObject _cameraRollButton;
	protected GameObject _closeButton;
	
	protected UIButtonDelegate _closeButtonDelegate;
	
	private GameObject _screenshotObject;

	protected override void _Init ()
	{
		_screenshotPath = Singleton<ScreenshotManager>.Instance.screenshotFilePath;
	
		_ShowScreenshot();

		Singleton<EventManager>.Instance.AddEventListener(MenuEvent.CAMERA_ROLL, _HandleCameraRoll);

		if(Singleton<SettingsManager>.Instance.useSocialFeatures)
		{
			Singleton<EventManager>.Instance.AddEventListener(MenuEvent.SHARE_FACEBOOK, _HandleShareFacebook);
			Singleton<EventManager>.Instance.AddEventListener(MenuEvent.SHARE_GENERAL, _HandleShare);
			Singleton<EventManager>.Instance.AddEventListener(MenuEvent.SHARE_TWITTER, _HandleShareTwitter);
		}

		_cameraRollButton = WBTools.FindChildByName(gameObject, "CRButton");
		
		_closeButton = WBTools.FindChildByName(gameObject, "NoButton");
		_closeButtonDelegate = _closeButton.AddComponent<UIButtonDelegate>();
		_closeButtonDelegate.OnClickEvent += _HandleCloseClick;
		_closeButtonDelegate.includeChildren = true;

		WBTools.FindChildByName(gameObject, "FBButton").SetActive(false);
		WBTools.FindChildByName(gameObject, "TwitterButton").SetActive(false);

		Singleton<EventManager>.Instance.DispatchEvent(new MenuEvent(MenuEvent.SHARE_TOWER));
	}
	
	void OnDestroy()
	{	
		_RemoveEventListeners();	
	}
	
	void _RemoveEventListeners()
	{
		if(Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(MenuEvent.CAMERA_ROLL, _HandleCameraRoll);
			Singleton<EventManager>.Instance.RemoveEventListener(MenuEvent.SHARE_FACEBOOK, _HandleShareFacebook);
			Singleton<EventManager>.Instance.RemoveEventListener(MenuEvent.SHARE_GENERAL, _HandleShare);
			Singleton<EventManager>.Instance.RemoveEventListener(MenuEvent.SHARE_TWITTER, _HandleShareTwitter);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.CURTAIN_CLOSED, _HandleSecondCurtainClosed);
		}
		
		_closeButtonDelegate.OnClickEvent -= _HandleCloseClick;
	}

	void _ShowScreenshot()
	{
		GameObject container = WBTools.FindChildByName(gameObject, "ScreenshotContainer");
		UISprite screenshotFrame = WBTools.FindChildByName(container, "ScreenshotFrame").GetComponent<UISprite>();
		_screenshotObject = WBTools.FindChildByName(container, "Screenshot");

		Vector3 screenshotScale = _screenshotObject.transform.localScale;
		Vector3 screenshotFrameSize = screenshotFrame.localSize; 
		
		float screenshotOldHeight = screenshotScale.y;
		
		Vector3 screenshotContainerPosition = container.transform.localPosition;

		float distanceToFrameBorder = screenshotFrameSize.y - screenshotScale.y;

		//screenshot height to width ratio
		float screenshotRatioHW = screenshotScale.y/screenshotScale.x;

		//capture area height to width ratio
		float captureRatioHW = Singleton<ScreenshotManager>.Instance.captureArea.height/Singleton<ScreenshotManager>.Instance.captureArea.width;

		float screenshotNewHeight =  (captureRatioHW/screenshotRatioHW)*screenshotScale.y;
		screenshotScale.y = screenshotNewHeight;
		_screenshotObject.transform.localScale = screenshotScale;
		
		screenshotFrameSize.y = screenshotNewHeight + distanceToFrameBorder;
		screenshotFrame.height = (int)screenshotFrameSize.y;
		
		float dHeight = 0.5f*(screenshotOldHeight - screenshotNewHeight);
		screenshotContainerPosition.y += dHeight;
		container.transform.localPosition = screenshotContainerPosition;
		
		// LOAD IMAGE
		_screenshotObject.renderer.material.mainTexture = Singleton<ScreenshotManager>.Instance.screenshot;
	}
	
	void _HandleCameraRoll(BaseEvent evt)
	{
		_SaveToCameraRoll();
	}

	void _HandleCloseClick(BaseEvent evt)
	{
		Singleton<PopupManager>.Instance._CloseTopPopup();
	}
	
	

	
	
	
	
	//=========================== CAMERA ROLL =======================================
	/// <summary>
	/// Saves the screenshot file to the gallery.
	/// </summary>
	private void _SaveToCameraRoll()
	{
		bool success = true;
		// SAVE AS IMAGE FILE
		string timeStamp = "99Bricks_" + System.DateTime.Now.ToString("MMddyy_hhmmss");
		
		#if (UNITY_ANDROID)
			success = EtceteraAndroid.saveImageToGallery(_screenshotPath, timeStamp);
		#endif
		
		if(success)
		{
			// SET "SAVED" TEXT AS LABEL OF CRBUTTON
			UILabel crLabel = _cameraRollButton.GetComponentInChildren<UILabel>();
			crLabel.text = LanguageManager.Gets("SAVED");
		}
		
		// DISABLE CRBUTTON
		UIButton crButton = _cameraRollButton.GetComponent<UIButton>();
		crButton.isEnabled = false;
	}
	
	//================================ FACEBOOK =========================================
	private void _HandleShareFacebook(BaseEvent evt)
	{
		_ShareOnFacebook();
	}
	
	private void _ShareOnFacebook()
	{
	}

	//================================ GENERAL =========================================
	private void _HandleShare(BaseEvent evt)
	{
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", new AndroidJavaObject("java.io.File", _screenshotPath));

		intentObject.Call<AndroidJavaObject>("addFlags", intentClass.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION"));
		intentObject.Call<AndroidJavaObject>("setType", "image/*");

		Debug.Log("intentClass.GetStatic<string>('EXTRA_STREAM'): " + intentClass.GetStatic<string>("EXTRA_STREAM"));
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

		Dictionary<string, string> replacements = new Dictionary<string, string>();
		replacements.Add("{SCORE}", Singleton<VarManager>.Instance.GetVar<float>("Score_MaxInGame").ToString());

		string shareText = Singleton<LanguageManager>.Instance.GetById("SHARE_TEXT", replacements) + " " + _URL + " " + Singleton<SettingsManager>.Instance.hashTag;
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);

		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Image");

		AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", chooser);
	}

	//================================ TWITTER =========================================
	private void _HandleShareTwitter(BaseEvent evt)
	{
		_ShareOnTwitter();
	}
	
	private void _ShareOnTwitter()
	{
	}

	private void _HandleSecondCurtainClosed(BaseEvent evt)
	{
		if(_screenshotObject.activeSelf)
		{
			_screenshotObject.SetActive(false);
		}
		else
		{
			_screenshotObject.SetActive(true);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.CURTAIN_CLOSED, _HandleSecondCurtainClosed);
		}
	}
}
