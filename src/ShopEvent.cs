/// <summary>
/// A purchase event that carries the currency and amount as strings beside the optional BaseEvent
/// data.
/// </summary>
public class ShopEvent : BaseEvent {

	public static string PURCHASE = "PURCHASE";

    public string currency;
    public string amount;

    public ShopEvent(string eventTypeIn, string currencyIn, string amountIn, object dataIn = null): base (eventTypeIn, dataIn) {
        this.currency = currencyIn;
        this.amount = amountIn;
    }
}
