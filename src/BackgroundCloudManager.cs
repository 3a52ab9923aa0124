/*
 * Spawns, recolors and wraps the background parallax clouds, and plays the lightning flash on
 * them. Start registers the event handlers, finds the cloud layer and its camera, then calls
 * _Reset. _Reset builds the clouds when the HIGH_QUALITY var is true and destroys them when it is
 * false, so later quality events rebuild or clear the set. Each cloud's local z picks its palette:
 * z 1 uses CLOUD_BACK and z 0 uses CLOUD_FRONT. That same test is repeated on every recolor, so z
 * must stay 0 or 1. Update moves any cloud that has passed the right screen edge back to the left.
 */
using System.Collections;
using UnityEngine;

public class BackgroundCloudManager : MonoBehaviour
{
	private GameObject _layer;
	private Camera _camera;
	private Color _foregroundColor;
	private Color _backgroundColor;
	/// <summary>
	/// Level index passed to ColorManager. _Reset sets it to 0, and a tower level change reads it
	/// from the TowerLevel var.
	/// </summary>
	private int _colorIndex;
	/// <summary>
	/// Every instantiated cloud GameObject. It is empty while low quality is active, so the
	/// lightning, recolor and Update loops then do nothing.
	/// </summary>
	private ArrayList _clouds;
	
	#region Startup
	private void Start()
	{
		Singleton<EventManager>.Instance.AddEventListener("TowerLevel", _HandleTowerLevelChange);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.RESET_GAME, _HandleResetGame);
        Singleton<EventManager>.Instance.AddEventListener(CastEffectEvent.DARK_CLOUDS, _HandleDarkClouds);
		Singleton<EventManager>.Instance.AddEventListener("HIGH_QUALITY", _HandleQualityChanged);
		
		_colorIndex = 0;
		
		_clouds = new ArrayList();
		_layer = GameObject.Find("BackgroundParallax/CloudBack1/CloudLayerBack1");
		_camera = GameObject.Find("BackgroundParallax/ParallaxCameraContainer/CloudParallaxCameraBack1").camera;

		_Reset();
	}

	private void _CreateClouds()
	{
		// Eight drifting clouds. i % 4 + 1 cycles the prefabs CloudBack1 to CloudBack4 twice, and
		// i % 2 alternates the layers: i=0 gives prefab 1 at z 0 (front), and i=1 gives prefab 2
		// at z 1 (back).
		for (int i = 0; i < 8; i++)
		{
			var cloudResource = (GameObject)Resources.Load("Game/Clouds/CloudBack" + (i % 4 + 1), typeof(GameObject));
			var cloudInstance = (GameObject)Instantiate(cloudResource, Vector3.zero, Quaternion.identity);
			var cloudBehaviour = cloudInstance.GetComponent<BackgroundCloudBehaviour>();

			cloudBehaviour.velocityX = Random.Range(0.3f, 0.75f);

			// Picks a random screen x from 0 to the right edge of the camera's pixel rect at
			// screen bottom, converts it to a world point, and later uses it as the local position
			// under the layer.
			var position = _camera.ScreenToWorldPoint(new Vector3(Random.Range(0, _camera.pixelRect.x + _camera.pixelWidth), 0, _camera.nearClipPlane));
			position.z = i % 2;
			if (position.z > 0)
			{
				cloudBehaviour.SetColor(Singleton<ColorManager>.Instance.GetColorForLevel(_colorIndex, "CLOUD_BACK"));
				cloudBehaviour.lightningStartColor = new Color(0.03137255f, 0.105882354f, 0.16862746f, 1f);
			}
			else
			{
				// give front layer some more height variation
				position.y--;
				cloudBehaviour.SetColor(Singleton<ColorManager>.Instance.GetColorForLevel(_colorIndex, "CLOUD_FRONT"));
				cloudBehaviour.lightningStartColor = new Color(0.12941177f, 0.28235295f, 0.3529412f, 1f);
            }
			
			cloudBehaviour.layer = _layer;
			cloudBehaviour.layerCamera = _camera;

			cloudInstance.layer = _layer.layer;
			cloudInstance.transform.parent = _layer.transform;
			cloudInstance.transform.localPosition = position;

			_clouds.Add(cloudInstance);
		}

		// Three static back-layer clouds with velocityX 0, using prefabs CloudBack1 to CloudBack3.
		for (int i = 0; i < 3; i++)
		{
			var cloudResource = (GameObject)Resources.Load("Game/Clouds/CloudBack" + (i % 4 + 1), typeof(GameObject));
			var cloudInstance = (GameObject)Instantiate(cloudResource, Vector3.zero, Quaternion.identity);
			var cloudBehaviour = cloudInstance.GetComponent<BackgroundCloudBehaviour>();

			cloudBehaviour.velocityX = 0;

			// The upper bound grows with i. For i=0 the range is 0 to 0, so x is 0; i=1 reaches up
			// to a third of the width, and i=2 up to two thirds.
			var position = _camera.ScreenToWorldPoint(new Vector3(Random.Range(0, (_camera.pixelRect.x + _camera.pixelWidth)/3f * i), 0, _camera.nearClipPlane));
			position.z = 1;

			// push to the right a bit so they don't interfere with the moving cloud's start position
			position.x += 1;

			cloudBehaviour.SetColor(Singleton<ColorManager>.Instance.GetColorForLevel(_colorIndex, "CLOUD_BACK"));

			cloudBehaviour.layer = _layer;
			cloudBehaviour.layerCamera = _camera;

			cloudInstance.layer = _layer.layer;
			cloudInstance.transform.parent = _layer.transform;
			cloudInstance.transform.localPosition = position;

			_clouds.Add(cloudInstance);
		}
	}
	#endregion

	#region Event Handlers
    /// <summary>
    /// Runs the lightning sequence. Clouds snap to their normal color, tween toward
    /// lightningStartColor over 0.15 s, wait 0.5 s, tween back over 0.5 s, and then
    /// DARK_CLOUDS_DONE is dispatched. That is about 1.15 s in total, and the event fires even when
    /// there are no clouds.
    /// </summary>
    private void _HandleDarkClouds(BaseEvent evt)
    {
		// A value of 1 means no lightning tint, so the tween starts from the normal color.
		_HandleLightningUpdate(1f);
		
		Hashtable ht = new Hashtable();
		ht.Add("time", 0.15f);
		ht.Add("from", 1);
		ht.Add("to", 0);
		ht.Add("ignoretimescale", false);
		ht.Add("easetype", "linear");
		// iTween calls these callbacks by method name on this GameObject, so renaming
		// _HandleLightningUpdate or _HandleLightningInComplete breaks the sequence without a
		// compile error.
		ht.Add("onupdate", "_HandleLightningUpdate");
		ht.Add("onupdatetarget", gameObject);
		ht.Add("oncomplete", "_HandleLightningInComplete");
		ht.Add("oncompletetarget", gameObject);

		iTween.ValueTo(gameObject, ht);
    }

	private void _HandleLightningInComplete()
	{
		Hashtable ht = new Hashtable();
		ht.Add("time", 0.5f);
		ht.Add("delay", 0.5f);
		ht.Add("from", 0);
		ht.Add("to", 1);
		ht.Add("ignoretimescale", false);
		ht.Add("easetype", "linear");
		ht.Add("onupdate", "_HandleLightningUpdate");
		ht.Add("onupdatetarget", gameObject);
		ht.Add("oncomplete", "_HandleLightningOutComplete");
		ht.Add("oncompletetarget", gameObject);

		iTween.ValueTo(gameObject, ht);
    }

	/// <summary>
	/// Each cloud's lightningTweenValue setter repaints its sprite immediately.
	/// </summary>
	private void _HandleLightningUpdate(float val)
	{
		foreach (GameObject cloud in _clouds)
		{
			var cloudBehaviour = cloud.GetComponent<BackgroundCloudBehaviour>();
			cloudBehaviour.lightningTweenValue = val;
		}
	}

	private void _HandleLightningOutComplete()
	{
		Singleton<EventManager>.Instance.DispatchEvent(new CastEffectEvent(CastEffectEvent.DARK_CLOUDS_DONE, null));
	}

	/// <summary>
	/// With high quality, clouds are created only if none exist, and then snapped (duration 0) to
	/// the level-0 colors of their layer. With low quality, every cloud is destroyed and the list
	/// is replaced with an empty one.
	/// </summary>
	private void _Reset()
	{
		_colorIndex = 0;

		if (Singleton<VarManager>.Instance.GetVar<bool>("HIGH_QUALITY"))
		{
			if (_clouds == null || _clouds.Count == 0)
			{
				_CreateClouds();
			}

			foreach (GameObject cloud in _clouds)
			{
				var cloudPosition = cloud.transform.localPosition;
				var cloudBehaviour = cloud.GetComponent<CloudBehaviour>();
				if (cloudPosition.z > 0)
				{
					cloudBehaviour.TweenToColor(Singleton<ColorManager>.Instance.GetColorForLevel(_colorIndex, "CLOUD_BACK"), 0);
				}
				else
				{
					cloudBehaviour.TweenToColor(Singleton<ColorManager>.Instance.GetColorForLevel(_colorIndex, "CLOUD_FRONT"), 0);
				}
			}
		}
		else
		{
			foreach (GameObject cloud in _clouds)
			{
				Destroy(cloud);
			}

			_clouds = new ArrayList();
		}
	}

    private void OnDestroy()
    {
        // Listener removal is skipped when the EventManager singleton no longer exists.
        if (Singleton<EventManager>.exists)
        {
	        Singleton<EventManager>.Instance.RemoveEventListener("TowerLevel", _HandleTowerLevelChange);
	        Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.RESET_GAME, _HandleResetGame);
	        Singleton<EventManager>.Instance.RemoveEventListener(CastEffectEvent.DARK_CLOUDS, _HandleDarkClouds);
			Singleton<EventManager>.Instance.RemoveEventListener("HIGH_QUALITY", _HandleQualityChanged);
		}
	}

	private void _HandleResetGame(BaseEvent evt)
	{
		_Reset();
	}
	
	private void _HandleTowerLevelChange(BaseEvent evt)
	{
		// The new level is read from VarManager; the event itself carries nothing used here.
		_colorIndex = Singleton<VarManager>.Instance.GetVar<int>("TowerLevel");

		foreach (GameObject cloud in _clouds)
		{
			var cloudPosition = cloud.transform.localPosition;
			var cloudBehaviour = cloud.GetComponent<BackgroundCloudBehaviour>();
			if (cloudPosition.z > 0)
			{
				// Level changes fade colors over 2 seconds, whereas _Reset switches them
				// instantly.
				cloudBehaviour.TweenToColor(Singleton<ColorManager>.Instance.GetColorForLevel(_colorIndex, "CLOUD_BACK"), 2f);
			}
			else
			{
				cloudBehaviour.TweenToColor(Singleton<ColorManager>.Instance.GetColorForLevel(_colorIndex, "CLOUD_FRONT"), 2f);
			}
		}
	}
	#endregion
	
    #region Frame updates
	private void Update()
	{
		foreach (GameObject cloud in _clouds)
		{
			// The wrap test uses the cloud's center. It fires once the cloud is fully past the
			// right edge by half its renderer width, and the cloud is then placed so its right
			// edge touches the left edge. Example: width 4 and right edge x 10 wrap once x exceeds
			// 12, and the cloud moves to the left edge x minus 2.
			Vector3 rightCamPosition = _camera.ScreenToWorldPoint(new Vector3(_camera.pixelRect.x + _camera.pixelWidth, 0, _camera.nearClipPlane));
			if (cloud.transform.position.x > rightCamPosition.x + cloud.renderer.bounds.size.x / 2f)
			{
				// reaches right screen side, teleport to left side
				var pos = cloud.transform.position;
                var leftCamPosition = _camera.ScreenToWorldPoint(new Vector3(0, 0, _camera.nearClipPlane));
				pos.x = leftCamPosition.x - cloud.renderer.bounds.size.x / 2f;
				cloud.transform.position = pos;
			}
		}
	}
    #endregion

	#region More Event Handling
	/// <summary>
	/// Quality toggles go through _Reset, which also returns _colorIndex to 0.
	/// </summary>
	private void _HandleQualityChanged(BaseEvent e)
	{
		_Reset();
	}
	#endregion
}
