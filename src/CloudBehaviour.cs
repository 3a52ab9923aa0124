/*
 * Moves a cloud sideways each frame and fades its tk2dSprite colour. Horizontal speed is velocityX
 * times a wind multiplier, and no movement happens while the PHYSICS_PAUSED var is true. Colour
 * fades use an iTween value that runs from 0 to 1 and calls back by method name on this
 * GameObject. Each update lerps from _currentColor to _targetColor, and on completion the target
 * becomes the new current colour, ready for the next fade.
 */
using UnityEngine;
using System.Collections;

public class CloudBehaviour : MonoBehaviour {
	
	protected Color _currentColor, _targetColor;
	/// <summary>
	/// Lerp weight between _currentColor and _targetColor. A value of 1 means the sprite shows the
	/// target colour.
	/// </summary>
	protected float _colorTweenValue = 1;
	
	public float velocityX;
	public GameObject layer;
	public Camera layerCamera;
	public float minY, maxY;
	
	private WindController _windController;
	
	// Use this for initialization
	
	void Start () {
		GameObject wind = GameObject.Find("Wind");
		if(wind != null) {
			_windController = wind.GetComponent<WindController>();
		}
	}
	
	void OnDestroy() {

	}
		
	void Update () {
		if(Singleton<VarManager>.Instance.GetVar<bool>("PHYSICS_PAUSED")) {
			return;
		}
		
		float windfase = 1;
		if(_windController != null) {
			// The wind phase is offset by 0.5 to give the speed multiplier. For example, windfase
			// 0.5 gives a multiplier of 1.0. With no Wind object the multiplier stays at 1.
			windfase = _windController.windfase + 0.5f;
		}
		
		Vector3 position = gameObject.transform.position;
		position.x += windfase * velocityX * Time.deltaTime;
		gameObject.transform.position = position;
	}
	
	public void TweenToColor(Color color, float time = 2) {
		_targetColor = color;
		// The weight is reset to 0 and applied at once, so the sprite snaps to _currentColor
		// before the fade starts.
		_colorTweenValue = 0;
		_UpdateColor();
		Hashtable tweenArgs = new Hashtable();
		tweenArgs.Add("time", time);
		tweenArgs.Add("from", 0);
		tweenArgs.Add("to", 1);
		// The fade runs in real time, so it ignores Time.timeScale.
		tweenArgs.Add("ignoretimescale", true);
		tweenArgs.Add("easetype", "linear");
		tweenArgs.Add("onupdate", "_HandleTweenUpdate");
		tweenArgs.Add("onupdatetarget", this.gameObject);
		tweenArgs.Add("oncomplete", "_HandleTweenComplete");
		tweenArgs.Add("oncompletetarget", this.gameObject);
	  	iTween.ValueTo (gameObject , tweenArgs);
	}
	
	public void SetColor(Color color) {
		_currentColor = color;
		// Current and target are set to the same colour, so any later lerp weight yields this
		// colour until the next TweenToColor.
		_targetColor = color;
		tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
		sprite.color = color;
		_colorTweenValue = 1;
		_UpdateColor();
	}
	
	protected void _HandleTweenUpdate(float val) {
		_colorTweenValue = val;
		_UpdateColor();
	}
	
	protected virtual void _UpdateColor() {
		Color color = Color.Lerp(_currentColor, _targetColor, _colorTweenValue);
		tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
		sprite.color = color;
	}
	
	/// <summary>
	/// Commits the target colour, so a later fade starts from where this one ended.
	/// </summary>
	private void _HandleTweenComplete() {
		_currentColor = _targetColor;
	}
	
}
