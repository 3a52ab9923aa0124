using System;
using UnityEngine;

/// <summary>
/// Moves its object to a local position when the state becomes one of its states, or when asked
/// by label; a hiding movement can switch the object off once it arrives.
/// </summary>
public class StateChangeMovement : MonoBehaviour
{
	public string label;
	public string[] states = new string[0];
	public Vector3 targetPosition;
	public float time = 0.3f;
	public float delay;
	public bool deactivateAtTarget;

	public event Action<StateChangeMovement> movementComplete;

	private bool _moving;
	private float _elapsed;
	private Vector3 _from;

	public static void MoveExternal(GameObject target, string label, bool instant)
	{
		foreach (StateChangeMovement movement in target.GetComponents<StateChangeMovement>())
		{
			if (movement.label == label)
			{
				movement.Move(instant);
			}
		}
	}

	public bool atTargetPos
	{
		get { return !_moving && transform.localPosition == targetPosition; }
	}

	public void Move(bool instant)
	{
		// Only one movement of an object runs at a time: the latest wins.
		foreach (StateChangeMovement other in GetComponents<StateChangeMovement>())
		{
			other._moving = false;
		}

		if (instant || (deactivateAtTarget && !gameObject.activeSelf))
		{
			transform.localPosition = targetPosition;
			_Finish();
			return;
		}

		gameObject.SetActive(true);
		_from = transform.localPosition;
		_elapsed = 0f;
		_moving = true;
	}

	private void Awake()
	{
		Singleton<EventManager>.Instance.AddEventListener(StateEvent.CHANGE, _HandleStateChange);
	}

	private void OnDestroy()
	{
		if (Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(StateEvent.CHANGE, _HandleStateChange);
		}
	}

	private void Update()
	{
		if (!_moving)
		{
			return;
		}

		_elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01((_elapsed - delay) / time) : (_elapsed >= delay ? 1f : 0f);
		// Ease out: fast start, soft arrival.
		transform.localPosition = Vector3.Lerp(_from, targetPosition, 1f - (1f - t) * (1f - t));
		if (t >= 1f)
		{
			_Finish();
		}
	}

	private void _Finish()
	{
		_moving = false;
		if (deactivateAtTarget)
		{
			gameObject.SetActive(false);
		}
		else if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		if (movementComplete != null)
		{
			movementComplete(this);
		}
	}

	private void _HandleStateChange(BaseEvent evt)
	{
		if (Array.IndexOf(states, ((StateEvent)evt).stateName) >= 0)
		{
			Move(false);
		}
	}
}
