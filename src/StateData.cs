/// <summary>
/// Empty data class with only a default constructor.
/// </summary>
public class StateData 
{
	public StateData()
	{
	}
}
