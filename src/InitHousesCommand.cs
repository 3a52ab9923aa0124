/// <summary>
/// Creates six House objects and registers them with HouseManager. Each has an id, and all but
/// BUNGALOW also get a number.
/// </summary>
public class InitHousesCommand : AbstractCommand
{
	

	public InitHousesCommand()
	{
	}
	
	public override void Execute()
	{
		House bungalow = new House("BUNGALOW");
		House ministry = new House("MINISTRY",15000);
		House castle = new House("CASTLE",50000);
		House potOfGold = new House("POT_OF_GOLD",100000);
		House cloudCastle = new House("CLOUD_CASTLE",200000);
		House ruins = new House("RUINS",1000);
		
		Singleton<HouseManager>.Instance.RegisterHouse(bungalow);
		Singleton<HouseManager>.Instance.RegisterHouse(ministry);
		Singleton<HouseManager>.Instance.RegisterHouse(castle);
		Singleton<HouseManager>.Instance.RegisterHouse(potOfGold);
		Singleton<HouseManager>.Instance.RegisterHouse(cloudCastle);
		// RUINS is registered last although its number, 1000, is the smallest, so registration
		// order follows this list, not the numbers.
		Singleton<HouseManager>.Instance.RegisterHouse(ruins);
	}
}
