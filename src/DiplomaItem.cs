/// <summary>
/// The diploma at the bottom of a world's list: the world's levels passed and its seal.
/// </summary>
public class DiplomaItem : MenuDataItem
{
	public string worldId;

	public DiplomaItem(string worldIdIn, string idIn) : base(idIn)
	{
		worldId = worldIdIn;
	}
}
