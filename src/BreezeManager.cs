/*
 * Spawns short-lived breeze animations at random spots on the front cloud layer while HIGH_QUALITY
 * is on. The spawn chance each frame scales with the wind controller's windfase. PAUSE and RESUME
 * toggle spawning, and the PHYSICS_PAUSED var also halts it. When a breeze's tk2d animation
 * completes, the callback queues it, and the next Update removes and destroys it before any spawn
 * check. Turning quality off deactivates this object and destroys all breezes.
 */
using System.Collections;
using UnityEngine;

public class BreezeManager : MonoBehaviour
{
	private GameObject _layer;
	private GameObject _camera;

	private WindController _windController;

	/// <summary>
	/// False between PAUSE and RESUME events.
	/// </summary>
	private bool _enabled = true;

	/// <summary>
	/// Finished breezes are queued here from the animation callback and destroyed at the start of
	/// the next Update, not inside the callback.
	/// </summary>
	private ArrayList _breezesToRemove = new ArrayList();
	private ArrayList _breezes = new ArrayList();

    #region Startup

    void Start()
    {
        _layer = GameObject.Find("CloudLayerFront1");
        
        _camera = GameObject.Find("CloudParallaxCameraFront1");

        var windGO = GameObject.Find("Wind");
        if (windGO != null)
        {
			_windController = windGO.GetComponent<WindController>();
		}

		// get events
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.PAUSE, _handlePause);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.RESUME, _handleResume);
		Singleton<EventManager>.Instance.AddEventListener("HIGH_QUALITY", _HandleQualityChanged);

		// Applies the current quality setting once at startup, with a null event.
		_HandleQualityChanged(null);
    }
	
    private void OnDestroy()
    {
        if (Singleton<EventManager>.Instance)
        {
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.PAUSE, _handlePause);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.RESUME, _handleResume);
			Singleton<EventManager>.Instance.RemoveEventListener("HIGH_QUALITY", _HandleQualityChanged);
		}
    }

    /// <summary>
    /// Callback to handle the <see cref="GameEvent.PAUSE"/> event.
    /// </summary>
    private void _handlePause(BaseEvent e)
    {
		_enabled = false;
    }

    /// <summary>
    /// Callback to handle the <see cref="GameEvent.RESUME"/> event.
    /// </summary>
    private void _handleResume(BaseEvent e)
    {
		_enabled = true;
    }

	private void _HandleQualityChanged(BaseEvent e)
	{
		if (Singleton<VarManager>.Instance.GetVar<bool>("HIGH_QUALITY"))
		{
            gameObject.SetActive(true);
		}
		else
		{
			// destroy all and disable
            gameObject.SetActive(false);
			foreach (GameObject breeze in _breezes)
			{
				Destroy(breeze);
			}
			_breezes.Clear();
			_breezesToRemove.Clear();
		}
	}
	#endregion
	
	#region Frame updates

	void Update()
	{
        // Cleanup runs before the pause checks, so finished breezes are still destroyed while
        // paused.
        foreach (GameObject breezeToRemove in _breezesToRemove)
        {
			_breezes.Remove(breezeToRemove);
			Destroy(breezeToRemove);
        }

        _breezesToRemove.Clear();
        
		if (!_enabled)
		{
			return;
		}

		if (Singleton<VarManager>.Instance.GetVar<bool>("PHYSICS_PAUSED"))
		{
			return;
		}

		// Falls back to 0.01 when no Wind object was found.
		var windFactor = 0.01f;
		if (_windController != null)
		{
			windFactor = _windController.windfase;
		}

		// The integer Random.Range excludes its max, giving 0 to 249. With windFactor 1 the values
		// 0 to 9 pass, a 4% chance per frame. With the default 0.01 only 0 passes, a 0.4% chance.
		if (Random.Range(0, 250) < 10*windFactor)
		{
			var breezeInstance = Singleton<ResourceManager>.Instance.InstantiateByName("BREEZE", Vector3.zero);
			breezeInstance.transform.parent = _layer.transform;
			var scale = Random.Range(2.5f, 3f);
			breezeInstance.transform.localScale = new Vector3(scale, scale, scale);
			var camera = _camera.camera;
			// Random point over the full camera pixel rect, converted to world space at the near
			// clip plane.
			var position = camera.ScreenToWorldPoint(new Vector3(Random.Range(0, camera.pixelRect.x + camera.pixelWidth), Random.Range(0, camera.pixelRect.y + camera.pixelHeight), camera.nearClipPlane));
			breezeInstance.transform.position = position;
			
			// register for the exit event
			var breezeAnimation = breezeInstance.GetComponent<tk2dSpriteAnimator>();
			// Assignment replaces any earlier handler on this animator.
			breezeAnimation.AnimationCompleted = _HandleBreezeAnimationCompleted;
			
			_breezes.Add(breezeInstance);
		}
	}

    private void _HandleBreezeAnimationCompleted(tk2dSpriteAnimator caller, tk2dSpriteAnimationClip currentClip)
    {
        // Clears the callback so it can fire only once per breeze.
        caller.AnimationCompleted = null;
        _breezesToRemove.Add(caller.gameObject);
    }
    #endregion
}
