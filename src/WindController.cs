/*
 * Pushes settled bricks sideways with a wind force. Each physics step casts two horizontal rays at
 * the next rows below the "Height" var, half a unit apart, cycling through 30 rows. For each row
 * it stores the hit brick and the hit point's offset, or clears the row. Every stored brick then
 * gets the current force at its hit point, once per row it fills. The force follows a sine over 7
 * s and is scaled from the "WindForce" var, refreshed on the WindForce event, and applies only in
 * INTRO or GAME while physics is unpaused.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindController : MonoBehaviour
{
	private float _windFase;
	private float _time;
	

	private struct WindForceInfo
	{
		public GameObject brickObject;
		public Vector3 offset;
		
		public WindForceInfo(GameObject brickObjectIn, Vector3 offsetIn) {
			brickObject = brickObjectIn;
			offset = offsetIn;
		}
	}


	//set this to the height of the playable space (y coordinates)
	private static float WIND_AREA_HEIGHT = 15.0f;

	//how much each brick could get knocked, left/right, randomly.
	// total_range / 2 on each side
	private static float WIND_VARIANCE = 1.50f;

	private static float _FASE_DURATION = 7.0f;
	private static int _RAYS_PER_UNIT = 2;

	private float _baseWindForce;
	private float _force;
	private float _forceVariance;
	
	private int _raycastCount;
	private int _currentRaycastIndex;
	private Dictionary<int,WindForceInfo> _windForcePositionMap;
	private int _physicsLayerMask;
	
	
	
	public float windfase { get { return _windFase; } }
	

	// Use this for initialization
	void Start ()
	{
		// 15 units times 2 rays per unit gives 30 rows; at two rays per step, one full sweep takes
		// 15 fixed steps.
		_raycastCount = Mathf.RoundToInt(WIND_AREA_HEIGHT * _RAYS_PER_UNIT);
		_windForcePositionMap = new Dictionary<int, WindForceInfo>();
		_windFase = 0.0f;
		_time = 0.0f;
		_forcePerHit = new Vector3(0.0f, 0.0f, 0.0f);
		// Shifting 1 left by the layer index builds a mask that matches only the "Physical" layer.
		_physicsLayerMask = 1 << LayerMask.NameToLayer("Physical");
		// 1.5 / 2 = 0.75, the amount by which each hit's force dips at the low point of the cycle.
		_forceVariance = WIND_VARIANCE / _RAYS_PER_UNIT;
		
		Singleton<EventManager>.Instance.AddEventListener("WindForce", _HandleWindUpdated);
		_HandleWindUpdated(null);
	}
	private void OnDestroy() {
		if(Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener("WindForce", _HandleWindUpdated);
		}
	}
	
	private Vector3 _forcePerHit;
	void FixedUpdate ()
	{
		if(Singleton<VarManager>.Instance.GetVar<bool>("PHYSICS_PAUSED")) {
			return;
		}
		
		if(Singleton<StateManager>.Instance.state != "INTRO" && Singleton<StateManager>.Instance.state != "GAME") {
			return;
		}
		

		_time += Time.deltaTime;
		// The sine in -1..1 is shifted and halved into 0..1; at _time 1.75 s, a quarter of the 7 s
		// period, the phase is 1.
		_windFase = (Mathf.Sin(_time * Mathf.PI * 2.0f / _FASE_DURATION) + 1.0f) / 2.0f;
		// x runs from _force - variance at phase 0 up to _force at phase 1; with WindForce 4,
		// _force is 2 and x swings between 1.25 and 2.
		_forcePerHit.x = _force - _forceVariance + _forceVariance * _windFase;
		
		
		float baseRaycastY = Singleton<VarManager>.Instance.GetVar<float>("Height");
		float offset = 1.0f / _RAYS_PER_UNIT;

		int raysPerFrame = 2;
		for(int i=0; i<raysPerFrame; i++) {
			// Row index 3 lies 3 * 0.5 = 1.5 units below Height.
			float raycastY = baseRaycastY - (_currentRaycastIndex * offset);
			RaycastHit hit;

			// Each ray starts at x -10, half a unit below its row, at z 5, and travels 20 units to
			// x 10.
			if(Physics.Raycast(new Vector3(-10.0f, raycastY - 0.5f, 5.0f), Vector3.right, out hit, 20.0f, _physicsLayerMask)) {
				Brick brick = WBTools.FindComponentInParent<Brick>(hit.collider.gameObject);
				// Only unfrozen bricks that have already collided receive wind; any other hit
				// clears the row.
				if(brick != null && !brick.frozen && brick.collided) {
					Vector3 hitOffset = hit.point - brick.transform.position;

					// Remove comes before Add because Dictionary.Add throws when the key already
					// exists.
					_windForcePositionMap.Remove(_currentRaycastIndex);
					_windForcePositionMap.Add(_currentRaycastIndex, new WindForceInfo(brick.gameObject, hitOffset));
				} else {
					_windForcePositionMap.Remove(_currentRaycastIndex);
				}
			} else {
				_windForcePositionMap.Remove(_currentRaycastIndex);
			}
			
			_currentRaycastIndex++;
			// The modulo wraps the index from 29 back to 0, so the sweep restarts at Height.
			_currentRaycastIndex = _currentRaycastIndex % _raycastCount;
		}

		// A brick hit on several rows is pushed once for each of them, so bricks that cover more
		// rows get more force.
		foreach(WindForceInfo windForceInfo in _windForcePositionMap.Values) {
			if(windForceInfo.brickObject != null) {
				Vector3 position = windForceInfo.brickObject.transform.position + windForceInfo.offset;
				windForceInfo.brickObject.rigidbody.AddForceAtPosition(_forcePerHit, position);
			}
		}
	}
	private void _HandleWindUpdated(BaseEvent evt) {
		_baseWindForce = Singleton<VarManager>.Instance.GetVar<float>("WindForce");
		// The force is split across the rays per unit; a WindForce of 4 gives 2 per row hit.
		_force = _baseWindForce / _RAYS_PER_UNIT;
	}
}
