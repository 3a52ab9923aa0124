// Stand-in for the in-app billing plugin's product details: the product id and its price text.
public class InAppBillingProduct
{
	public string productId;
	public string price;

	public InAppBillingProduct(string productId, string price)
	{
		this.productId = productId;
		this.price = price;
	}
}
