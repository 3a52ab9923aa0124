/// <summary>
/// A piece of content known by its id.
/// </summary>
public class DataItem
{
	private string _id;

	public DataItem(string id)
	{
		_id = id;
	}

	public string id
	{
		get { return _id; }
	}
}
