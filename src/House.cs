/// <summary>
/// A house that can be built; a house registered without a price costs nothing.
/// </summary>
public class House
{
	public string id;
	public int price;

	public House(string idIn, int priceIn = 0)
	{
		id = idIn;
		price = priceIn;
	}
}
