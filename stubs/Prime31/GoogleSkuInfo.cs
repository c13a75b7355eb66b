// Stand-in for Prime31's Google IAB plugin: GoogleSkuInfo (one product's store listing).
public class GoogleSkuInfo
{
	public string title;
	public string price;
	public string type;
	public string description;
	public string productId;

	public override string ToString()
	{
		return string.Format("<GoogleSkuInfo> productId: {0}, title: {1}, price: {2}", productId, title, price);
	}
}
