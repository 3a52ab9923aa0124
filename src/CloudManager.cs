/*
 * Spawns clouds on a background parallax layer and keeps them cycling across the screen, but only
 * while the HIGH_QUALITY var is true. Start subscribes to four events and looks up the layer and
 * camera that every cloud uses, then builds the first set of clouds. Game resets and quality
 * changes destroy all clouds and rebuild them. A MAIN to INTRO state change adds two more
 * off-screen clouds. Tower level changes fade every cloud to that level's colour. Update moves any
 * cloud that has drifted past the right edge back to the left edge at a fresh random height.
 */
using UnityEngine;
using System.Collections;

public class CloudManager : MonoBehaviour {
	
	private GameObject _cloudLayerBack2;			//GameObject that is the background Cloud Layer
	private GameObject _cloudCameraBack2;			//Camera that is in the same parallax tree as Cloud Layer
	
	//Color changes
	
	private Color[] _foregroundColors = {
		new Color (0xD4/255f, 0xE2/255f, 0xF5/255f),		//no change
	};
	
	/// <summary>
	/// Indexed by tower level through _currentColorIndex. It is also used for the colour of each
	/// newly created cloud.
	/// </summary>
	private Color[] _backgroundColors = {
		new Color (0xD4/255f, 0xE2/255f, 0xF5/255f),		//no change
	};
	
	private int _currentColorIndex = 0;
	
	/// <summary>
	/// Owned cloud GameObjects; _Reset destroys all of them.
	/// </summary>
	private ArrayList _clouds;
	
	
	void Start () {
		
		Singleton<EventManager>.Instance.AddEventListener("TowerLevel", _HandleTowerLevelChange);
		Singleton<EventManager>.Instance.AddEventListener(StateEvent.CHANGE, _HandleStateChange);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.RESET_GAME, _HandleResetGame);
		Singleton<EventManager>.Instance.AddEventListener("HIGH_QUALITY", _HandleQualityChanged);
		
		_clouds = new ArrayList();
		_cloudLayerBack2 = GameObject.Find("BackgroundParallax/CloudBack2/CloudLayerBack2");
		_cloudCameraBack2 = GameObject.Find("BackgroundParallax/ParallaxCameraContainer/CloudParallaxCameraBack2");
		
		// Runs after the layer and camera lookups, because _CreateClouds reads both of them.
		_Reset();
	}
	
	/// <summary>
	/// Clears all clouds and the colour index, then creates five clouds (indices 0 to 4) in high
	/// quality. Otherwise it deactivates the manager, which stops Update. The event listeners are
	/// not removed here.
	/// </summary>
	void _Reset() {
		_currentColorIndex = 0;
		if(_clouds != null) {
			foreach(GameObject cloud in _clouds) {
				Destroy(cloud);
			}
		}
		_clouds = new ArrayList();
		
		if(Singleton<VarManager>.Instance.GetVar<bool>("HIGH_QUALITY")) {
			gameObject.SetActive(true);
			_CreateClouds(0, 5);
		}
		else {
			gameObject.SetActive(false);	
		}
	}
	
	void _CreateClouds(int min, int max) {
		for(int i=min;i<max;++i) {
			// Prefab names cycle through Cloud1 to Cloud11. For example, i = 12 gives 12 % 11 + 1
			// = 2, which loads Cloud2.
			GameObject cloudPrefab = Resources.Load("Game/Clouds/Cloud" + (i%11+1), typeof(GameObject)) as GameObject;
			GameObject cloud = Instantiate(cloudPrefab, new Vector3(), Quaternion.identity) as GameObject;
			CloudBehaviour cloudBehaviour = cloud.GetComponent<CloudBehaviour>();
			float speed = 0;
			Vector3 pos = new Vector3();
			speed = Random.Range(0.5f, 1f);
			cloudBehaviour.minY = 0.3f;
			cloudBehaviour.maxY = 1.3f;
			cloudBehaviour.layer = _cloudLayerBack2;
			cloudBehaviour.layerCamera = _cloudCameraBack2.GetComponent<Camera>();
			cloudBehaviour.SetColor(_backgroundColors[_currentColorIndex]);
			
			// X is random across the camera's pixel width. Y is random between 0.3 and 1.3 of the
			// screen top. For example, with pixelRect.y 0 and height 600, y falls between 180 and
			// 780, so a cloud can start above the visible area.
			pos = cloudBehaviour.layerCamera.ScreenToWorldPoint(new Vector3(Random.Range(0, cloudBehaviour.layerCamera.pixelRect.x + cloudBehaviour.layerCamera.pixelWidth),
				Random.Range((cloudBehaviour.layerCamera.pixelRect.y + cloudBehaviour.layerCamera.pixelHeight) * cloudBehaviour.minY, (cloudBehaviour.layerCamera.pixelRect.y + cloudBehaviour.layerCamera.pixelHeight) * cloudBehaviour.maxY),
				cloudBehaviour.layerCamera.nearClipPlane));
			
			// A positive z marks a cloud as background in _HandleTowerLevelChange.
			pos.z = 1;
			cloudBehaviour.velocityX = speed;			
			// The cloud takes the parallax layer's render layer and is parented to it, so it moves
			// with that layer.
			cloud.layer = cloudBehaviour.layer.layer;
			cloud.transform.parent = cloudBehaviour.layer.transform;
			//if more than 1, cloud has to start outside the screen
			if(min>0) {
				pos.x -= 4 * cloud.renderer.bounds.size.x;
			}
			cloud.transform.position = pos;
			
			_clouds.Add(cloud);
		}
	}
	
	void OnDestroy() {
	
		if(Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener("TowerLevel", _HandleTowerLevelChange);
			Singleton<EventManager>.Instance.RemoveEventListener(StateEvent.CHANGE, _HandleStateChange);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.RESET_GAME, _HandleResetGame);
			Singleton<EventManager>.Instance.RemoveEventListener("HIGH_QUALITY", _HandleQualityChanged);
		}
	}

	void _HandleResetGame(BaseEvent evt) {
		_Reset();
	}
	
	void _HandleTowerLevelChange(BaseEvent evt) {
		// A level without its own colour keeps the current index, so later clouds can still use it
		// in SetColor. Only 0 is valid with one colour.
		int towerLevel = Singleton<VarManager>.Instance.GetVar<int>("TowerLevel");
		if(towerLevel < 0 || towerLevel >= _backgroundColors.Length) {
			return;
		}
		_currentColorIndex = towerLevel;
		foreach(GameObject cloud in _clouds) {
			Vector3 position = cloud.transform.position;
			CloudBehaviour script = cloud.GetComponent<CloudBehaviour>();
			//If it is background, Z != 0
			if(position.z > 0) {
				script.TweenToColor(_backgroundColors[_currentColorIndex], 2f);
			} else {
				script.TweenToColor(_foregroundColors[_currentColorIndex], 2f);
			}
		}
	}
	
	void _HandleStateChange(BaseEvent evt) {
		if(Singleton<VarManager>.Instance.GetVar<bool>("HIGH_QUALITY")) {
			string curState = (evt as StateEvent).stateName;
			string prevState = (evt as StateEvent).prevStateName;
			//Create more clouds when starting the game
			if(curState == "INTRO" && prevState == "MAIN") {
				// Creates indices 6 and 7, which load Cloud7 and Cloud8. Because min is above 0,
				// both start shifted left of their random spot.
				_CreateClouds(6, 8);
			}	
		}
	}
	
	void Update() {
		//Check if there are clouds out of screen and repack them
		foreach(GameObject cloud in _clouds) {
			CloudBehaviour behaviour = cloud.GetComponent<CloudBehaviour>();
			Camera parentCamera = behaviour.layerCamera;
			// Converts the camera's right pixel edge to world space to get the right screen
			// border.
			Vector3 rightBorder = parentCamera.ScreenToWorldPoint(new Vector3(parentCamera.pixelRect.x + parentCamera.pixelWidth, 0, parentCamera.nearClipPlane));
			Vector3 cloudPosition = cloud.transform.position;
			// A cloud wraps only once its centre is more than half its width past the border, that
			// is, once it is fully off the right side.
			if(cloudPosition.x > rightBorder.x + cloud.renderer.bounds.size.x/2) {
				// Screen x 0 is the left edge. Subtracting half the width places the cloud just
				// off-screen to the left. The new height is random in the same minY to maxY band
				// used at creation.
				Vector3 pos = parentCamera.ScreenToWorldPoint(new Vector3(0, 
					Random.Range((behaviour.layerCamera.pixelRect.y + behaviour.layerCamera.pixelHeight) * behaviour.minY, (behaviour.layerCamera.pixelRect.y + behaviour.layerCamera.pixelHeight) * behaviour.maxY), 
					parentCamera.nearClipPlane));
				pos.z = 10;
				pos.x -= cloud.renderer.bounds.size.x/2;
				cloud.transform.position = pos;
			}
		}
	}
	
	void _HandleQualityChanged(BaseEvent e) {
		_Reset();
	}
	
}
