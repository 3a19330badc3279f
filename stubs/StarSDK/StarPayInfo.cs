// Stand-in for the channel SDK's StarPayInfo (com.pelsalio.starsdk): what a purchase asks to pay.
namespace com.pelsalio.starsdk
{
	public class StarPayInfo
	{
		public string fpid;
		public string cporderid;
		public string openid;
		public string price;
		public string productInfo;
		public string productName;
		public string userId;
		public string userLv;
		public string userName;
		public string userServerId;
		public string userServerName;
		public string userSpar;
		public string userVipLv;
		public string userPartyName;
		public string extra;
		public string sparName;
		public bool isTestServer;
	}
}
