/*
 * Connects the game to a native platform SDK through a single persistent component that handles
 * startup, login, logout, product lookup and payment. Awake keeps one instance, reads the channel
 * ID, starts SDK init and passes the names of handler methods on this component as strings. The
 * SDK reports back through InitSucceed, LoginSucceed, LogoutSucceed, GetSkuSucceed,
 * PurchaseSucceed and PurchaseCanceled, so renaming any of them means updating those strings.
 * Static flags (inited, isLogin, isPaying, isLogOut) carry state between calls and callbacks.
 * Login does nothing until InitSucceed has set inited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.pelsalio.starsdk;
using com.pelsalio.starutil;

public class VelvaRaSDK : MonoBehaviour
{
		public static bool inited;
		public static bool isLogOut;
		public static bool isLogin;
		public static bool isPaying;
		public static SDKConnector SDKConnect;

		private static VelvaRaSDK _instance;
		/// <summary>
		/// Shared by init and pay: each call replaces it, so the last caller receives the next init
		/// or purchase result.
		/// </summary>
		private Action<string> callBack;
		private Action<string> loginCallback;
		/// <summary>
		/// Holds the order from the last _pay; PurchaseSucceed reads its price, which is only set
		/// once _pay has run.
		/// </summary>
		private StarPayInfo spi;
		private bool isInStart;
		private bool isInPause;
		private bool isInFocus;
		/// <summary>
		/// Set by logout, read by LogoutSucceed, then reset to true there, so a value of false
		/// lasts for one logout only.
		/// </summary>
		public static bool loadCover = true;
		public static int ChannelID = 1;

		public static VelvaRaSDK Instance {
				get { return _instance; }
		}

		public void setLoginCallback (Action<string> callBack)
		{
				loginCallback = callBack;
		}

		/// <summary>
		/// Keeps the first instance and destroys any later duplicate before it touches shared
		/// state. The object is always renamed to "VelvaRaSDK", and SDKConnector must be on the
		/// same object or SDKConnect is null.
		/// </summary>
		void Awake ()
		{
				gameObject.name = "VelvaRaSDK";
				if (_instance != null && _instance != this) {
						Destroy (gameObject);
						return;
				} else {
						_instance = this;
						DontDestroyOnLoad (gameObject);
						string cid = StarUtil.GetMeta ("SJSH_Config", "SJSH_CHANNELID");
						// The bracketed placeholder means the channel was not configured, so
						// ChannelID stays 1; any other value must be an integer or int.Parse
						// throws.
						if (cid != "[SJSH_CHANNELID]") {
								ChannelID = int.Parse (cid);
						}
						SDKConnect = gameObject.GetComponent<SDKConnector> ();
						SDKConnector.serverURL = ServerConfig.authURL;
						// Passes a null callback, so only InitSucceed's own handling runs for this
						// first init.
						init (null);
				}
		}

		public void init (Action<string> callBack)
		{
				this.callBack = callBack;
				SDKConnect.StarSDKInit ("InitSucceed", "LogoutSucceed", "doExit");
		}

		/// <summary>
		/// Quietly does nothing before init succeeds. With the default type, the SDK login opens
		/// only if the connector's IsShowSDKLogin is set; any explicit type always opens it.
		/// </summary>
		public void login (string type = "LoginType_None")
		{
				if (!inited) {
						return;
				}
				if (SDKConnect.IsShowSDKLogin || type != "LoginType_None") {
						SDKConnect.StarSDKLogin ("LoginSucceed", type);
				}
		}

		public void logout (bool lCover = true)
		{
				isLogOut = true;
				loadCover = lCover;
				SDKConnect.StarSDKLogout ("LogoutSucceed");
		}

		/// <summary>
		/// Sends every charge item's fpid, in list order, to the SDK; GetSkuSucceed later applies
		/// the returned details.
		/// </summary>
		public void getSku ()
		{
				List<Base_charge> list = DataPort.charge.GetListBaseCharge ();
				int n;
				int max = list.Count;
				var array = new List<string> ();
				for (n=0; n<max; n++) {
						array.Add (list [n].fpid);
				}
				SDKConnect.StarSDKGetSkuDetail (array.ToArray (), "GetSkuSucceed");
		}

		private void DelayLoadingHide ()
		{ 
				SocketController.hideLoading ();
		}

		/// <summary>
		/// The loading indicator is hidden after one second whatever happens next. When the
		/// connector is not in SDK mode, no request is made and callBack2 gets (false, id).
		/// </summary>
		public void pay (int id, string fpid, string price, string productInfo, string productName, Action<string> callBack, Action<bool,int> callBack2)
		{
				SocketController.showLoading ();
				this.Invoke ("DelayLoadingHide", 1);
				this.callBack = callBack;
				
				Debug.Log ("GameConfig.canStarCharge:" + GameConfig.canStarCharge);
				Debug.LogError (ServerConfig.payURL + "?uid=" + UserVO.uid + "&fpid=" + fpid);
				bool isStarSDK=SDKConnect.IsSDK;
				if (isStarSDK) {
						StartCoroutine (_pay (id, fpid, price, productInfo, productName, callBack, callBack2));
						return;
				}
				
				if (callBack2 != null) {
						callBack2 (false, id);
				}
		}

		/// <summary>
		/// Asks the pay server for an order ID, using the session key and channel, before the SDK
		/// payment opens. Transport errors and server errors are both shown as a "payerr:" dialog,
		/// and callBack2 is not called on this path.
		/// </summary>
		public IEnumerator _pay (int id, string fpid, string price, string productInfo, string productName, Action<string> callBack, Action<bool,int> callBack2)
		{
				Debug.LogError ("_pay -------------------------");
				WWW www = new WWW (ServerConfig.payURL + "?uid=" + UserVO.uid + "&sessionkey=" + UserVO.dsessionkey + "&fpid=" + fpid + "&channelid=" + ChannelID);

				yield return www;
				Debug.Log ("_pay2 -------------------------");
				if (www.error == null) {
						
						SDK.WWWFinished (www, delegate(Dictionary<string, object> data) {
								Debug.LogError ("Sus -------------------------");
								// isPaying stays true until a purchase callback arrives or a focus
								// event clears it.
								isPaying = true;
								spi = new StarPayInfo ();
								Debug.LogError ("data:" + data ["id"].ToString ());
								spi.fpid = fpid;
								// The server's "id" becomes the order ID; the SDK payment uses it
								// together with the current user and zone fields.
								spi.cporderid = data ["id"].ToString ();
								spi.openid = SDKConnector.openid;
								spi.price = price;
								spi.productInfo = productInfo;
								spi.productName = productName;
								var u = DataPort.user.GetUser ();

								spi.userId = u.uid.ToString ();
								spi.userLv = u.lv.ToString ();
								spi.userName = u.name;
								spi.userServerId = UserVO.zoneid;
								spi.userServerName = UserVO.zoneid;
								spi.userSpar = u.spar.ToString ();
								spi.userVipLv = u.vip.ToString ();
								spi.userPartyName = LanguageCoverData.GetCover (Cover.PARTY_GUILD);
								spi.extra = String.Empty;
								spi.sparName = LanguageCoverData.GetCover (Cover.LABEL_SPAR);
								spi.isTestServer = GameConfig.testServer;
								SDKConnect.StarSDKPay (spi, "PurchaseSucceed", "PurchaseCanceled", GameConfig.canStarCharge);
						}, delegate(Dictionary<string, object> err) {
								if (err.ContainsKey ("msg")) {
										DataPort.tip.ViewDialog ("payerr:" + err ["msg"]);
								}
						});
				} else {
						DataPort.tip.ViewDialog ("payerr:" + www.error);
				}
		}

		/// <summary>
		/// Skips the report entirely when no user is loaded. Role, guild and friend fields are
		/// filled in only once a role exists; other fields keep their defaults.
		/// </summary>
		public void submitLogin (string type, string purchase_price = "")
		{
				User u = DataPort.user.GetUser ();
				
				if (u == null) {
						return;
				}
				
				StarExtendDataInfo dataInfo = new StarExtendDataInfo ();
				dataInfo.type = type;
				dataInfo.userId = u.uid.ToString ();
				dataInfo.userLv = u.lv.ToString ();
				dataInfo.userName = u.name;
				dataInfo.userServerId = UserVO.zoneid;
				dataInfo.userServerName = UserVO.zoneName;
				dataInfo.userVipLv = u.vip.ToString ();
				dataInfo.userSpar = u.spar.ToString ();
				dataInfo.userCreateT = u.createtime.ToString ();
				dataInfo.purchase_price = purchase_price;
				dataInfo.sparName = LanguageCoverData.GetCover (Cover.LABEL_SPAR);
				dataInfo.isTestServer = GameConfig.testServer;
				if (DataPort.user.Role != null) {
						dataInfo.professionid = DataPort.user.Role.BasePet.career;
						dataInfo.profession = LanguageCoverData.CAREER [DataPort.user.Role.BasePet.career];
						dataInfo.gender = LanguageCoverData.GetCover (Cover.PARTY_GUILD);
						dataInfo.power = DataPort.user.data.fight;
		
						User_guild_member member = DataPort.guild.GetMyMember ();
		
						// A gid of 0 counts as having no guild, so the guild fields stay unset.
						if (member != null && member.gid != 0) {
								dataInfo.userPartyId = member.gid;
								dataInfo.userPartyName = DataPort.guild.userGuild.name;
								dataInfo.partyroleid = member.duty;
								dataInfo.partyrolename = LanguageCoverData.GUILD_DUTY [member.duty];
						}
		
						// Friends (using uid) and blacklisted players (using fid) go into one JSON
						// array and differ only in nexusname; intimacy and nexusid are always 0.
						JsonData fl = new JsonData ();
						JsonData f;
						int i;
						int _n = DataPort.social.Friends.Count;
						for (i=0; i<_n; i++) {
								f = new JsonData ();
								f ["roleid"] = DataPort.social.Friends [i].uid;
								f ["intimacy"] = 0;
								f ["nexusid"] = 0;
								f ["nexusname"] = LanguageCoverData.GetCover (Cover.PARTY_FRIEND);
								fl.Add (f);
						}
						_n = DataPort.social.BlackFriends.Count;
						for (i=0; i<_n; i++) {
								f = new JsonData ();
								f ["roleid"] = DataPort.social.BlackFriends [i].fid;
								f ["intimacy"] = 0;
								f ["nexusid"] = 0;
								f ["nexusname"] = LanguageCoverData.GetCover (Cover.PARTY_BLACK);
								fl.Add (f);
						}
						string fln = fl.ToJson ();
						dataInfo.friendlist = (!fln.Equals (String.Empty)) ? fln : LanguageCoverData.GetCover (Cover.PARTY_GUILD);
						Debug.Log ("dataInfo.friendlist:" + dataInfo.friendlist);
				}
				SDKConnect.StarSDKSubmitExtendData (dataInfo);
		}

		public void showFloatView ()
		{
				SDKConnect.StarSDKShowFloatView ();
		}

		public void hideFloatView ()
		{
				SDKConnect.StarSDKHideFloatView ();
		}

		// 初始化回调
		private void InitSucceed (string msg)
		{
				Debug.Log ("InitSucceed:" + msg);
				// A code of "0" marks success; the callback runs whatever the code was.
				JsonData jd = JsonMapper.ToObject (msg);
				if ((string)jd ["code"] == "0") {
						inited = true;
						if (SDKConnect.IsSDK) {
								StarUtil.mainActivityClassName = "com.xl.lrbattle." + SDKConnect.PT + ".UnityPlayerActivity";
						}
				}
				if (callBack != null) {
						callBack (msg);
				}
		}

		// 登录回调
		private void LoginSucceed (string msg)
		{
				Debug.Log ("===============LoginSucceed===============" + msg);
				JsonData jd = JsonMapper.ToObject (msg);
				if (jd == null) {
						return;
				}
				// Only success sets isLogin and shows the floating view; the callback runs on
				// every result that parses.
				if ((string)jd ["code"] == "0") {
						isLogin = true;
						showFloatView ();// 显示悬浮窗
				}
				if (loginCallback != null) {
						loginCallback (msg);
				}
		}

		// 支付成功
		private void PurchaseSucceed (string msg)
		{
				isPaying = false;
				Debug.Log ("PurchaseSucceed:" + msg);
				JsonData jd = JsonMapper.ToObject (msg);
				if (jd == null) {
						return;
				}
				// On success the callback runs right away and runs again when the system dialog is
				// closed.
				if ((string)jd ["code"] == "0") {
						DataPort.tip.ViewSysErr (Language.Get (17), () => {
								if (callBack != null) {
										callBack (msg);
								}
						});		
				}
				if (callBack != null) {
						callBack (msg);
				}
				jd ["price"] = double.Parse (spi.price);
		}

		// 取消支付
		private void PurchaseCanceled (string msg)
		{
				isPaying = false;
				Debug.Log ("PurchaseCanceled:" + msg);
				JsonMapper.ToObject (msg);
		}

		// 退出登录回调
		public void LogoutSucceed (string msg)
		{ 
				Debug.Log ("LogoutSucceed:" + msg);
				JsonData jd = JsonMapper.ToObject (msg);
				if (jd == null) {
						return;
				}
				if ((string)jd ["code"] == "0") {
						isLogin = false;
						if (RenewAction.instance) {
								GameObject.Destroy (RenewAction.instance);
						}
						GameInfo.CloseBattleScene (true);
						if (loadCover) {
								if (!SceneManager.GetActiveScene ().name.Equals (DataConfig.coverName)) {
										LoadManager.Instance.LoadSceneUI.LoaderEndLoginOut ();
								}
						}
						if (SceneManager.GetActiveScene ().name.Equals (DataConfig.coverName)) {
								UIViewSwitcher.SetState ("Account.Start", ViewState.Hide);
								login ();
						}
				}
				
				PlayerPrefs.SetString (GamePrefs.OpenId.ToString (), String.Empty);
				PlayerPrefs.SetString (GamePrefs.SessionKey.ToString (), String.Empty);
                               
				loadCover = true;
		}
    
		// 退出游戏回调
		public void doExit (string msg)
		{
				Debug.Log ("doExit:" + msg);
		}
    
		// GetSkuDetail回调
		public void GetSkuSucceed (string msg)
		{
				Debug.Log ("GetSkuSucceed:" + msg);
				if (SDKConnect.Details != null) {
						int i;
						int l=DataPort.charge.GetListBaseCharge ().Count;
						int n;

            
						for (n=0; n<SDKConnect.Details.Count; n++) {
								StarSkuDetail skuDetail = SDKConnect.Details [n];
								for (i=0; i<l; i++) {
										if (DataPort.charge.GetListBaseCharge () [i].fpid == skuDetail.fpid) {
												DataPort.charge.GetListBaseCharge () [i].name = skuDetail.productName;
												DataPort.charge.GetListBaseCharge () [i].info = skuDetail.productInfo;
												DataPort.charge.GetListBaseCharge () [i].price = float.Parse (skuDetail.price);
												DataPort.charge.GetListBaseCharge () [i].currency = skuDetail.currency;
												DataPort.charge.GetListBaseCharge () [i].symbol = skuDetail.price_info;
												break;
										}
								}
						}
				}
		}

		void Start ()
		{
				isInStart = true;
		}

		/// <summary>
		/// Pause and focus events are paired: whichever comes first sets its flag, and the other
		/// resets both. Events before Start are ignored.
		/// </summary>
		void OnApplicationPause ()
		{
				if (!isInStart) {
						return;
				}
				if (isInFocus) {
						isInPause = false;
						isInFocus = false;
				} else {
						isInPause = true;
				}
		}

		void OnApplicationFocus ()
		{
				if (!isInStart) {
						return;
				}
				if (isInPause) {
						isInPause = false;
						isInFocus = false;
				} else {
						// A focus event without an earlier pause clears isPaying, so a purchase
						// flow that never reported back does not leave it set.
						isInFocus = true;
						isPaying = false;
				}
		}
}
