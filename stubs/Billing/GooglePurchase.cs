// Stand-in for Prime31's GooglePurchase: one purchase made in the Google Play store.
public class GooglePurchase
{
	/// <summary>
	/// Holds only four of the plugin's purchase fields.
	/// </summary>
	public string orderId { get; private set; }
	public string productId { get; private set; }
	public string originalJson { get; private set; }
	public string signature { get; private set; }

	public GooglePurchase(string orderId, string productId, string originalJson, string signature)
	{
		this.orderId = orderId;
		this.productId = productId;
		this.originalJson = originalJson;
		this.signature = signature;
	}

	public override string ToString()
	{
		return string.Format("<GooglePurchase> orderId: {0}, productId: {1}, signature: {2}, json: {3}", orderId, productId, signature, originalJson);
	}
}
