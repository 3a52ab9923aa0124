using UnityEngine;

/// <summary>
/// Shows the picked var: _SetValue gets its value at start and on every change, unless
/// _ignoreEvents is set.
/// </summary>
public class UIVarOutput : MonoBehaviour
{
	public VarPicker varPicker;

	protected bool _ignoreEvents;

	private string _varName;

	private void Start()
	{
		_Init();
	}

	private void OnDestroy()
	{
		_Cleanup();
	}

	protected virtual void _Init()
	{
		_varName = varPicker.selected;
		Singleton<EventManager>.Instance.AddEventListener(_varName, _HandleVarChanged);
		_SetValue(Singleton<VarManager>.Instance.GetVarFloat(_varName));
	}

	protected virtual void _Cleanup()
	{
		if (_varName != null && Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(_varName, _HandleVarChanged);
		}
	}

	protected virtual void _SetValue(float val)
	{
	}

	private void _HandleVarChanged(BaseEvent evt)
	{
		if (!_ignoreEvents)
		{
			_SetValue(Singleton<VarManager>.Instance.GetVarFloat(_varName));
		}
	}
}
