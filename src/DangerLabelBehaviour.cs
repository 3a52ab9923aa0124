/*
 * A GUI label that follows a falling brick. It projects the brick through the main camera onto the
 * GUI camera, clamped to a fixed box. Its marker appears 0.4 s after tracking starts. When the
 * brick stops falling or is gone, it destroys itself and decrements brickManager.labelCount, so
 * the creator must assign brickManager and brick.
 */
using UnityEngine;

public class DangerLabelBehaviour : MonoBehaviour
{
	private Brick _brick;
	private GameObject _dangerMarker;
	
	[HideInInspector]public BrickManager brickManager;
	
	private Camera _guiCamera;
	
	
	// Use this for initialization
	void Start ()
	{
		transform.localPosition = new Vector3 (0, 25, 0);
		transform.localScale = new Vector3 (1, 1, 1);
		_guiCamera = GameObject.Find ("GuiCamera").camera;
		
		_dangerMarker = WBTools.FindChildByName (gameObject, "DangerMarker");
		_dangerMarker.SetActive(false);

		if (_brick != null) {
			_SetPosition ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(_brick != null) {
			if(!_dangerMarker.activeSelf) {
				// Runs every frame until the marker is active, so several identical invokes can be
				// pending. OnDestroy cancels them.
				Invoke("_ShowDangerMarker", 0.4f);
			}
			
			_SetPosition ();
			//Remove label on death
			if(_brick.IsFalling() == false) {
				brickManager.labelCount--;
				// Clears the brick's flag so that it can receive a new label later.
				_brick.hasLabel = false;
				Destroy (gameObject);
			}
		} else {
			brickManager.labelCount--;
			Destroy (gameObject);	
		}
	}
	
	void _ShowDangerMarker() {
		_dangerMarker.SetActive(true);
	}
	
	void OnDestroy() {

		CancelInvoke("_ShowDangerMarker");
	}
	
	
	[HideInInspector]
	public Brick brick {
		set {
			_brick = value;
		}
		get {
			return _brick;
		}
	}
	
	private void _SetPosition() {
		Vector3 tempScreenPos = Camera.main.WorldToScreenPoint(new Vector3(_brick.transform.position.x, _brick.transform.position.y, Camera.main.nearClipPlane));
		Vector3 tempWorldPos = _guiCamera.ScreenToWorldPoint(tempScreenPos);
		// Clamps y to at least -0.99 and x to the range -0.6 to 0.6 in GUI world units, which
		// keeps the label inside that box.
		if(tempWorldPos.y < -0.99f) {
			tempWorldPos.y = -0.99f;
		}
		if(tempWorldPos.x < -0.6f) {
			tempWorldPos.x = -0.6f;
		} else if(tempWorldPos.x > 0.6f) {
			tempWorldPos.x = 0.6f;
		}
		transform.position = tempWorldPos;
	}
}
