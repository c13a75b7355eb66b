// Stand-in for Prime31's Google IAB plugin: GooglePurchase (one purchase as the store reports it).
public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased = 0, Canceled = 1, Refunded = 2 }

	public string orderId;
	public string productId;
	public string developerPayload;
	public string type;
	public GooglePurchaseState purchaseState;
	public string signature;

	public override string ToString()
	{
		return string.Format("<GooglePurchase> productId: {0}, state: {1}, orderId: {2}, payload: {3}",
			productId, purchaseState, orderId, developerPayload);
	}
}
