// Stand-in for Prime31's AmazonReceipt: the receipt of a purchase made in the Amazon Appstore.
public class AmazonReceipt
{
	public string type;
	public string token;
	public string sku;

	public AmazonReceipt(string type, string token, string sku)
	{
		this.type = type;
		this.token = token;
		this.sku = sku;
	}

	public override string ToString()
	{
		return string.Format("<AmazonReceipt> type: {0}, token: {1}, sku: {2}", type, token, sku);
	}
}
