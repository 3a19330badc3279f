// Stand-in for the channel SDK's StarExtendDataInfo (global namespace, as Charge and MissionResetName use it unqualified): player data reported to the channel.
public class StarExtendDataInfo
{
	public const string Type_EnterGame = "EnterGame";
	public const string Type_CreateRole = "CreateRole";
	public const string Type_Tutorial = "Tutorial";
	public const string Type_OpenCharge = "OpenCharge";

	public string type;
	public string userId;
	public string userLv;
	public string userName;
	public string userServerId;
	public string userServerName;
	public string userVipLv;
	public string userSpar;
	public string userCreateT;
	public string purchase_price;
	public string sparName;
	public bool isTestServer;
	public int professionid;
	public string profession;
	public string gender;
	public int power;
	public int userPartyId;
	public string userPartyName;
	public int partyroleid;
	public string partyrolename;
	public string friendlist;
}
