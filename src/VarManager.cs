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
