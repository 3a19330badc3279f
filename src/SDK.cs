/*
 * Wraps an account server's HTTP API for a Unity client. Each public call builds a GET URL from
 * ServerConfig.authURL, an api name, escaped parameters and the channel id, then sends it with
 * BestHTTP. Every response goes through HttpRequestFinished, which decodes the JSON body and
 * routes it to the caller's success or fail callback. The success lambdas copy uid, sessionKey and
 * contact fields into the shared singleton. Saved logins live in PlayerPrefs as one '@'-separated
 * string of 'key#value' pairs, read by getHistory and rewritten by addHistory and removeHistory,
 * and Code2Msg turns a fail dictionary's code into localized text.
 */
using UnityEngine;
using BestHTTP;
using System.Collections.Generic;
using BestHTTP.JSON;
using System;

/// <summary>
/// One shared object holds the current user's session. Its public fields are written from response
/// callbacks, so they reflect a request only after that request's callback has run.
/// </summary>
public class SDK
{

	/// <summary>
	/// Created lazily on the first read of Instance.
	/// </summary>
	static SDK instance;
	/// <summary>
	/// Name last used to log in. Login sets it, and ChangeName and BoundMobile replace it.
	/// ChangePassword sends it as the username, so that call needs one of those to have succeeded
	/// first.
	/// </summary>
	public string account;
	public string mobile;
	public string email;
	public string username;
	public string uid;
	/// <summary>
	/// uid and sessionKey are filled only by successful Login, Register, Register2 or
	/// RegisterVisitor responses.
	/// </summary>
	public string sessionKey;
	/// <summary>
	/// True when the server marks the account with a 'YK' key (Login, UnBoundMobile) or after
	/// RegisterVisitor; cleared by the other registrations, ChangeName and BoundMobile.
	/// </summary>
	public bool isVisitor;
	public bool isInited;

	public static SDK Instance {
		get 
		{
			if (instance == null) {
					instance = new SDK ();
				}
			return instance;
		}
	}

	/// <summary>
	/// Percent-encodes one query value so that characters such as spaces and '&amp;' cannot split
	/// the query: 'a b&amp;c' becomes 'a%20b%26c'. A null value becomes empty instead of reaching
	/// Uri.EscapeDataString, which throws on null.
	/// </summary>
	private static string EscapeParam (string value)
	{
		return value == null ? string.Empty : Uri.EscapeDataString (value);
	}

    public void OpenDeclare()
    {
        Application.OpenURL(ServerConfig.URL_DECLARE);
    }

    public static void WWWFinished(WWW www,Action<Dictionary<string,object>> success,Action<Dictionary<string,object>> fail=null )
    {
        if (www.error != null)
        {
            Debug.LogError("WWWFinished error -------------------------");
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.Add("code", -1);
            if (fail != null)
            {
                fail(json);
            }
        }
        else
        {
            Debug.LogError("WWWFinished  -------------------------" + www.text );
            // The 'as' cast yields null for any body that does not decode to a JSON object, and
            // that case is treated as failure.
            Dictionary<string, object> json = Json.Decode(www.text) as Dictionary<string, object>;
            if (json == null || json.ContainsKey("err"))
            {
                // A body that is not an object is wrapped, so fail still receives the raw text as
                // msg, an err text and code 0, which Code2Msg can map.
                if (json == null)
                {
                    json = new Dictionary<string, object>();
                    json.Add("msg", www.text);
                    json.Add("err", "本地网络超时");
                    json.Add("code", 0);
                }
                if (fail != null)
                {
                    fail(json);
                }
            }
            else
            {
                // success is called without a null check, so every caller must pass one.
                success(json);
            }
        }
    }

	/// <summary>
	/// Central handler for every request below, with three outcomes. With no response, fail gets
	/// {code:-1}. A body that is not a JSON object, or that has an 'err' key, goes to fail.
	/// Anything else goes to success with the decoded dictionary. fail may be null, and then
	/// failures are dropped silently.
	/// </summary>
	public static void HttpRequestFinished(HTTPRequest req, HTTPResponse res, Action<Dictionary<string,object>> success,Action<Dictionary<string,object>> fail=null )
	{	
		// res is null when the request produced no response at all.
		if (res == null) {
			Dictionary<string,object> json = new Dictionary<string,object> ();
			json.Add ("code", -1);
			if (fail != null) {
				fail (json);
			}
		} else {
			Dictionary<string,object> json = Json.Decode (res.DataAsText) as Dictionary<string,object>;
			// Any 'err' key counts as a rejection even if other fields are present, and the
			// server's own code is passed through unchanged for Code2Msg.
			if (json == null ||json.ContainsKey ("err")) {
				if (json == null)
				{
					json = new Dictionary<string,object> ();
					json.Add ("msg", res.DataAsText);
					json.Add ("err", "本地网络超时");
					json.Add ("code", 0);
				}
				if (fail != null) {
					fail (json);
				}		
			} else {
				success (json);
			}
		}
		// Logging runs after the callbacks, so an exception thrown inside success or fail skips
		// it.
		if(res!=null)
			UnityEngine.Debug.Log("http response:"+res.DataAsText);
		else
			UnityEngine.Debug.Log("http network unstable");
	}

	//账号登录
	public void Login (string account, string password, Action<string,string> success, Action<Dictionary<string,object>> fail)
	{
		// On success the response must contain 'uid' and 'sessionkey'. Those reads are unguarded,
		// so the server contract guarantees them rather than this code.
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.login&username=" + EscapeParam (account) + "&password=" + EscapeParam (password) + "&channelid=" + AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				this.account = account;
				
				this.uid = data ["uid"].ToString ();
				this.sessionKey = data ["sessionkey"].ToString ();
				// The mere presence of 'YK', whatever its value, marks a visitor account.
				if (data.ContainsKey ("YK")) {
					isVisitor = true;
				} else 
					isVisitor = false;
				// Optional fields overwrite state only when present, so values from an earlier
				// session survive if the server omits them.
				if (data.ContainsKey ("mobile")) {
					this.mobile = data ["mobile"].ToString ();
				}
				if (data.ContainsKey ("username")) {
					this.username = data ["username"].ToString ();
				}
				if (data.ContainsKey ("email")) {
					this.email = data ["email"].ToString ();
				}
				// Passes the values just stored, not the response dictionary.
				success (uid, sessionKey);
			}, fail);
			
		});
			request.Send ();
	}

	/// <summary>
	/// The check calls ignore the response body: success only means the server returned a JSON
	/// object without 'err'.
	/// </summary>
	public void CheckUserName (string account, Action success, Action<Dictionary<string,object>> fail)
	{
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.checkName&username=" + EscapeParam (account) + "&channelid=" +
			AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				success ();
			}, fail);
		});
		request.Send ();
	}

	public void CheckUserName2 (string account, Action success, Action<Dictionary<string,object>> fail)
	{
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.checkName2&username=" + EscapeParam (account) + "&channelid=" +
			AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				success ();
			}, fail);
		});
		request.Send ();
	}

	/// <summary>
	/// Same check pattern as CheckToken, keyed by mobile number instead of username.
	/// </summary>
	public void CheckToken2 (string mobile, string token, Action success, Action<Dictionary<string,object>> fail)
	{
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.checkToken2&mobile=" + EscapeParam (mobile) + "&token=" + EscapeParam (token) + "&channelid=" +
			AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				success ();
			}, fail);
		});
		request.Send ();
	}

	public void CheckToken (string username, string token, Action success, Action<Dictionary<string,object>> fail)
	{
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.checkToken&username=" + EscapeParam (username) + "&token=" + EscapeParam (token) + "&channelid=" +
			AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				success ();
			}, fail);
		});
		request.Send ();
	}

	public void CheckMail (string email, Action success, Action<Dictionary<string,object>> fail)
	{
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.checkMail&email=" + EscapeParam (email) + "&channelid=" +
			AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				success ();
			}, fail);
		});
		request.Send ();
	}

	/// <summary>
	/// mobile and email are cleared before sending, so they stay null even if registration fails.
	/// The email argument is not copied into state on success.
	/// </summary>
	public void Register (string account, string password, string email, Action<string,string> success, Action<Dictionary<string,object>> fail)
	{
		this.mobile=null;
		this.email= null;
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.register&username=" + EscapeParam (account) + "&password=" + EscapeParam (password) + "&email=" + EscapeParam (email) + "&channelid=" +
			AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				this.uid = data ["uid"].ToString ();
				
				this.sessionKey = data ["sessionkey"].ToString ();
				isVisitor=false;
				success (uid, sessionKey);
			}, fail);
		});
		request.Send ();
	}

	/// <summary>
	/// Like Register, but keyed by mobile plus a verification token. On success, mobile becomes the
	/// value that was sent, not one echoed by the server.
	/// </summary>
	public void Register2 (string mobile, string password, string token, Action<string,string> success, Action<Dictionary<string,object>> fail)
	{
		this.mobile=null;
		this.email= null;
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.register2&mobile=" + EscapeParam (mobile) + "&password=" + EscapeParam (password) + "&token=" + EscapeParam (token) + "&channelid=" +
			AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				this.uid = data ["uid"].ToString ();
				
				this.sessionKey = data ["sessionkey"].ToString ();
				this.mobile = mobile;
				isVisitor=false;
				success (uid, sessionKey);
			}, fail);
		});
		request.Send ();
	}

	/// <summary>
	/// Passes a null fail, so a rejected report shows up only in the Debug log written by
	/// HttpRequestFinished.
	/// </summary>
	public void LogErr(string openid, string msg)
	{
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=Client.err&openid=" + EscapeParam (openid) + "&msg=" + EscapeParam (msg) + "&channelid=" +
			AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				Debug.Log("Client Log Err OK");
			},null);
		});
		request.Send ();
	}

	/// <summary>
	/// The server generates the credentials. The response must carry 'username' and 'password',
	/// which go to success after uid and sessionKey, while the local account and username fields
	/// are left untouched.
	/// </summary>
	public void RegisterVisitor (Action<string,string,string,string> success, Action<Dictionary<string,object>> fail)
	{
		this.mobile=null;
		this.email= null;
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.register1&channelid=" + AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				this.uid = data ["uid"].ToString ();
				
				this.sessionKey = data ["sessionkey"].ToString ();
				isVisitor=true;
				success (uid, sessionKey, data ["username"].ToString (), data ["password"].ToString ());
			}, fail);
		});
		request.Send ();
	}

	/// <summary>
	/// Token-based reset that changes no local state.
	/// </summary>
	public void ResetPassword (string account, string token, string newPwd, Action success, Action<Dictionary<string,object>> fail)
	{
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.resetPass&username=" + EscapeParam (account) + "&password=" + EscapeParam (newPwd) + "&token=" + EscapeParam (token) + "&channelid=" +
			AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				success ();
			}, fail);
		});
		request.Send ();
	}

	/// <summary>
	/// With account still null, EscapeParam sends an empty username.
	/// </summary>
	public void ChangePassword (string oldPwd, string newPwd, Action success, Action<Dictionary<string,object>> fail)
	{
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.changePass&username=" + EscapeParam (account) + "&password=" + EscapeParam (oldPwd) + "&password2=" + EscapeParam (newPwd) + "&channelid=" +
			AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				success ();
			}, fail);
		});

        request.Send ();
	}

	//	游客绑定账户
	public void ChangeName (string username, string pwd, string username2, string pwd2, string email, Action success, Action<Dictionary<string,object>> fail)
	{
		// The logged URL leaves out both passwords and is unescaped, so it can differ from the URL
		// actually sent.
		Debug.Log (ServerConfig.authURL + "?api=ENUser.changeName&username=" + username + "&username2=" + username2 + "&email=" + email + "&channelid=" +
			AssetBundles.AssetBundleUpdate.ChannelID);
		// On success the new name becomes both username and account, email is replaced, and
		// isVisitor is cleared.
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.changeName&username=" + EscapeParam (username) + "&password=" + EscapeParam (pwd) + "&username2=" + EscapeParam (username2) + "&password2=" + EscapeParam (pwd2) + "&email=" + EscapeParam (email) + "&channelid=" +
			AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				this.isVisitor = false;
				this.username = username2;
				this.email = email;
				this.account = username2;
				success ();
			}, fail);
		});
		request.Send ();
	}

	public void CheckMobile (string mobile, Action success, Action<Dictionary<string,object>> fail)
	{
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.checkMobile&mobile=" + EscapeParam (mobile) + "&channelid=" +
			AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				success ();
			}, fail);
		});
		request.Send ();
	}

	/// <summary>
	/// Leaves the local email field unchanged on success.
	/// </summary>
	public void BoundEmail (string account, string password, string email, Action success, Action<Dictionary<string,object>> fail)
	{
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.boundEmail&username=" + EscapeParam (account) + "&password=" + EscapeParam (password) + "&email=" + EscapeParam (email) + "&channelid=" +
			AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				success ();
			}, fail);
		});
		request.Send ();
	}

	/// <summary>
	/// After binding, the mobile number becomes the login account and is saved with the given
	/// password.
	/// </summary>
	public void BoundMobile (string account, string password, string mobile, string token, Action success, Action<Dictionary<string,object>> fail)
	{
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.boundMobile&username=" + EscapeParam (account) + "&password=" + EscapeParam (password) + "&mobile=" + EscapeParam (mobile) + "&token=" + EscapeParam (token) + "&channelid=" +
			AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				this.mobile = mobile;
				this.account = this.mobile;
				this.isVisitor = false;
				// Instance is this same object. addHistory also makes this pair the current saved
				// game account and password.
				Instance.addHistory(this.account,password);
				success ();
			}, fail);
		});
		request.Send ();
	}

	public void UnBoundMobile(string mobile, string token, Action success, Action<Dictionary<string,object>> fail)
	{
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.unBoundMobile&mobile=" + EscapeParam (mobile) + "&token=" + EscapeParam (token) + "&channelid=" + AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				// mobile is set to the string "0" rather than null, and account falls back to the
				// stored username.
				this.mobile = "0";
				this.account = username;
				if (data.ContainsKey ("YK")) {
					isVisitor = true;
				} else 
					isVisitor = false;
                // The username entry is saved with a fixed password string and the mobile entry is
                // dropped, so the saved login switches from the mobile number back to the
                // username.
                Instance.addHistory(account, "111111");
                Instance.removeHistory(mobile);
				success ();
			}, fail);
		});
		request.Send ();
	}

	/// <summary>
	/// The three SendCode variants differ only in api name and parameter: token and token3 send
	/// 'username', token2 sends 'mobile'. None of them changes state.
	/// </summary>
	public void SendCode (string account, Action success, Action<Dictionary<string,object>> fail)
	{
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.token&username=" + EscapeParam (account) + "&channelid=" + AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				success ();
			}, fail);
		});
		request.Send ();
	}

	public void SendCode3 (string account, Action success, Action<Dictionary<string,object>> fail)
	{
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.token3&username=" + EscapeParam (account) + "&channelid=" + AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				success ();
			}, fail);
		});
		request.Send ();
	}

	public void SendCode2 (string account, Action success, Action<Dictionary<string,object>> fail)
	{
		HTTPRequest request = new HTTPRequest (new Uri (ServerConfig.authURL + "?api=ENUser.token2&mobile=" + EscapeParam (account) + "&channelid=" + AssetBundles.AssetBundleUpdate.ChannelID), (req, res) => {
			HttpRequestFinished (req, res, (data) => {
				success ();
			}, fail);
		});
		request.Send ();
	}

	public void ShowLogin (string gameObject, string success, string fail)
	{
	
	}

	/// <summary>
	/// Parses the saved string into name-to-password pairs. For example, "a#1@b#2" yields {a:1,
	/// b:2}. Entries without '#' are skipped, and text after a second '#' is dropped ("a#1#x" keeps
	/// 1). A repeated key would make Dictionary.Add throw, so the writers below remove a key before
	/// re-adding it.
	/// </summary>
	public Dictionary<string, string> getHistory ()
	{
		Dictionary<string, string> history = new Dictionary<string, string> ();
		string admins = PlayerPrefs.GetString (GamePrefs.AccountHistory.ToString ());
		if (admins == null) {
			admins = string.Empty;
		}
		// An empty string splits into one empty entry, which has no '#' and is skipped, giving an
		// empty history.
		string[] adminList = admins.Split ('@');
		{
			for (int i = 0; i < adminList.Length; i++) {
				string[] kv = adminList [i].Split ('#');
				if (kv.Length > 1) {
					history.Add (kv [0], kv [1]);
				}
			}
		}
		return history;
	}
	
	// Add a history into current history
	public void addHistory (string key, string value)
	{
		Dictionary<string, string> history = this.getHistory ();
		
		if (history.ContainsKey (key)) {
			history.Remove (key);
		}
		string result = string.Empty;
		int count = 0;
		foreach (KeyValuePair<string, string> kv in history) {
			// count++ != 0 puts '@' before every entry except the first.
			if (count++ != 0) {
				result += "@";
			}
			
			result += kv.Key + "#" + kv.Value;
		}
		// Adds a separator before the new entry only when older entries were written; otherwise
		// result is just "key#value".
		if (count != 0) {
			result += "@";
		}
		result += key + "#" + value;
        PlayerPrefs.SetString (GamePrefs.GameAccount.ToString (), key);
		PlayerPrefs.SetString (GamePrefs.GamePassword.ToString (), value);
		PlayerPrefs.SetString (GamePrefs.AccountHistory.ToString (), result);
	}

    /// <summary>
    /// Does the same rebuild as addHistory without appending anything. The current game account and
    /// password prefs are left as they were, even when key was that account. An absent key rewrites
    /// the same entries.
    /// </summary>
    public void removeHistory(string key)
    {
        Dictionary<string, string> history = Instance.getHistory();

        if (history.ContainsKey(key))
        {
            history.Remove(key);
        }
        string result = string.Empty;
        int count = 0;
        foreach (KeyValuePair<string, string> kv in history)
        {
            if (count++ != 0)
            {
                result += "@";
            }

            result += kv.Key + "#" + kv.Value;
        }
        PlayerPrefs.SetString(GamePrefs.AccountHistory.ToString(), result);
    }

	public static string Code2Msg(Dictionary<string,object> d)
	{
		// Requires a 'code' key. The dictionaries built by the handlers above always have one, but
		// a server 'err' reply is passed through exactly as received.
		return Code2Msg (d["code"].ToString ());
	}

	/// <summary>
	/// Maps a code string to localized text through LanguageCoverData ids. "0" and "-1" are the
	/// local codes set by the handlers (body not a JSON object, and no response). Any other string,
	/// such as "1019" or "01001", returns an empty string.
	/// </summary>
	public static string Code2Msg(string code)
	{
		string msg = string.Empty;
		switch (code) {
		case "0":
			msg=  LanguageCoverData.GetCover (134);
			break;
		case "-1":
			msg=  LanguageCoverData.GetCover (135);
			break;
		case "1001":
			msg = LanguageCoverData.GetCover (136);
			break;
		case "1002":
			msg = LanguageCoverData.GetCover (137);
			break;
		case "1003":
			msg = LanguageCoverData.GetCover (138);
			break;
		case "1004":
			msg = LanguageCoverData.GetCover (139);
			break;
		case "1005":
			msg = LanguageCoverData.GetCover (140);
			break;
		case "1006":
			msg = LanguageCoverData.GetCover (141);
			break;
		case "1007":
			msg = LanguageCoverData.GetCover (142);
			break;
		case "1008":
			msg = LanguageCoverData.GetCover (143);
			break;
		case "1009":
			msg = LanguageCoverData.GetCover (144);
			break;
		case "1010":
			msg = LanguageCoverData.GetCover (145);
			break;
		case "1011":
			msg = LanguageCoverData.GetCover (146);
			break;
		case "1012":
			msg = LanguageCoverData.GetCover (147);
			break;
		case "1013":
			msg = LanguageCoverData.GetCover (148);
			break;
		case "1014":
			msg = LanguageCoverData.GetCover (149);
			break;
		case "1015":
			msg = LanguageCoverData.GetCover (150);
			break;
		case "1016":
			msg = LanguageCoverData.GetCover (151);
			break;
		case "1017":
			msg = LanguageCoverData.GetCover (152);
			break;
		case "1018":
			msg = LanguageCoverData.GetCover (153);
			break;
		}
		return msg;
	}

}
