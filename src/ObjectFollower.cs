using UnityEngine;

/// <summary>
/// Keeps a GUI object over a world object: the target's point (plus the world offset) is mapped
/// through the world and GUI cameras each frame, then the GUI offset is added.
/// </summary>
public class ObjectFollower : MonoBehaviour
{
	private GameObject _target;
	private Vector3 _targetOffset;
	private Vector3 _offset;

	public void FollowObject(GameObject target, Vector3 targetOffset, Vector3 offset)
	{
		_target = target;
		_targetOffset = targetOffset;
		_offset = offset;
		LateUpdate();
	}

	void LateUpdate()
	{
		if (_target == null) {
			return;
		}
		Vector3 position = _target.transform.position + _targetOffset;
		GameObject guiCameraObject = GameObject.Find("GUI/GuiCamera");
		if (Camera.main != null && guiCameraObject != null) {
			position = guiCameraObject.GetComponent<Camera>().ScreenToWorldPoint(Camera.main.WorldToScreenPoint(position));
		}
		position += _offset;
		position.z = transform.position.z;
		transform.position = position;
	}
}
