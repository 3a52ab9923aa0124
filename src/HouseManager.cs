/// <summary>
/// The houses. (Minimal, so that the content starts: registering and buying houses comes with the
/// shop.)
/// </summary>
public class HouseManager : Singleton<HouseManager>
{
	public void Init()
	{
	}
}
