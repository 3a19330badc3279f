// Stand-in for the channel SDK's StarSkuDetail (com.pelsalio.starsdk): a product as the store lists it.
namespace com.pelsalio.starsdk
{
	public class StarSkuDetail
	{
		public string fpid;
		public string productName;
		public string productInfo;
		public string price;
		public string currency;
		public string price_info;
	}
}
