/// <summary>
/// Reads a shop purchase: sets its currency and amount as parameters and appends the bought item
/// (the event's data) to the event's name. Drops any other event.
/// </summary>
public class AnalyticsShopEventParser : IAnalyticsEventParser
{
	private string _currencyParameter;
	private string _amountParameter;

	public AnalyticsShopEventParser(string currencyParameter, string amountParameter)
	{
		_currencyParameter = currencyParameter;
		_amountParameter = amountParameter;
	}

	public bool Parse(BaseEvent gameEvent, AnalyticsEvent analyticsEvent)
	{
		ShopEvent shopEvent = gameEvent as ShopEvent;
		if(shopEvent == null)
		{
			return false;
		}

		analyticsEvent.SetParameter(_currencyParameter, shopEvent.currency);
		analyticsEvent.SetParameter(_amountParameter, shopEvent.amount);
		if(shopEvent.data != null)
		{
			analyticsEvent.name += shopEvent.data.ToString();
		}
		return true;
	}
}
