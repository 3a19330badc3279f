// Stand-in for the game's account server (ENUser.* over HTTP, as the SDK class calls it).
// Verification codes (ENUser.token/token2/token3) are "delivered" by appending a line "<address>\t<code>" to the
// outbox file (Outbox; the start's is outbox.txt in its asset folder), where a run (the start's `code` command) or a test reads them.
using System;
using System.Collections.Generic;
using System.IO;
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
    /// 1004 wrong password, 1009 name taken, 1001/1002 name/password missing, 1015 wrong code,
    /// 1016/1017 no e-mail/phone bound). Accounts live in memory. token sends a 4-digit code to the
    /// account's e-mail, token3 to its phone, token2 to a phone number; the code is kept per account
    /// (per number for token2) until resetPass, boundMobile, unBoundMobile or register2 takes it.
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
            // a visitor's account (register1) until a phone is bound
            public bool visitor;
        }

        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        // the last code sent for each account name (token, token3) or phone number (token2)
        private readonly Dictionary<string, string> codes = new Dictionary<string, string>();
        private readonly Random random = new Random();
        private readonly HttpListener listener = new HttpListener();
        private int nextUid = 10001;
        private int visitor;

        public int Port { get; private set; }

        /// <summary>The file each code sent is written to, a line "&lt;e-mail or phone&gt;\t&lt;code&gt;" (none: not kept).</summary>
        public string Outbox { get; set; }

        /// <summary>The last code the outbox holds for that e-mail address or phone number, or null: what its owner reads.</summary>
        public string LastCode(string address)
        {
            if (Outbox == null || !File.Exists(Outbox))
                return null;
            string code = null;
            foreach (string line in File.ReadAllLines(Outbox))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 2 && parts[0] == address)
                    code = parts[1];
            }
            return code;
        }

        /// <summary>Raised with the uid of each account made through a register form (ENUser.register, register2).</summary>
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
        public string Add(string username, string password, string email = null, string mobile = null)
        {
            lock (accounts)
            {
                Account a = Create(username, password);
                a.email = email;
                if (mobile != null)
                {
                    a.mobile = mobile;
                    accounts[mobile] = a;
                }
                return a.uid.ToString();
            }
        }

        // a new 4-digit code for that key, delivered to the address
        private JsonData SendCode(string key, string address)
        {
            string code = random.Next(0, 10000).ToString("D4");
            codes[key] = code;
            if (Outbox != null)
                File.AppendAllText(Outbox, address + "\t" + code + "\n");
            return Ok();
        }

        // whether the code is the one last sent for that key; a used code is dropped
        private bool TakeCode(string key, string token, bool use)
        {
            string code;
            if (string.IsNullOrEmpty(token) || !codes.TryGetValue(key, out code) || code != token)
                return false;
            if (use)
                codes.Remove(key);
            return true;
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
                    a.visitor = true;
                    JsonData j = Session(a);
                    j["password"] = a.password;
                    return j;
                case "ENUser.register2":
                    string mobile = q["mobile"];
                    if (string.IsNullOrEmpty(mobile)) return Error(1001, "mobile");
                    if (accounts.ContainsKey(mobile)) return Error(1009, "mobile taken");
                    if (!TakeCode(mobile, q["token"], true)) return Error(1015, "wrong code");
                    a = Create(mobile, password);
                    a.mobile = mobile;
                    if (Registered != null)
                        Registered(a.uid.ToString());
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
                case "ENUser.token":
                    if (username == null || !accounts.TryGetValue(username, out a)) return Error(1003, "no such user");
                    if (string.IsNullOrEmpty(a.email)) return Error(1016, "no email bound");
                    return SendCode(a.username, a.email);
                case "ENUser.token3":
                    if (username == null || !accounts.TryGetValue(username, out a)) return Error(1003, "no such user");
                    if (string.IsNullOrEmpty(a.mobile)) return Error(1017, "no mobile bound");
                    return SendCode(a.username, a.mobile);
                case "ENUser.token2":
                    mobile = q["mobile"];
                    if (string.IsNullOrEmpty(mobile)) return Error(1001, "mobile");
                    return SendCode(mobile, mobile);
                case "ENUser.checkToken":
                    if (username == null || !accounts.TryGetValue(username, out a)) return Error(1003, "no such user");
                    return TakeCode(a.username, q["token"], false) ? Ok() : Error(1015, "wrong code");
                case "ENUser.checkToken2":
                    return TakeCode(q["mobile"] ?? string.Empty, q["token"], false) ? Ok() : Error(1015, "wrong code");
                case "ENUser.checkMobile":
                    mobile = q["mobile"];
                    if (string.IsNullOrEmpty(mobile)) return Error(1001, "mobile");
                    return accounts.ContainsKey(mobile) ? Error(1009, "mobile taken") : Ok();
                case "ENUser.resetPass":
                    if (username == null || !accounts.TryGetValue(username, out a)) return Error(1003, "no such user");
                    if (string.IsNullOrEmpty(password)) return Error(1002, "password");
                    if (!TakeCode(a.username, q["token"], true)) return Error(1015, "wrong code");
                    a.password = password;
                    return Ok();
                case "ENUser.boundMobile":
                    if (username == null || !accounts.TryGetValue(username, out a)) return Error(1003, "no such user");
                    // a visitor chooses its password with the bind; an account proves its own
                    if (!a.visitor && a.password != password) return Error(1004, "wrong password");
                    mobile = q["mobile"];
                    if (string.IsNullOrEmpty(mobile)) return Error(1001, "mobile");
                    if (accounts.ContainsKey(mobile)) return Error(1009, "mobile taken");
                    if (!TakeCode(mobile, q["token"], true)) return Error(1015, "wrong code");
                    if (a.visitor) a.password = password;
                    a.visitor = false;
                    if (a.mobile != null) accounts.Remove(a.mobile);
                    a.mobile = mobile;
                    // the bound number logs in as the account too
                    accounts[mobile] = a;
                    return Ok();
                case "ENUser.unBoundMobile":
                    mobile = q["mobile"];
                    if (string.IsNullOrEmpty(mobile) || !accounts.TryGetValue(mobile, out a) || a.mobile != mobile) return Error(1017, "no mobile bound");
                    if (!TakeCode(mobile, q["token"], true) && !TakeCode(a.username, q["token"], true)) return Error(1015, "wrong code");
                    accounts.Remove(mobile);
                    a.mobile = null;
                    return Ok();
                case "Client.err":
                    return Ok();
                default:
                    return Error(-1, "unsupported " + api);
            }
        }
    }
}
