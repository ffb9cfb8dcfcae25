/// <summary>
/// One store product as the bank shows it: the defaults until the store answers, then the
/// store's own title and formatted price.
/// </summary>
public class IAPProduct
{
	public string productId;
	public string title;
	public string price;

	public IAPProduct()
	{
	}

	public IAPProduct(GoogleSkuInfo iSkuInfo)
	{
		productId = iSkuInfo.productId;
		title = iSkuInfo.title;
		price = iSkuInfo.price;
	}

	public override string ToString()
	{
		return productId + ": " + title + " (" + price + ")";
	}
}
