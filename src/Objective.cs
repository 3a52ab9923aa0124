using System;

/// <summary>
/// Something the player can reach (Completed) or miss (Failed).
/// </summary>
public class Objective
{
	public event Action<Objective> Completed;
	public event Action<Objective> Failed;

	protected void _Complete()
	{
		if (Completed != null)
		{
			Completed(this);
		}
	}
}
