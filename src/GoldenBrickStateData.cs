/// <summary>
/// Data of a brick's GOLDEN state: the golden brick power-up's level.
/// </summary>
public class GoldenBrickStateData
{
	public int level;

	public GoldenBrickStateData(int level)
	{
		this.level = level;
	}
}
