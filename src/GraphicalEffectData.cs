using System;

/// <summary>
/// Settings of a graphical effect of type T on named groups: makes a new effect and sets it up
/// before every start.
/// </summary>
public class GraphicalEffectData<T> where T : GraphicalEffect
{
	public string[] groupNames;
	public bool overrideCurrentEffect;

	public GraphicalEffectData(string[] groupNames, bool overrideCurrentEffect)
	{
		this.groupNames = groupNames;
		this.overrideCurrentEffect = overrideCurrentEffect;
	}

	public T CreateEffect()
	{
		T effect = (T)Activator.CreateInstance(typeof(T));
		_InitEffect(effect);
		return effect;
	}

	protected virtual void _InitEffect(Effect effect)
	{
	}
}
