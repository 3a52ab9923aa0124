using System.Collections.Generic;

/// <summary>
/// Holds the registered houses in registration order.
/// </summary>
public class HouseManager : Singleton<HouseManager>
{
	private List<House> _houses = new List<House>();

	/// <summary>
	/// The houses themselves come from InitHousesCommand, which runs first; they need no more set-up.
	/// </summary>
	public void Init()
	{
	}

	public void RegisterHouse(House house)
	{
		_houses.Add(house);
	}
}
