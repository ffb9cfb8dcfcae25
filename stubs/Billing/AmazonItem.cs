// Stand-in for Prime31's AmazonItem: a product as the Amazon Appstore lists it.
public class AmazonItem
{
	public string sku;
	public string title;
	public string price;
	public string description;

	public AmazonItem(string sku, string title, string price, string description)
	{
		this.sku = sku;
		this.title = title;
		this.price = price;
		this.description = description;
	}

	public override string ToString()
	{
		return string.Format("<AmazonItem> sku: {0}, title: {1}, price: {2}, description: {3}", sku, title, price, description);
	}
}
