using UnityEngine;

/// <summary>
/// A popup opened by the PopupManager: it waits for the curtain to close, puts its cloud
/// background behind itself and shows; closing cleans it up and removes it.
/// </summary>
public class BasePopup : MonoBehaviour
{
	protected float _zPos;

	// In Start, once every object of the popup has had its Awake (a popup's parts set themselves up there).
	private void Start()
	{
		_Init();
	}

	protected virtual void _Init()
	{
	}

	protected virtual void _Cleanup()
	{
		if (Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.CURTAIN_CLOSED, _HandleCurtainClosed);
		}
	}

	public virtual void SetInitialPosition(float zPosIn)
	{
		_zPos = zPosIn;
		transform.localPosition = new Vector3(0f, 0f, _zPos);
	}

	public virtual void HandlePopupOpen()
	{
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.CURTAIN_CLOSED, _HandleCurtainClosed);
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.CLOSE_CURTAIN));
	}

	protected void _HandleCurtainClosed(BaseEvent evt)
	{
		Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.CURTAIN_CLOSED, _HandleCurtainClosed);
		_CreateBackground();
		HandlePopupOpened();
	}

	protected virtual void _CreateBackground()
	{
		// The low quality clouds stand in when HIGH_QUALITY is off; the background sits behind the content.
		string bgResource = Singleton<VarManager>.Instance.GetVar<bool>("HIGH_QUALITY") ? "POPUP_BACKGROUND_CLOUDS" : "POPUP_BACKGROUND_CLOUDS_LOW_QUALITY";
		Singleton<ResourceManager>.Instance.InstantiateByName(bgResource, new Vector3(0f, 0f, 10f), gameObject);
	}

	public virtual void HandlePopupOpened()
	{
	}

	public virtual void HandlePopupClose()
	{
		_Cleanup();
		Singleton<PopupManager>.Instance._HandlePopupClosed(this);
		Destroy(gameObject);
	}
}
