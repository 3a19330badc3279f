// Stand-in for the channel SDK's SDKConnector (com.pelsalio.starsdk): no channel account or store on this machine.
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace com.pelsalio.starsdk
{
	/// <summary>
	/// Answers each request a frame later by sending the named handler a JSON message on this
	/// object, as the native SDK does. Init and logout succeed; there is no channel account, so a
	/// channel login answers a failure and the game keeps to its own account login; there is no
	/// store, so the product list is empty and every purchase answers cancelled.
	/// </summary>
	public class SDKConnector : MonoBehaviour
	{
		public static string openid = string.Empty;
		public static string sessionkey = string.Empty;
		public static string serverURL = string.Empty;

		/// <summary>Whether a channel SDK is present (none here).</summary>
		public bool IsSDK { get { return false; } }
		/// <summary>Whether the channel wants its own login shown at start (no).</summary>
		public bool IsShowSDKLogin { get { return false; } }
		/// <summary>The channel's platform name (none).</summary>
		public string PT { get { return string.Empty; } }
		/// <summary>The products the last StarSDKGetSkuDetail found.</summary>
		public List<StarSkuDetail> Details { get; private set; }

		string logoutHandler;

		static string Message(string code, string msg)
		{
			JsonData jd = new JsonData();
			jd["code"] = code;
			jd["msg"] = msg;
			return jd.ToJson();
		}

		void Answer(string handler, string msg)
		{
			StartCoroutine(AnswerNextFrame(handler, msg));
		}

		IEnumerator AnswerNextFrame(string handler, string msg)
		{
			yield return null;
			Debug.Log("SDKConnector -> " + handler + ": " + msg);
			SendMessage(handler, msg, SendMessageOptions.DontRequireReceiver);
		}

		public void StarSDKInit(string initHandler, string logoutHandler, string exitHandler)
		{
			this.logoutHandler = logoutHandler;
			Answer(initHandler, Message("0", "init"));
		}

		public void StarSDKLogin(string loginHandler, string type)
		{
			Answer(loginHandler, Message("1", "no channel account for " + type));
		}

		public void StarSDKLogout(string handler)
		{
			openid = string.Empty;
			sessionkey = string.Empty;
			Answer(handler ?? logoutHandler, Message("0", "logout"));
		}

		public void StarSDKGetSkuDetail(string[] fpids, string handler)
		{
			Details = new List<StarSkuDetail>();
			Answer(handler, Message("0", "0 of " + fpids.Length + " products"));
		}

		public void StarSDKPay(StarPayInfo info, string succeedHandler, string cancelHandler, bool canCharge)
		{
			Answer(cancelHandler, Message("1", "no store: " + info.fpid + " not paid"));
		}

		public void StarSDKSubmitExtendData(StarExtendDataInfo info)
		{
			Debug.Log("SDKConnector submit " + info.type + " uid " + info.userId);
		}

		public void StarSDKShowFloatView()
		{
		}

		public void StarSDKHideFloatView()
		{
		}
	}
}
