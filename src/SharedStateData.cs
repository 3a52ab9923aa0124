/*
 * Base for data shared among state controllers; Cleanup does nothing here.
 */
using UnityEngine;

public class SharedStateData  
{
	public SharedStateData()
	{
	}
	
	public virtual void Cleanup(bool natural)
	{
		
	}
}
