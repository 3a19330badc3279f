// Stand-in for the game's account server (ENUser.* over HTTP, as the SDK class calls it).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace Servers
{
    /// <summary>
    /// HTTP on 127.0.0.1: GET ?api=ENUser.&lt;op&gt;&amp;... answers JSON. register/register1/register2 make an
    /// account, login checks its password; both hand back uid and sessionkey. A failure answers
    /// {"err":..., "code":...} with the codes SDK.Code2Msg turns into text (1003 no such user,
    /// 1004 wrong password, 1009 name taken, 1001/1002 name/password missing). Accounts live in memory.
    /// </summary>
    public class AccountServer : IDisposable
    {
        private class Account
        {
            public int uid;
            public string username;
            public string password;
            public string email;
            public string mobile;
            public string sessionkey;
        }

        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private readonly HttpListener listener = new HttpListener();
        private int nextUid = 10001;
        private int visitor;

        public int Port { get; private set; }

        /// <summary>Raised with the uid of each account made through the register form (ENUser.register).</summary>
        public event Action<string> Registered;

        /// <summary>The address the game reads as SJSH_authURL.</summary>
        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

        public AccountServer(int port)
        {
            Port = port;
        }

        public void Start()
        {
            if (Port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "AccountServer" }.Start();
        }

        public void Dispose()
        {
            if (listener.IsListening)
                listener.Stop();
            listener.Close();
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                lock (accounts)
                    body = Handle(ctx.Request.QueryString).ToJson();
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        private static JsonData Error(int code, string err)
        {
            JsonData j = new JsonData();
            j["err"] = err;
            j["code"] = code;
            return j;
        }

        private static JsonData Ok()
        {
            JsonData j = new JsonData();
            j["ok"] = 1;
            return j;
        }

        private JsonData Session(Account a)
        {
            a.sessionkey = Guid.NewGuid().ToString("N");
            JsonData j = new JsonData();
            j["uid"] = a.uid.ToString();
            j["sessionkey"] = a.sessionkey;
            j["username"] = a.username;
            if (a.email != null) j["email"] = a.email;
            if (a.mobile != null) j["mobile"] = a.mobile;
            return j;
        }

        /// <summary>Makes an account that is there from the start (the settings file's accounts); answers its uid.</summary>
        public string Add(string username, string password)
        {
            lock (accounts)
                return Create(username, password).uid.ToString();
        }

        private Account Create(string username, string password)
        {
            Account a = new Account { uid = nextUid++, username = username, password = password };
            accounts[username] = a;
            return a;
        }

        private JsonData Handle(System.Collections.Specialized.NameValueCollection q)
        {
            string api = q["api"] ?? string.Empty;
            string username = q["username"];
            string password = q["password"];
            Account a;
            switch (api)
            {
                case "ENUser.login":
                    if (string.IsNullOrEmpty(username)) return Error(1001, "username");
                    if (string.IsNullOrEmpty(password)) return Error(1002, "password");
                    if (!accounts.TryGetValue(username, out a)) return Error(1003, "no such user");
                    if (a.password != password) return Error(1004, "wrong password");
                    return Session(a);
                case "ENUser.register":
                    if (string.IsNullOrEmpty(username)) return Error(1001, "username");
                    if (string.IsNullOrEmpty(password)) return Error(1002, "password");
                    if (accounts.ContainsKey(username)) return Error(1009, "username taken");
                    a = Create(username, password);
                    a.email = string.IsNullOrEmpty(q["email"]) ? null : q["email"];
                    if (Registered != null)
                        Registered(a.uid.ToString());
                    return Session(a);
                case "ENUser.register1":
                    do
                    {
                        visitor++;
                        username = "guest" + visitor;
                    } while (accounts.ContainsKey(username));
                    a = Create(username, Guid.NewGuid().ToString("N").Substring(0, 8));
                    JsonData j = Session(a);
                    j["password"] = a.password;
                    return j;
                case "ENUser.register2":
                    string mobile = q["mobile"];
                    if (string.IsNullOrEmpty(mobile)) return Error(1001, "mobile");
                    if (accounts.ContainsKey(mobile)) return Error(1009, "mobile taken");
                    a = Create(mobile, password);
                    a.mobile = mobile;
                    return Session(a);
                case "ENUser.checkName":
                case "ENUser.checkName2":
                    if (string.IsNullOrEmpty(username)) return Error(1001, "username");
                    return accounts.ContainsKey(username) ? Error(1009, "username taken") : Ok();
                case "ENUser.changePass":
                    if (username == null || !accounts.TryGetValue(username, out a)) return Error(1003, "no such user");
                    if (a.password != password) return Error(1004, "wrong password");
                    a.password = q["password2"];
                    return Ok();
                case "ENUser.changeName":
                    if (username == null || !accounts.TryGetValue(username, out a)) return Error(1003, "no such user");
                    if (a.password != password) return Error(1004, "wrong password");
                    string username2 = q["username2"];
                    if (string.IsNullOrEmpty(username2)) return Error(1001, "username");
                    if (accounts.ContainsKey(username2)) return Error(1009, "username taken");
                    accounts.Remove(username);
                    a.username = username2;
                    if (!string.IsNullOrEmpty(q["password2"])) a.password = q["password2"];
                    if (!string.IsNullOrEmpty(q["email"])) a.email = q["email"];
                    accounts[username2] = a;
                    return Ok();
                case "ENUser.boundEmail":
                    if (username == null || !accounts.TryGetValue(username, out a)) return Error(1003, "no such user");
                    if (a.password != password) return Error(1004, "wrong password");
                    a.email = q["email"];
                    return Ok();
                case "Client.err":
                    return Ok();
                default:
                    return Error(-1, "unsupported " + api);
            }
        }
    }
}
