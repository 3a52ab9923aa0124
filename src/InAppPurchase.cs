/// <summary>
/// A product of the store: its ids and the price text the store gives for it.
/// </summary>
public class InAppPurchase
{
	public string productId { get; private set; }
	public string formattedPrice { get; set; }

	public InAppPurchase(string productIdIn, string itemIdIn, string groupIdIn)
	{
		productId = productIdIn;
	}

	public virtual void Register()
	{
	}

	/// <summary>
	/// Hands the bought product to the player.
	/// </summary>
	public virtual void Deliver()
	{
	}

	/// <summary>
	/// A restore has ended; owned tells whether the store listed this product as bought.
	/// </summary>
	public virtual void Restore(bool owned)
	{
	}
}
