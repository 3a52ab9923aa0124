/*
 * Links VarManager values with PlayerPrefs. RegisterVar remembers a name and at once overwrites
 * the var's registered default with any stored value, so the var must already exist in VarManager.
 * Save writes every remembered var and then flushes, while a changed var with a save event writes
 * only itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps registered vars in PlayerPrefs: a var is loaded back when it is registered and saved at
/// every state change and when the app pauses or quits; a var with a save event is also saved the
/// moment it changes.
/// </summary>
public class SaveDataManager : Singleton<SaveDataManager>
{
	private List<string> _savedVars = new List<string>();
	private bool _listening;

	public void RegisterVar(string varName)
	{
		// The state-change listener is added once, on the first registration, not once per var.
		if (!_listening)
		{
			_listening = true;
			Singleton<EventManager>.Instance.AddEventListener(StateEvent.CHANGE, _HandleSavePoint);
		}

		if (!_savedVars.Contains(varName))
		{
			_savedVars.Add(varName);
		}

		_LoadVar(varName);
	}

	public void RegisterSaveEvent(string varName)
	{
		DelegateEventHandler handler = _HandleVarChanged;

		// This check keeps repeated registration of the same var from adding its listener again.
		if (!Singleton<EventManager>.Instance.HasEventListener(varName, handler))
		{
			Singleton<EventManager>.Instance.AddEventListener(varName, handler);
		}
	}

	public void Save()
	{
		foreach (string varName in _savedVars)
		{
			_SaveVar(varName);
		}

		PlayerPrefs.Save();
	}

	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			Save();
		}
	}

	void OnApplicationQuit()
	{
		Save();
	}

	void OnDestroy()
	{
		if (Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(StateEvent.CHANGE, _HandleSavePoint);
		}
	}

	private void _HandleSavePoint(BaseEvent evt)
	{
		Save();
	}

	private void _HandleVarChanged(BaseEvent evt)
	{
		// The event's type is the var's name, because RegisterSaveEvent listens on an event named
		// after the var.
		_SaveVar(evt.type);
		PlayerPrefs.Save();
	}

	private void _SaveVar(string varName)
	{
		VarManager varManager = Singleton<VarManager>.Instance;

		// A name kept here but unknown to VarManager is skipped, not written.
		if (!varManager.HasVar(varName))
		{
			return;
		}

		System.Type type = varManager.GetVarData(varName).type;

		if (type == typeof(int))
		{
			PlayerPrefs.SetInt(varName, varManager.GetVar<int>(varName));
		}
		else if (type == typeof(bool))
		{
			// Bools are stored as ints: true as 1, false as 0.
			PlayerPrefs.SetInt(varName, varManager.GetVar<bool>(varName) ? 1 : 0);
		}
		else if (type == typeof(float))
		{
			PlayerPrefs.SetFloat(varName, varManager.GetVar<float>(varName));
		}
		else
		{
			// Any other type is stored as its string form, and a null string is stored as empty.
			PlayerPrefs.SetString(varName, varManager.GetVarString(varName) ?? string.Empty);
		}
	}

	private void _LoadVar(string varName)
	{
		VarManager varManager = Singleton<VarManager>.Instance;

		// With no stored key the var keeps its registered default. For example, a new power-up
		// level var stays at 1.
		if (!varManager.HasVar(varName) || !PlayerPrefs.HasKey(varName))
		{
			return;
		}

		System.Type type = varManager.GetVarData(varName).type;

		if (type == typeof(int))
		{
			varManager.SetVar<int>(varName, PlayerPrefs.GetInt(varName));
		}
		else if (type == typeof(bool))
		{
			// Any stored int other than 0 reads back as true.
			varManager.SetVar<bool>(varName, PlayerPrefs.GetInt(varName) != 0);
		}
		else if (type == typeof(float))
		{
			varManager.SetVar<float>(varName, PlayerPrefs.GetFloat(varName));
		}
		else
		{
			varManager.SetVar(varName, (object)PlayerPrefs.GetString(varName));
		}
	}
}
