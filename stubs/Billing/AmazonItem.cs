// Stand-in for Prime31's AmazonItem: a product as the Amazon Appstore lists it.
public class AmazonItem
{
	public string sku;
}
