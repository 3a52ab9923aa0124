/// <summary>
/// Named, typed game variables. VarData&lt;T&gt; holds a value and its previous value, and its
/// Reset and AddToVar both assign through val. VarManager stores the vars by name. Its typed reads
/// and writes use val directly when the type matches; otherwise they convert through
/// Convert.ChangeType and reflection on the val property, so a numeric var can be read or set as
/// another numeric type.
/// </summary>
public class VarData 
{
	private readonly System.Type _type;
	public string varName;
	
	public System.Type type { get { return _type; } }
	
	
	protected VarData(string varNameIn,  System.Type typeIn)
	{
		varName = varNameIn;
		_type = typeIn;
	}
	
	public override string ToString()
	{
		return string.Empty;
	}
	
	public virtual void Reset()
	{
		
	}
}

public class VarDataInt : VarData<int>
{
	public VarDataInt(string varNameIn, int initialValueIn=0) 
		: base(varNameIn,initialValueIn)
	{
	}
}

public class VarData<T> : VarData
{
	public T initialValue;
	private T _previousVal;
	private T _val;
	
	public VarData(string varNameIn, T initialValueIn) 
		: base(varNameIn,typeof(T))
	{ 
		initialValue = initialValueIn;
		_val = initialValue;
	}

	public T val { 
		get { return _val; } 
		set { 
			// The event carries this object, so listeners can read both val and previousVal.
			_previousVal = _val; 
			_val = value; 

			Singleton<EventManager>.Instance.DispatchEvent(new VarEvent<T>(varName, this));
		}
	}
	
	public T previousVal { get { return _previousVal; }}
	
	public override void Reset()
	{
		val = initialValue;
	}
	
	public void AddToVar<VAR_T>(VAR_T diff)
	{
		// Only int and float vars change; for any other T the call does nothing. diff is unboxed
		// as the var's own type, so an int var at 3 with an int diff of 2 becomes 5, but a float
		// diff on an int var throws InvalidCastException.
		if(type == typeof(int))
		{
			val = (T)(object) ((int)(object)val + (int)(object)diff);
		}
		
		if(type == typeof(float))
		{
			val = (T)(object) ((float)(object)val + (float)(object)diff);
		}	
	}
	
	public override string ToString()
	{
		return val.ToString();
	}
}

/// <summary>
/// The game's named variables. Every change goes through VarData.val, so each change dispatches an
/// event named after the var.
/// </summary>
public class VarManager : Singleton<VarManager>
{
	private System.Collections.Generic.Dictionary<string, VarData> _vars = new System.Collections.Generic.Dictionary<string, VarData>();

	public void RegisterVar<T>(VarData<T> varData)
	{
		// Registering an existing name replaces the old var object.
		_vars[varData.varName] = varData;
	}

	public bool HasVar(string varName)
	{
		return _vars.ContainsKey(varName);
	}

	public VarData GetVarData(string varName)
	{
		VarData varData;

		// An unknown name logs a warning and returns null; the typed getters then return default
		// values.
		if (!_vars.TryGetValue(varName, out varData))
		{
			UnityEngine.Debug.LogWarning("VarManager: var not registered: " + varName);
		}

		return varData;
	}

	public T GetVar<T>(string varName)
	{
		VarData varData = GetVarData(varName);

		// An exact type match reads val directly. Otherwise the boxed value is converted, so an
		// int var holding 7 read as float gives 7f; an unknown var gives default(T).
		if (varData is VarData<T>)
		{
			return ((VarData<T>)varData).val;
		}

		object value = _GetValue(varData);

		return value == null ? default(T) : (T)System.Convert.ChangeType(value, typeof(T));
	}

	public float GetVarFloat(string varName)
	{
		object value = _GetValue(GetVarData(varName));

		return value == null ? 0f : System.Convert.ToSingle(value);
	}

	public string GetVarString(string varName)
	{
		object value = _GetValue(GetVarData(varName));

		return value == null ? null : value.ToString();
	}

	public void SetVar<T>(string varName, T value)
	{
		VarData varData;

		// An unknown name is created on the spot with default(T) and then set, so it exists from
		// then on.
		if (!_vars.TryGetValue(varName, out varData))
		{
			UnityEngine.Debug.LogWarning("VarManager: var set before it was registered: " + varName);
			varData = new VarData<T>(varName, default(T));
			_vars[varName] = varData;
		}

		if (varData is VarData<T>)
		{
			((VarData<T>)varData).val = value;
		}
		else
		{
			// A type mismatch falls back to the converting overload: SetVar("X", 2) on a float var
			// stores 2f.
			SetVar(varName, (object)value);
		}
	}

	/// <summary>
	/// Sets a var from a value of any type that converts to the var's own type.
	/// </summary>
	public void SetVar(string varName, object value)
	{
		VarData varData = GetVarData(varName);

		if (varData != null)
		{
			// Conversion uses the invariant culture, so the string "1.5" becomes 1.5 for a float
			// var regardless of locale; the reflected setter still fires the var's event.
			object converted = value == null || varData.type.IsInstanceOfType(value) ? value : System.Convert.ChangeType(value, varData.type, System.Globalization.CultureInfo.InvariantCulture);
			varData.GetType().GetProperty("val").SetValue(varData, converted);
		}
	}

	public void AddToVar<T>(string varName, T diff)
	{
		VarData varData = GetVarData(varName);

		if (varData != null)
		{
			// Reflection calls VarData<T>.AddToVar with the caller's diff type, so the int and
			// float checks there still apply.
			varData.GetType().GetMethod("AddToVar").MakeGenericMethod(typeof(T)).Invoke(varData, new object[] { diff });
		}
	}

	private object _GetValue(VarData varData)
	{
		return varData == null ? null : varData.GetType().GetProperty("val").GetValue(varData);
	}
}
