// Stand-in for Prime31's GoogleSkuInfo: a product as the Google Play store lists it.
public class GoogleSkuInfo
{
	public string productId { get; private set; }
	public string title { get; private set; }
	public string price { get; private set; }
	public string description { get; private set; }

	public GoogleSkuInfo(string productId, string title, string price, string description)
	{
		this.productId = productId;
		this.title = title;
		this.price = price;
		this.description = description;
	}

	public override string ToString()
	{
		return string.Format("<GoogleSkuInfo> productId: {0}, title: {1}, price: {2}, description: {3}", productId, title, price, description);
	}
}
