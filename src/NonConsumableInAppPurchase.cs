/// <summary>
/// A product bought once for good: owning it is the saved bool var named after the product id.
/// </summary>
public class NonConsumableInAppPurchase : InAppPurchase
{
	public NonConsumableInAppPurchase(string productIdIn, string itemIdIn, string groupIdIn) : base(productIdIn, itemIdIn, groupIdIn)
	{
	}

	public override void Register()
	{
		Singleton<VarManager>.Instance.RegisterVar<bool>(new VarData<bool>(productId, false));
		Singleton<SaveDataManager>.Instance.RegisterVar(productId);
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent(productId);
	}

	public override void Deliver()
	{
		Singleton<VarManager>.Instance.SetVar<bool>(productId, true);
	}

	public override void Restore(bool owned)
	{
		// Set even when nothing changes, so listeners to the var hear that the restore has ended.
		Singleton<VarManager>.Instance.SetVar<bool>(productId, owned || Singleton<VarManager>.Instance.GetVar<bool>(productId));
	}
}
