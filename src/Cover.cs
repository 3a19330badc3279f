/*
 * Drives the startup scene from launch until the player enters a game zone. Awake and Start apply
 * build-time meta overrides and frame settings, then coroutines wait for the SDK and the intro
 * animation before connecting to the world server. showLogin then picks an SDK, saved-session or
 * manual account route, and every successful login funnels into GetServers, which fetches the zone
 * list and builds the server panel. Choosing a zone runs EnterZone, onEnterZone and
 * OnConnectGameServer in turn, each started by the previous server reply, and EndAssetUpdateCheck
 * then branches between the new-user intro scene and the normal download-completed path. The
 * remaining handlers check register, password-reset and mobile-binding forms field by field,
 * showing an icon from spChecks and sharing one resend countdown coroutine.
 */
using com.pelsalio.starutil;
using Server;
using SimpleSQL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;
using AssetBundles;
using System.IO;

/// <summary>
/// 游戏的启动场景，实现大厅
/// </summary>
public partial class Cover : MonoBehaviour
{
    /// <summary>
    /// Account history dropdown; initDropDown rebuilds its options from SDK history with the most
    /// recent entry first.
    /// </summary>
    [SerializeField]
    private Dropdown dropDownAccount;

    /// <summary>
    /// Hidden once a server list arrives or the manual login panel opens, and shown again by
    /// ChangeAccount when the SDK supplies its own login view.
    /// </summary>
    [SerializeField]
    private GameObject bgPressed;

    /// <summary>
    /// Index 0 holds the account and index 1 the password; Start, initDropDown, the dropdown
    /// handlers, password resets and mobile binding all write into it.
    /// </summary>
    [SerializeField]
    private InputField[] inputsLogin;

    /// <summary>
    /// Index 0 account, 1 password, 2 confirmation, 3 email; registerChecks and registerReminders
    /// use the same indices, and BeforeEnterRegister assumes registerChecks is at least as long.
    /// </summary>
    [SerializeField]
    private InputField[] inputsRegister;

    /// <summary>
    /// Index 0 account, 1 verification code, 2 new password, 3 confirmation, matched index for
    /// index by forgetPwdChecks and forgetPwdReminders.
    /// </summary>
    [SerializeField]
    private InputField[] inputsForgetPwd;

    /// <summary>
    /// Row template instantiated once per pair of servers in ViewServers; each copy carries two
    /// cells.
    /// </summary>
    [SerializeField]
    private CellServers cellServer;

    /// <summary>
    /// Shows the zone whose id equals UserVO.zoneid, the last zone reported by the server.
    /// </summary>
    [SerializeField]
    private CellServer lastServerCell;

    /// <summary>
    /// Holds the zone that OnClickEnterCurrentZone will enter; filled from the last zone or by
    /// OnSelectServer.
    /// </summary>
    [SerializeField]
    private CellServer startServerCell;

    /// <summary>
    /// Parent of the instantiated server rows, cleared at the start of every ViewServers call.
    /// </summary>
    [SerializeField]
    private Transform conServerCells;

    /// <summary>
    /// Hidden in Start and shown once a server list is displayed.
    /// </summary>
    [SerializeField]
    private GameObject btnNote;

    /// <summary>
    /// Icons picked by ViewCheck: 0 after a passed check, 1 after a failed one, 2 while a
    /// server-side check is still pending.
    /// </summary>
    [SerializeField]
    private Sprite[] spChecks;

    [SerializeField]
    private Image[] registerChecks;

    [SerializeField]
    private Image[] forgetPwdChecks;

    [SerializeField]
    private Text[] registerReminders;

    [SerializeField]
    private Text[] forgetPwdReminders;

    [SerializeField]
    private Text[] register2Reminders;

    /// <summary>
    /// Index 0 mobile number, 1 verification code, 2 password, 3 confirmation; register2Checks and
    /// register2Reminders follow the same indices.
    /// </summary>
    [SerializeField]
    private InputField[] inputsRegister2;

    [SerializeField]
    private Image[] register2Checks;

    [SerializeField]
    private Text[] boundMobileReminders;

    /// <summary>
    /// Index 0 mobile number and index 1 verification code.
    /// </summary>
    [SerializeField]
    private InputField[] boundMobileInputs;

    [SerializeField]
    private Image[] boundMobileChecks;

    [SerializeField]
    private Text txtVersion;
    /// <summary>
    /// Elapsed game time label, refreshed once a second by refreshShowtime.
    /// </summary>
    [SerializeField]
    private Text txtTime;
    /// <summary>
    /// Shown only when GameConfig.playCoverLogo is true.
    /// </summary>
    [SerializeField]
    private GameObject ObjTxt;

    //平台
    [SerializeField]
    private Env env;

    //资源更新
    [SerializeField]
    private AssetBundleUpdate assetBundleUpdate;

    // 表现
    [SerializeField]
    private Animator coverAnimator;

    /// <summary>
    /// Set to opaque white by playMovice before the intro animation plays.
    /// </summary>
    [SerializeField]
    private Image xlBg;

    //切换账号 按钮
    [SerializeField]
    private Button btnChange;

    // sdk启动图
    [SerializeField]
    private Image coverSdkImage;

    //第三方登录 按钮
    [SerializeField]
    private Button btnFb, btnG,btnGC;

    /// <summary>
    /// Label of the send-code button that BeforeEnterRegister resets.
    /// </summary>
    [SerializeField]
    private Text txtSendCode;

    /// <summary>
    /// Test leaves GameVO.setEnv(1) in place and Product raises it to GameVO.setEnv(2) in Awake.
    /// </summary>
    public enum Env
    {
        Test = 0,
        Product = 1
    }
        
    /// <summary>
    /// Account name waiting for the confirmation dialog opened by removeAccount; deleteAccount
    /// reads it.
    /// </summary>
    private String accountToDel = String.Empty;

    /// <summary>
    /// Per-zone account records keyed by zoneid from the World.servers reply and handed to every
    /// server cell; replaced on each reply.
    /// </summary>
    private Dictionary<int, JsonData> accounts = new Dictionary<int, JsonData>();

    /// <summary>
    /// Server entries keyed by their id text, replaced on each ViewServers call.
    /// </summary>
    private Dictionary<string, JsonData> ServerList = new Dictionary<string, JsonData>();

    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it points at the live cover only while it exists.
    /// </summary>
    public static Cover instance=null;

    /// <summary>
    /// Scene load started by NewUserMovie and driven by LoadingScene.
    /// </summary>
    AsyncOperation prog;
    /// <summary>
    /// Server timestamp taken the first time refreshShowtime sees a valid server time; 0 means it
    /// has not been taken yet.
    /// </summary>
    int serverTimeZero=0;

    /// <summary>
    /// Running resend countdown, kept so AfterEnterRegsiter can stop it; each successful send
    /// replaces it.
    /// </summary>
    private IEnumerator routineCountDownCodeResend;

    /// <summary>
    /// Set by onLoginTest when the game server reply has a newuser key; chooses the branch in
    /// EndAssetUpdateCheck.
    /// </summary>
    private bool isNewUser;

    void Awake()
    {

        //playCoverLogo 是否显示公司Logo
        if (StarUtil.GetMeta("SJSH_Config", "SJSH_LOGO")!= "[SJSH_LOGO]")
        {
            // Each override applies only when the meta value differs from its own bracketed key
            // name, so an unset entry leaves the GameConfig, GameVO or ServerConfig default in
            // place. bool.Parse and int.Parse accept only text in their own formats and sit
            // outside the try block below.
            GameConfig.playCoverLogo = bool.Parse(StarUtil.GetMeta("SJSH_Config", "SJSH_LOGO"));
        }
        
        if (StarUtil.GetMeta("SJSH_Config", "FangChenMi") != "[FangChenMi]")
        {
            GameConfig.playCoverFangChenMi = bool.Parse(StarUtil.GetMeta("SJSH_Config", "FangChenMi"));
        }

        if (StarUtil.GetMeta("SJSH_Config", "CoverSdkImage") != "[CoverSdkImage]")
        {
            GameConfig.coverSdkImage = StarUtil.GetMeta("SJSH_Config", "CoverSdkImage");
        }
        
        if (StarUtil.GetMeta("SJSH_Config", "SJSH_WorldIP") != "[SJSH_WorldIP]")
        {
            GameVO.WorldIP = StarUtil.GetMeta("SJSH_Config", "SJSH_WorldIP");
        }

        if (StarUtil.GetMeta("SJSH_Config", "SJSH_WorldPort") != "[SJSH_WorldPort]")
        {
            GameVO.WorldPort = int.Parse(StarUtil.GetMeta("SJSH_Config", "SJSH_WorldPort"));
        }


        if (StarUtil.GetMeta("SJSH_Config", "SJSH_authURL") != "[SJSH_authURL]")
        {
            ServerConfig.authURL = StarUtil.GetMeta("SJSH_Config", "SJSH_authURL");
        }

        if (StarUtil.GetMeta("SJSH_Config", "SJSH_payURL") != "[SJSH_payURL]")
        {
            ServerConfig.payURL = StarUtil.GetMeta("SJSH_Config", "SJSH_payURL");
        }

        // Only the Google login button starts visible; the other two third-party buttons are
        // hidden.
        btnFb.gameObject.SetActive(false);
        btnGC.gameObject.SetActive(false);
        btnG.gameObject.SetActive(true);
        try
        {

            // Keeps the screen from dimming while the cover runs.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // 画质设置
            Func.SetScreenQuality(PlayerPrefs.GetInt("ScreenQuality", 0));
            // 设置平台

            GameVO.setEnv(1);
            // The environment starts as 1 and is raised to 2 only when the serialized env is
            // Product.
            if (env == Env.Product)
            {
                GameVO.setEnv(2);
            }

            // The updater's parent survives scene loads; OnDownloadCompleted later destroys the
            // object named AssetBundleUpdate by looking it up.
            DontDestroyOnLoad(assetBundleUpdate.transform.parent.gameObject);
            Debug.logger.filterLogType = LogType.Warning;

            DataPort.Reset();
            // 下拉框
            initDropDown();
            // Resetting serverTimeZero and cancelling any earlier timer before InvokeRepeating
            // leaves exactly one refreshShowtime tick per second, starting from a fresh zero
            // point.
            serverTimeZero = 0;
            CancelInvoke("refreshShowtime");
            InvokeRepeating("refreshShowtime", 0f, 1f);
        }
        catch (Exception err)
        {
            // Failures inside the block are reported by stack trace, and the scene keeps running.
            Server.SocketServer.ReportErr(err.StackTrace);
        }
    }

    void refreshShowtime()
    {
        if(Singleton.Instance != null)
        {
            // Server times below 100 count as not yet received, so the clock label stays unchanged
            // until a real value arrives.
            if(Singleton.Instance.curServerTime < 100)
            {
                return;
            }
            if(serverTimeZero == 0)
            {
                // The first valid tick stores the current server Unix timestamp as the zero point;
                // later ticks show curServerTime minus it. Example: a zero of 1000 and
                // curServerTime 1600 pass a difference of 600 to the h:m format.
                serverTimeZero = int.Parse(Func.GetServerUnixTimestamp().ToString());
            }
            txtTime.text = "Game Time:"+ Func.dateFormat("h:m", Singleton.Instance.curServerTime - serverTimeZero,false,false);
        }
    }

    void Start()
    {
        try
        {
            instance = this;
            GameConfig.SetFrame();

            // The fixed step is one over the larger of 30 and the target frame rate plus 2: at 60
            // it is 1/62, about 0.0161 s, and a rate of -1 gives 1/30. The maximum frame delta is
            // capped at two fixed steps.
            Time.fixedDeltaTime = 1.0f / Mathf.Max(30, Application.targetFrameRate + 2);
            Time.maximumDeltaTime = Time.fixedDeltaTime * 2;

            btnNote.SetActive(false);

            // 载入账号、密码
            InitAccount();

            // The flag is static and so outlives a scene; clearing it lets OnClickEnterCurrentZone
            // work again when this scene loads after an earlier entry.
            isStart = false;
            LoadingBgController loadingBg = LoadingBgController.Instance;
            // Nothing plays until PlayAnimation sees the SDK initialised.
            StartCoroutine(PlayAnimation());
        }
        catch (Exception err)
        {
            Server.SocketServer.ReportErr(err.StackTrace);
        }

        // The version label joins cover text 47, the build version code and, on a second line, the
        // channel id.
        txtVersion.text = LanguageCoverData.GetCover(47) + StarUtil.GetVersionCode() + "\n" + AssetBundleUpdate.ChannelID;

        ObjTxt.SetActive(GameConfig.playCoverLogo);

        coverSdkImage.gameObject.SetActive(false);
        // The SDK splash image is loaded from Resources under Load/Texture/loading only when a
        // name is configured.
        if (!GameConfig.coverSdkImage.Equals(string.Empty))
        {
            coverSdkImage.gameObject.SetActive(true);
            coverSdkImage.sprite = Resources.Load<Sprite>("Load/Texture/loading/"+ GameConfig.coverSdkImage);
        }

        // SDK-driven logins report back through OnSDKLoginSucceed.
        VelvaRaSDK.Instance.setLoginCallback(OnSDKLoginSucceed);

    }

    IEnumerator PlayAnimation()
    {
        // Polls once per frame until VelvaRaSDK.inited turns true.
        while (!VelvaRaSDK.inited)
        {
            yield return null;
        }

        StartCoroutine(playMovice());


    }

    IEnumerator playMovice()
    {

        // With FangChenMi enabled the animator plays that state at once; otherwise it waits for
        // the end of the frame and plays the Null state. Both paths first make xlBg opaque white.
        if (GameConfig.playCoverFangChenMi)
        {
            xlBg.color = Color.white;
            coverAnimator.PlayInFixedTime("FangChenMi");
        }
        else
        {
            yield return new WaitForEndOfFrame();
            xlBg.color = Color.white;
            coverAnimator.PlayInFixedTime("Null");

        }


    }

    public void LogoPlayComplete()
    {
        // The connection still waits inside ConnectWorld until both the SDK and
        // CoverAnimation.isConnectWorld allow it.
        StartCoroutine(ConnectWorld());
    }

    IEnumerator ConnectWorld()
    {

        while (!VelvaRaSDK.inited || !CoverAnimation.isConnectWorld)
        {
            yield return null;
        }



        OnClickToConnectWorld();
    }

    /**
     * 刷新账号和密码下拉框
     */
    private void initDropDown()
    {
        dropDownAccount.Hide();
        Dictionary<string, string> accounts = SDK.Instance.getHistory();

        dropDownAccount.options.Clear();
        Dropdown.OptionData op;
        // Options are first collected in enumeration order and then added in reverse, so the entry
        // enumerated last becomes option 0. Example: history a, b, c yields options c, b, a.
        Dropdown.OptionData[] ops = new Dropdown.OptionData[accounts.Count];
        int i = 0;
        foreach (KeyValuePair<string, string> account in accounts)
        {
            op = new Dropdown.OptionData();
            op.text = account.Key;
            ops[i++] = op;
        }
        for (int j = ops.Length - 1; j >= 0; j--)
        {
            dropDownAccount.options.Add(ops[j]);
            // 最近一个
            if (j == ops.Length - 1)
            {
                // Only the first option added, the last history entry, is saved into PlayerPrefs
                // and shown as the caption, so the login fields below start from it. With empty
                // history nothing is saved and the fields keep the previously stored account.
                PlayerPrefs.SetString(GamePrefs.GameAccount.ToString(), ops[j].text);
                PlayerPrefs.SetString(GamePrefs.GamePassword.ToString(), accounts[ops[j].text]);
                dropDownAccount.captionText.text = ops[j].text;
                dropDownAccount.value = 0;
            }
        }

        // 与最近一个账号同步
        inputsLogin[0].text = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString(), string.Empty);
        inputsLogin[1].text = PlayerPrefs.GetString(GamePrefs.GamePassword.ToString(), string.Empty);

        // The forgot-password account field follows the saved account as well.
        inputsForgetPwd[0].text = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString(), string.Empty);
    }

    /**
     * 移除账号缓存
     */
    public void removeAccount(Text txt)
    {
        accountToDel = txt.text;
        // Deletion waits for the user to confirm; deleteAccount runs only through that dialog's
        // callback.
        DataPort.tip.ViewAnswer(LanguageCoverData.GetCover(48, new string[] { accountToDel }), new Action(deleteAccount), null);
    }
    public void deleteAccount()
    {
        SDK.Instance.removeHistory(accountToDel);
        // Rebuilding the dropdown also saves whichever history entry is now last as the current
        // account.
        initDropDown();
    }

    /**
     * 载入本地保存的账号
     */
    private void InitAccount()
    {
        // Fills the login fields from values saved by initDropDown or an earlier run; they stay
        // empty when nothing was saved.
        inputsLogin[0].text = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString(), string.Empty);
        inputsLogin[1].text = PlayerPrefs.GetString(GamePrefs.GamePassword.ToString(), string.Empty);

        inputsForgetPwd[0].text = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString(), string.Empty);
    }

    /**
    	 * 账号选择
    	 * @param	evt
    	 */
    public void onDropDownChanged()
    {

        inputsLogin[0].text = dropDownAccount.captionText.text;
        // The password is looked up in SDK history by the caption text, so the caption must name a
        // history entry.
        inputsLogin[1].text = SDK.Instance.getHistory()[dropDownAccount.captionText.text];

    }

    private void onInputLoginClicked(GameObject go)
    {
    }

    public void onInputLoginChanged()
    {
        // Clearing the account field restores the dropdown's current account and password.
        if(inputsLogin[0].text.Equals(string.Empty))
        {
            inputsLogin[0].text = dropDownAccount.captionText.text;
            inputsLogin[1].text = SDK.Instance.getHistory()[dropDownAccount.captionText.text];
        }
    }


    public void OnClickToConnectWorld()
    {
        // 如果已经连接了世界服务器
        if (GameVO.status == GameVO.GameStatus.InWorld)
        {
            // An existing world connection skips reconnecting and goes straight to the login
            // choice.
            showLogin();
        }
        else
        {
            // EndConnect receives the connection result.
            SocketController.connectWorld(EndConnect);
        }
            

    }


    public void EndConnect(JsonData data)
    {
        // The handler unregisters itself from local_connect so later connection events do not
        // rerun it.
        SocketController.RemoveHandle("local_connect", EndConnect);
        // state is compared as the text True; any other value marks the world as unreachable and
        // leaves the login hidden.
        if (data["state"].ToString() == "True")
        {
            GameVO.status = GameVO.GameStatus.InWorld;
            showLogin();
        }
        else
        {
            Debug.Log("EndConnect false");
            GameVO.status = GameVO.GameStatus.OutWorld;
        }
        
    }

    public void OnClickGoogle()
    {
        // Each login button passes its type string to the SDK, which reports through the callback
        // registered in Start.
        VelvaRaSDK.Instance.login("LoginType_Google");

    }
    public void OnClickGamecenter()
    {
        VelvaRaSDK.Instance.login("LoginType_GameCenter");

    }
    public void OnClickFb()
    {
			VelvaRaSDK.Instance.login("LoginType_Facebook");
    }
    /**
     * 显示登录
     * @param	evt
     * 之前 界面点击登录造成的冗余
     */
    private void showLogin()
    {
        // Branches are tried in order: an active SDK login reuses the connector's openid and
        // session key; an SDK that shows its own login view is asked to log in; a logged-out state
        // shows the account login panel; a session saved in PlayerPrefs by GetServers is reused;
        // otherwise the initial account panel opens.
        if (VelvaRaSDK.isLogin)
        {
            GetServers(com.pelsalio.starsdk.SDKConnector.openid, com.pelsalio.starsdk.SDKConnector.sessionkey);
        }
        else if (VelvaRaSDK.SDKConnect.IsShowSDKLogin)
        {
            VelvaRaSDK.Instance.login("LoginType_None");
        }
        else if (VelvaRaSDK.isLogOut)
        {
            bgPressed.SetActive(false);
            UIViewSwitcher.SetState("Account.Login", ViewState.Show);
        }
        else if(PlayerPrefs.GetString(GamePrefs.OpenId.ToString()) != string.Empty && PlayerPrefs.GetString(GamePrefs.SessionKey.ToString()) != string.Empty)
        {
            GetServers(PlayerPrefs.GetString(GamePrefs.OpenId.ToString()), PlayerPrefs.GetString(GamePrefs.SessionKey.ToString()));
        }
        else
        {
            UIViewSwitcher.SetState("Account.Init", ViewState.Show);
        }
    }

    public void OnClickAccountLogin(Toggle togIsAgree)
    {
        string account = inputsLogin[0].text;
        string pwd = inputsLogin[1].text;
        // The account needs at least 4 characters and the password at least 6 before any request
        // is sent.
        if (account.Length < 4)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(49));
            return;
        }
        if (pwd.Length < 6)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(50));
            return;
        }

        SDK.Instance.Login(account, pwd,
            delegate (string openid, string sessionKey)
            {
                // With a toggle, a checked box saves the account and password to history and an
                // unchecked one removes them; a null toggle leaves history and the dropdown
                // untouched.
                if (togIsAgree != null)
                {
                    if (togIsAgree.isOn)
                    {
                        SDK.Instance.addHistory(account, pwd);
                    }
                    else
                    {
                        SDK.Instance.removeHistory(account);
                    }

                    initDropDown();
                }

                // pwInit keeps the password that was just used to log in.
                Options.pwInit = pwd;

                GetServers(openid, sessionKey);
            },
            delegate (Dictionary<string, object> err)
            {
                DataPort.tip.ViewSys(SDK.Code2Msg(err));
                // A failed login shows the error and returns to the initial account panel.
                UIViewSwitcher.SetState("Account.Init", ViewState.Show);
            });
    }

    void OnSDKLoginSucceed(string msg)
    {
        JsonData jd = JsonMapper.ToObject(msg);

        // code is read as text and only "0" counts as success; uid and sessionkey then go to
        // GetServers.
        if ((string)jd["code"] == "0")
        {
            GetServers(jd["uid"].ToString(), jd["sessionkey"].ToString());

        }
        else
        {
            DataPort.tip.ViewSys(jd["msg"].ToString());
            // After the error text, showLogin picks a login route again.
            showLogin();
        }
    }

    public void OnClickVisitorLogin()
    {
        // The server creates a visitor account and returns its generated credentials, which are
        // saved to history so the same account can log in later.
        SDK.Instance.RegisterVisitor(
        delegate (string openid, string sessionKey, string account, string pwd)
        {
            SDK.Instance.addHistory(account, pwd);
            initDropDown();

            Options.pwInit = pwd;

            GetServers(openid, sessionKey);
        },
        delegate (Dictionary<string, object> err)
        {
            DataPort.tip.ViewSys(SDK.Code2Msg(err));
            UIViewSwitcher.SetState("Account.Init", ViewState.Show);
        });
    }

    public void OnClickRegester2Skip()
    {
        UIViewSwitcher.SetState("Account.Register", ViewState.Show);
    }

    public void OnClickAccountRegister(UnityEngine.UI.Toggle togIsAgree)
    {
        string account = inputsRegister[0].text;
        string pwd = inputsRegister[1].text;
        string pwd2 = inputsRegister[2].text;
        string email = inputsRegister[3].text;

        // Checks run in order: account length at least 4, password at least 6, matching
        // confirmation, then the agreement toggle. The email field is not required here.
        if (account.Length < 4)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(49));
            return;
        }
        if (pwd.Length < 6)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(50));
            return;
        }
        if (!pwd.Equals(pwd2))
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(51));
            return;
        }

        if (togIsAgree.isOn == false)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(52));
            return;
        }

        //注册成功回调
        SDK.Instance.Register(account, pwd, email,
            delegate (string openid, string sessionkey)
            {
                // Registration saves the credentials to history but, unlike account login, does
                // not rebuild the dropdown.
                SDK.Instance.addHistory(account, pwd);
                Options.pwInit = pwd;
                GetServers(openid, sessionkey);
            },
            delegate (Dictionary<string, object> err)
            {
                DataPort.tip.ViewSys(SDK.Code2Msg(err));
            });
    }

    public void OnClickOpenDeclare()
    {
        SDK.Instance.OpenDeclare();
    }

    public void OnInputCheckRegisterAccount()
    {
        // Names shorter than 4 fail locally; longer ones show the pending icon until the server
        // name check answers.
        if (inputsRegister[0].text.Length < 4)
        {
            registerReminders[0].text = "<color=red>" + LanguageCoverData.GetCover(42) + "</color>";
            ViewCheck(registerChecks[0], true, 1);
        }
        else
        {
            ViewCheck(registerChecks[0], true, 2);
            registerReminders[0].text = string.Empty;
            SDK.Instance.CheckUserName(inputsRegister[0].text,
              () =>
              {
                  registerReminders[0].text = LanguageCoverData.GetCover(53);
                  ViewCheck(registerChecks[0], true, 0);
              },
              (Dictionary<string, object> d) =>
              {
                  // A server err entry is shown as sent; otherwise cover text 54 appears in red.
                  if (d.ContainsKey("err"))
                  {
                      registerReminders[0].text = "<color=red>" + d["err"] + "</color>";
                  }
                  else
                  {
                      registerReminders[0].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                  }
                  ViewCheck(registerChecks[0], true, 1);
              });
        }
    }

    public void OnInputCheckRegisterPassword()
    {

        // Passwords shorter than 6 characters get the failed icon.
        if (inputsRegister[1].text.Length < 6)
        {
            registerReminders[1].text = "<color=red>" + LanguageCoverData.GetCover(55) + "</color>";
            ViewCheck(registerChecks[1], true, 1);
        }
        else
        {
            ViewCheck(registerChecks[1], true, 0);
            registerReminders[1].text = string.Empty;
        }
    }

    public void OnInputCheckRegisterPassword2()
    {

        // The confirmation must equal the password exactly; two empty fields also pass.
        if (!inputsRegister[2].text.Equals(inputsRegister[1].text))
        {
            registerReminders[2].text = "<color=red>" + LanguageCoverData.GetCover(56) + "</color>";
            ViewCheck(registerChecks[2], true, 1);
        }
        else
        {
            ViewCheck(registerChecks[2], true, 0);
            registerReminders[2].text = string.Empty;
        }
    }

    public void OnInputCheckRegisterEmail()
    {
        // An empty email is allowed: the icon is hidden and a plain, uncoloured hint is shown.
        if (inputsRegister[3].text.Length == 0)
        {
            ViewCheck(registerChecks[3], false, 0);
            registerReminders[3].text = LanguageCoverData.GetCover(57);
        }
        else
        {
            Regex r = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");

            registerReminders[3].text = string.Empty;

            if (!r.IsMatch(inputsRegister[3].text))
            {
                registerReminders[3].text = "<color=red>" + LanguageCoverData.GetCover(58) + "</color>";
                ViewCheck(registerChecks[3], true, 1);
            }
            else
            {
                ViewCheck(registerChecks[3], true, 2);
                // Only addresses that pass the pattern are sent to the server mail check.
                SDK.Instance.CheckMail(inputsRegister[3].text,
                    () =>
                    {
                        registerReminders[3].text = LanguageCoverData.GetCover(59);
                        ViewCheck(registerChecks[3], true, 0);
                    },
                    (Dictionary<string, object> d) =>
                    {
                        if (d.ContainsKey("err"))
                        {
                            registerReminders[3].text = "<color=red>" + d["err"] + "</color>";
                        }
                        else
                        {
                            registerReminders[3].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                        }
                        ViewCheck(registerChecks[3], true, 1);
                    });
            }
        }
    }

    public void OnClickSendVarificationCode(Text txtBtnTitle)
    {
        string account = inputsForgetPwd[0].text;
        // Needs at least 4 characters before asking the server for a code.
        if(account.Length < 4)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(49));
            return;
        }

        SDK.Instance.SendCode(account,
            () =>
            {
                // The button is the label's parent; it stays disabled until the countdown ends.
                txtBtnTitle.transform.parent.GetComponent<Button>().interactable = false;
                routineCountDownCodeResend = RoutineCountDownCodeResend(txtBtnTitle);
                // The coroutine is stored so AfterEnterRegsiter can stop it; a later successful
                // send overwrites the stored reference.
                StartCoroutine(routineCountDownCodeResend);

                DataPort.tip.ViewSys(LanguageCoverData.GetCover(60));
            },
            (Dictionary<string, object> err) =>
            {
                DataPort.tip.ViewSys(SDK.Code2Msg(err));
            });
    }

    /// <summary>
    /// 改绑上报验证码
    /// </summary>
    /// <param name="txtBtnTitle"></param>
    public void OnClickSendVarificationCode3(Text txtBtnTitle)
    {
        string account = inputsForgetPwd[0].text;

        // Unlike OnClickSendVarificationCode, no length check runs before this request.
        SDK.Instance.SendCode3(account,
            () =>
            {
                txtBtnTitle.transform.parent.GetComponent<Button>().interactable = false;
                routineCountDownCodeResend = RoutineCountDownCodeResend(txtBtnTitle);
                StartCoroutine(routineCountDownCodeResend);

                DataPort.tip.ViewSys(LanguageCoverData.GetCover(61));
            },
            (Dictionary<string, object> err) =>
            {
                DataPort.tip.ViewSys(SDK.Code2Msg(err));
            });
    }

    /// <summary>
    /// 60S 重发验证码
    /// </summary>
    /// <param name="txtBtnTitle"></param>
    /// <returns></returns>
    IEnumerator RoutineCountDownCodeResend(Text txtBtnTitle)
    {
        // Waits one frame, then counts 60 one-second steps showing the remaining seconds with
        // cover text 62, so the label reads 60 down to 1 before the button re-enables with text
        // 63.
        yield return null;
        int sec = 60;
        while (sec > 0)
        {
            txtBtnTitle.text = sec + LanguageCoverData.GetCover(62);
            yield return new WaitForSeconds(1f);
            sec--;
        }
        txtBtnTitle.transform.parent.GetComponent<Button>().interactable = true;
        txtBtnTitle.text = LanguageCoverData.GetCover(63);
    }

    public void OnClickSubmitResetPwd()
    {
        // A reset needs an account of at least 6 characters, a code of exactly 4 characters and a
        // new password of at least 6.
        string account = inputsForgetPwd[0].text;
        string varificationCode = inputsForgetPwd[1].text;
        string pwd = inputsForgetPwd[2].text;
        //格式在输入时验证
        if (account.Length < 6)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(64));
            return;
        }

        if (varificationCode.Length != 4)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(65));
            return;
        }
        if (pwd.Length < 6)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(50));
            return;
        }

        SDK.Instance.ResetPassword(account, varificationCode, pwd,
        () =>
        {
            // 更新登录界面输入框状态并打开
            int keep = PlayerPrefs.GetInt(GamePrefs.KeepPassword.ToString(), 0);
            // The new password replaces the saved one only when KeepPassword is 1; the login
            // fields are refilled either way.
            if (keep == 1)
            {
                PlayerPrefs.SetString(GamePrefs.GamePassword.ToString(), pwd);
            }

            inputsLogin[0].text = account;
            inputsLogin[1].text = pwd;
            Options.pwInit = pwd;

            DataPort.tip.ViewSys(LanguageCoverData.GetCover(66));
        },
        (Dictionary<string, object> err) =>
        {
            DataPort.tip.ViewSys(SDK.Code2Msg(err));
        });
    }

    /// <summary>
    /// 忘记密码账号更新描述
    /// </summary>
    public void OnInputCheckForgetPwdAccount()
    {
        // The account must be 4 to 12 characters long; within that range the icon shows pending
        // until CheckUserName2 answers.
        if (inputsForgetPwd[0].text.Length < 4 || inputsForgetPwd[0].text.Length > 12)
        {
            forgetPwdReminders[0].text = "<color=red>" + LanguageCoverData.GetCover(67) + "</color>";
            ViewCheck(forgetPwdChecks[0], true, 1);
        }
        else
        {
            ViewCheck(forgetPwdChecks[0], true, 2);
            SDK.Instance.CheckUserName2(inputsForgetPwd[0].text,
              () =>
              {
                  forgetPwdReminders[0].text = LanguageCoverData.GetCover(68);
                  ViewCheck(forgetPwdChecks[0], true, 0);
              },
              (Dictionary<string, object> d) =>
              {
                  if (d.ContainsKey("err"))
                  {
                      forgetPwdReminders[0].text = "<color=red>" + d["err"] + "</color>";
                      ViewCheck(forgetPwdChecks[0], true, 1);
                  }
                  else
                  {
                      forgetPwdReminders[0].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                      ViewCheck(forgetPwdChecks[0], true, 1);
                  }
              });
        }
    }

    /// <summary>
    /// 忘记密码验证码更新描述
    /// </summary>
    public void OnInputCheckForgetPwdCode()
    {
        // Codes must be exactly 4 characters; a code of that length is sent with the account for
        // server checking.
        if (inputsForgetPwd[1].text.Length != 4)
        {
            forgetPwdReminders[1].text = "<color=red>" + LanguageCoverData.GetCover(65) + "</color>";
            ViewCheck(forgetPwdChecks[1], true, 1);
        }
        else
        {
            ViewCheck(forgetPwdChecks[1], true, 2);
            forgetPwdReminders[0].text = string.Empty;
            SDK.Instance.CheckToken(inputsForgetPwd[0].text, inputsForgetPwd[1].text,
              () =>
              {
                  forgetPwdReminders[1].text = LanguageCoverData.GetCover(69);
                  ViewCheck(forgetPwdChecks[1], true, 0);
              },
              (Dictionary<string, object> d) =>
              {
                  if (d.ContainsKey("err"))
                  {
                      forgetPwdReminders[1].text = "<color=red>" + d["err"] + "</color>";
                  }
                  else
                  {
                      forgetPwdReminders[1].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                  }
                  ViewCheck(forgetPwdChecks[1], true, 1);
              });
        }
    }

    public void OnInputCheckForgetPwdPassword()
    {

        // The minimum here is 4 characters; passing shows cover text 43 with the success icon.
        if (inputsForgetPwd[2].text.Length < 4)
        {
            forgetPwdReminders[2].text = "<color=red>" + LanguageCoverData.GetCover(55) + "</color>";
            ViewCheck(forgetPwdChecks[2], true, 1);
        }
        else
        {
            forgetPwdReminders[2].text = LanguageCoverData.GetCover(43);
            ViewCheck(forgetPwdChecks[2], true, 0);
        }
    }

    public void OnInputCheckForgetPwdPassword2()
    {

        // The confirmation must equal the new password exactly.
        if (!inputsForgetPwd[3].text.Equals(inputsForgetPwd[2].text))
        {
            forgetPwdReminders[3].text = "<color=red>" + LanguageCoverData.GetCover(56) + "</color>";
            ViewCheck(forgetPwdChecks[3], true, 1);
        }
        else
        {
            forgetPwdReminders[3].text = string.Empty;
            ViewCheck(forgetPwdChecks[3], true, 0);
        }
    }

    /**
     * 与服务端通信，获取服务器列表
     */
    private void GetServers(string openid, string sessionkey)
    {

        // Marks the SDK as logged in and stores the session both in the connector and in
        // PlayerPrefs, so showLogin can reuse it on a later launch.
        VelvaRaSDK.isLogin = true;
        com.pelsalio.starsdk.SDKConnector.openid = openid;
        com.pelsalio.starsdk.SDKConnector.sessionkey = sessionkey;
        PlayerPrefs.SetString(GamePrefs.OpenId.ToString(), openid);
        PlayerPrefs.SetString(GamePrefs.SessionKey.ToString(), sessionkey);

        UserVO.openid = openid;
        UserVO.sessionkey = sessionkey;
        UserVO.channelid = AssetBundleUpdate.ChannelID.ToString();
        // The World.servers reply drives the rest: session key, last zone, per-zone accounts, the
        // channel table and the server panel.
        SocketController.api("World.servers",
        null,
        delegate (JsonData data)
        {
            UserVO.dsessionkey = (string)data["dsessionkey"];
            // lastzone becomes both the current and the last zone; ViewServers uses it to fill the
            // start cell and choose the panel.
            UserVO.zoneid = UserVO.lastzone = (string)data["lastzone"];

            bgPressed.SetActive(false);
            if (data["accounts"] != null)
            {
                accounts = new Dictionary<int, JsonData>();
                int i, c = data["accounts"].Count;
                for (i = 0; i < c; i++)
                {
                    // Accounts are keyed by numeric zoneid; a repeated zoneid keeps the later
                    // record.
                    var zoneid = int.Parse(data["accounts"][i]["zoneid"].ToString());
                    if (!accounts.ContainsKey(zoneid))
                    {
                        accounts.Add(zoneid, data["accounts"][i]);
                    }
                    else
                    {
                        accounts[zoneid] = data["accounts"][i];
                    }
                }
            }
            else
            {
                accounts = new Dictionary<int, JsonData>();
            }

            if (data["channel"] != null)
            {
                GameVO.channelC = new Dictionary<string, int>();
                // Each sid becomes a key with value 1 and repeats are added once; with no channel
                // entry the table is left empty.
                string[] sids = data["channel"]["sids"].ToString().ToArray(',');
                for (int i = 0; i < sids.Length; i++)
                {
                    Debug.Log("######CHANNEL C:########" + sids[i]);
                    if (!GameVO.channelC.ContainsKey(sids[i]))
                    {
                        GameVO.channelC.Add(sids[i], 1);
                    }
                }

                Debug.Log("CHANNELC CanStarCharge:" + GameConfig.canStarCharge);
            }
            else
            {
                GameVO.channelC = new Dictionary<string, int>();
            }

            ViewServers(data["servers"]);

            // The change-account button is hidden for two PT values.
            if (VelvaRaSDK.SDKConnect.PT.Equals("mi") || VelvaRaSDK.SDKConnect.PT.Equals("huawei"))
            {
                btnChange.gameObject.SetActive(false);
            }

            // 判断是否第一次加载公告
            string strDateNow = DateTime.Now.Date.ToShortDateString();
            // The notice uses the local date text. On a later call the same day it opens only if
            // NoticeShow is 0; on a day's first call it opens only if NoticeShowNew is 0, then the
            // date is stored and both flags set to 0. Example: on a first launch both flags
            // default to -1, so nothing opens, but a second login that day finds NoticeShow 0, if
            // nothing else changed it, and opens the notice.
            string dateTodayTime = PlayerPrefs.GetString(GamePrefs.NoticeTodayTime.ToString());
            if (dateTodayTime.Equals(strDateNow))
            {
                int noticeShow = PlayerPrefs.GetInt(GamePrefs.NoticeShow.ToString(), -1);
                // 一天只显示一次
                if (noticeShow == 0)
                {
                    OnClickNotice();
                }
            }
            else
            {
                int noticeShowNew = PlayerPrefs.GetInt(GamePrefs.NoticeShowNew.ToString(), -1);
                if (noticeShowNew == 0)
                {
                    OnClickNotice();
                }
                PlayerPrefs.SetString(GamePrefs.NoticeTodayTime.ToString(), strDateNow);
                PlayerPrefs.SetInt(GamePrefs.NoticeShow.ToString(), 0);
                PlayerPrefs.SetInt(GamePrefs.NoticeShowNew.ToString(), 0);
            }

        }, true);

    }

    /**
     * 展示服务器列表面板
     * @param	servers
     */
    
    private void ViewServers(JsonData servers)
    {
        btnNote.SetActive(true);
        conServerCells.Clear();
        string zoneid = UserVO.zoneid;
        // Servers are laid out two per row: odd indexes are skipped because each even index fills
        // both cells of its row with servers i and i + 1. Example: with five servers the rows hold
        // 0 and 1, 2 and 3, and 4 with its second cell hidden.
        int maxI = 2;
        ServerList = new Dictionary<string, JsonData>();
        for (int i = 0, c = servers.Count; i < c; i++)
        {
            if (i % maxI == maxI - 1)
            {
                continue;
            }

            JsonData sev = servers[i];
            // Only the first server is flagged isNew "1"; every other one, including the partner
            // filled below, gets "0".
            if (i == 0)
            {
                servers[i]["isNew"] = "1";
            }
            else
            {
                servers[i]["isNew"] = "0";
            }

            CellServers item = Instantiate(cellServer);
            item.transform.SetParent(conServerCells, false);
            item.gameObject.SetActive(true);

            // i % maxI is always 0 at this point, so server i fills cell 0 and its partner fills
            // cell 1.
            item.cell[i % maxI].SetData(servers[i], accounts);
            item.cell[i % maxI].delegateOnSelect += OnSelectServer;
            ServerList[servers[i]["id"].ToString()] = servers[i];

            // The server matching the last zone fills both the last-zone cell and the start cell,
            // so OnClickEnterCurrentZone can enter it directly.
            if (servers[i]["id"].ToString().Equals(zoneid))
            {
                lastServerCell.SetData(servers[i], null);
                lastServerCell.delegateOnSelect += OnSelectServer;
                startServerCell.SetData(servers[i], null);
            }

            if (servers.Count > i + 1)
            {
                servers[i + 1]["isNew"] = "0";
                item.cell[i % maxI + 1].SetData(servers[i + 1], accounts);
                item.cell[i % maxI + 1].delegateOnSelect += OnSelectServer;
                if (servers[i + 1]["id"].ToString().Equals(zoneid))
                {
                    lastServerCell.SetData(servers[i + 1], null);
                    startServerCell.SetData(servers[i + 1], null);
                    lastServerCell.delegateOnSelect += OnSelectServer;
                }
            }
            else
            {
                item.cell[i % maxI + 1].gameObject.SetActive(false);
            }
        }
        // With no last zone the player must pick from the list; otherwise the start panel opens
        // with that zone already chosen.
        if(zoneid == string.Empty)
        {
            UIViewSwitcher.SetState("Account.Servers", ViewState.Show);
        }
        else
        {
            UIViewSwitcher.SetState("Account.Start", ViewState.Show);
        }
        

        bgPressed.SetActive(false);
    }

    JsonData curServer;

    private void OnSelectServer(JsonData data)
    {
        // The chosen server becomes the start cell's data and the start panel returns.
        curServer = data;
        startServerCell.SetData(data, null);
        UIViewSwitcher.SetState("Account.Start", ViewState.Show);
    }


    /// <summary>
    /// Static guard set by onLoginTest once the game server accepts the login; further entries are
    /// refused until Start clears it.
    /// </summary>
    public static bool isStart;
    /**
     * 开始游戏
     * @param	evt
     */
    public void OnClickEnterCurrentZone()
    {
        // Ignores clicks once a login has completed.
        if (isStart)
            return;

        // With no zone in the start cell the game shows cover text 70 and quits.
        if (startServerCell.data == null)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(70));
            Application.Quit();
            return;
        }
        curServer = startServerCell.data;
        EnterZone(curServer["id"].ToString());
    }

    public void ChangeAccount()
    {
        UIViewSwitcher.SetState("Account.Start", ViewState.Hide);
        // Logs out of the SDK, then either waits for the SDK's own login view or shows the initial
        // account panel.
        VelvaRaSDK.Instance.logout(false);
        if (VelvaRaSDK.SDKConnect.IsShowSDKLogin)
        {
            bgPressed.SetActive(true);
        }
        else
        {
            UIViewSwitcher.SetState("Account.Init", ViewState.Show);
        }
    }


    /**
     * 通过web交互器
     * 选择服务器
     */
    private void EnterZone(string zoneid)
    {
        // The request carries an empty payload; the zone id and name are stored in UserVO before
        // it is sent.
        JsonData jd = new JsonData();
        UserVO.zoneid = zoneid;
        UserVO.zoneName = curServer["name"].ToString();

        // Points the socket at the world server before World.enterZone is sent.
        SocketController.ensureHost(GameVO.WorldIP, GameVO.WorldPort);
        SocketController.api("World.enterZone", jd, onEnterZone, true);
    }

    private void onEnterZone(JsonData p)
    {
        // Status becomes OutGame and the socket switches to the chosen zone's ip and port, read
        // from curServer.
        GameVO.status = GameVO.GameStatus.OutGame;
        UserVO.uid = int.Parse(p["uid"].ToString());
        GameVO.IP = curServer["ip"].ToString();
        GameVO.Port = int.Parse(curServer["port"].ToString());
        SocketController.connectGame(OnConnectGameServer);
    }

    /**
     * 具体某个区服务器连接
     * @param	evt
     */
    private void OnConnectGameServer(JsonData data)
    {
        // Returns without further work when ST.T("bf") is true.
        if (ST.T("bf"))
        {
            return;
        }


        SocketController _soct = SocketController.getInstance();
        // isUpdateBlock stays set until EndAssetUpdateCheck clears it for new users.
        _soct.isUpdateBlock = true;

        // Unregisters from local_connect so a reconnection does not send the login again.
        SocketController.RemoveHandle("local_connect", OnConnectGameServer);

        DeviceInfo device = DeviceInfo.deviceInfo;
        JsonData jd = new JsonData();
        // The Main.test request carries device details, the client version and the saved account
        // name.
        jd["deviceid"] = device.deviceid;
        jd["SystemHardward"] = device.SystemHardward;
        jd["SystemSoftware"] = device.SystemSoftware;
        jd["resolution"] = device.resolution;
        jd["network"] = device.network;
        jd["TelcomOper"] = device.TelcomOper;
        jd["clientVersion"] = StarUtil.GetVersionCode();
        jd["name"] = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString());

        SocketController.api("Main.test",
        jd,
        onLoginTest, true);
    }

    private void onLoginTest(JsonData j)
    {
        // Marks the cover as started so OnClickEnterCurrentZone ignores further clicks, and
        // records whether the reply has a newuser key.
        isStart = true;
        Port_sign.isLand = true;

        LoaderUI.Instance.SetLoaderUIShowHide(false);

        isNewUser = j.Keys.Contains("newuser");
    }

    public bool EndAssetUpdateCheck()
    {
        // New users get the update block lifted, the loading background started and the intro
        // scene loaded; everyone else subscribes OnDownloadCompleted and lets the updater's logo
        // script finish the downloads. The return value tells the caller which path was taken.
        if (isNewUser)
        {
            LoaderUI.Instance.SetLoaderUIShowHide(false);
            SocketController.getInstance().isUpdateBlock = false;
            LoadingBgController.Instance.Begin();
            LoadingBgController.Instance.StartProgress();
            NewUserMovie();
        }
        else
        {
            LogoScript.OnDownloadCompleted += OnDownloadCompleted;
            if (AssetBundleUpdateC.instance != null)
            {
                AssetBundleUpdateC.instance.SetLogoScript();
            }
        }

        return isNewUser;
    }

    void ContinueAssetBundle()
    {
    }

    void NewUserMovie()
    {
        // TW loads scene_openTW; English and every other language load scene_open.
        if (LanguageConfig.ID == LanguageType.EN)
            prog = SceneManager.LoadSceneAsync("scene_open");
        else if (LanguageConfig.ID == LanguageType.TW)
            prog = SceneManager.LoadSceneAsync("scene_openTW");
        else
            prog = SceneManager.LoadSceneAsync("scene_open");

        StartCoroutine(LoadingScene());
        ContinueAssetBundle();
    }

    IEnumerator LoadingScene()
    {
        // Activation is held back so the scene does not switch before the bar reaches 100; with
        // activation off, Unity's async progress stops at 0.9, which is why the first loop ends
        // there.
        prog.allowSceneActivation = false;
        LoadingBgControllerInfo loadProgress = null;
        loadProgress = LoadingBgController.Instance.AddHandle(null, null, 100);

        int toProgress = 0;
        int showProgress = 0;
        while (prog.progress < 0.9f)
        {
            // The shown value climbs one percent per frame toward the real progress. Example:
            // progress 0.45 gives a target of 45, reached over 45 frames from 0.
            toProgress = (int)(prog.progress * 100);
            Debug.Log(prog.progress);
            while (showProgress < toProgress)
            {                
                ++showProgress;
                loadProgress.customProgress = showProgress;
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }

        // After 0.9 the bar runs on to 100, one step per frame, before the loading background ends
        // and the scene is allowed to activate.
        toProgress = 100;
        while (showProgress < toProgress)
        {
            ++showProgress;
            loadProgress.customProgress = showProgress;
            yield return new WaitForEndOfFrame();
        }
        LoadingBgController.Instance.EndBegin();
        prog.allowSceneActivation = true;
    }

    /// <summary>
    /// 新手引导战斗开始
    /// </summary>
    private void OnDownloadCompleted()
    {
        BaseISingleton<RoleEffPreb>.I.GetRolePreb();
        // The handler removes itself, so each subscription made in EndAssetUpdateCheck runs it
        // once.
        LogoScript.OnDownloadCompleted -= OnDownloadCompleted;
        LoaderUI.Instance.SetLoaderUIShowHide(false);
        #region 重连服务器
        //重连逻辑
        SocketController.getInstance().before(SocketController.getInstance().updateData);
        //初始化队列phase事件（钩子接口） 
        SocketController.initLoadTip();

        // The SDK is told that the game was entered, and the status becomes InGame.
        VelvaRaSDK.Instance.submitLogin(StarExtendDataInfo.Type_EnterGame, string.Empty);
        GameVO.status = GameVO.GameStatus.InGame;

        // The updater kept alive in Awake is destroyed once downloads are done.
        if (GameObject.Find("AssetBundleUpdate")!=null)
        {
            Destroy(GameObject.Find("AssetBundleUpdate").gameObject);
        }
        #endregion
        try
        {
            // Players with teachID 2 or lower go into battle section 1011; others load their town
            // scene and Main. Any exception here is caught and ignored, so CreateTextUID still
            // runs.
            if (DataPort.user.data.teachID <= 2)
            {
                GameInfo.LoadBattleScene(DataPort.copy.GetSection(1011), 0);
            }
            else
            {
                UISceneLoader.Create(new UISceneLoadConfig("scene_" + DataPort.user.data.town, true, 40f), new UISceneLoadConfig("Main", true, 40f), true, string.Empty, true);

            }
        }
        catch (Exception)
        {
        }
        DataPort.user.CreateTextUID();


    }

    void ViewCheck(Image img, bool active, int status)
    {
        // When shown, status picks the sprite from spChecks (0 passed, 1 failed, 2 pending) and
        // the image takes the sprite's native size; when hidden, the sprite is left as it was.
        img.gameObject.SetActive(active);
        if (active)
        {
            img.sprite = spChecks[status];
            img.SetNativeSize();
        }
    }


    public void OnClickNotice()
    {
        Notice.Open(this.transform.parent);
    }




    /// <summary>
    /// 验证输入的手机号
    /// </summary>
    /// <param name="txt"></param>
    /// <returns></returns>
    public bool isMobile(string txt)
    {
        // Accepts exactly 11 digits: a leading 1, a second digit from 3 to 9, then nine more
        // digits. Example: 13000000000 matches, while 12000000000 and any ten-digit number do not.
        string pattern = @"^1[3456789]{1}\d{9}$";
        if (Regex.IsMatch(txt, pattern))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 手机号注册换皮 （输入手机号多一个 验证码按钮）
    /// </summary>
    public void OnInputCheckRegister2Account()
    {
        // Invalid numbers fail locally; valid ones show the pending icon until the server mobile
        // check answers.
        if (!isMobile(inputsRegister2[0].text))
        {
            register2Reminders[0].text = "<color=red>" + LanguageCoverData.GetCover(71) + "</color>";
            ViewCheck(register2Checks[0], true, 1);
        }
        else
        {
            ViewCheck(register2Checks[0], true, 2);
            register2Reminders[0].text = string.Empty;
            SDK.Instance.CheckMobile(inputsRegister2[0].text,
              () =>
              {
                  register2Reminders[0].text = LanguageCoverData.GetCover(72);
                  ViewCheck(register2Checks[0], true, 0);
              },
              (Dictionary<string, object> d) =>
              {
                  if (d.ContainsKey("err"))
                  {
                      register2Reminders[0].text = "<color=red>" + d["err"] + "</color>";
                  }
                  else
                  {
                      register2Reminders[0].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                  }
                  ViewCheck(register2Checks[0], true, 1);
              });
        }
    }



    public void OnInputCheckRegister2Password()
    {

        // The password at index 2 needs at least 6 characters.
        if (inputsRegister2[2].text.Length < 6)
        {
            register2Reminders[2].text = "<color=red>" + LanguageCoverData.GetCover(55) + "</color>";
            ViewCheck(register2Checks[2], true, 1);
        }
        else
        {
            ViewCheck(register2Checks[2], true, 0);
            register2Reminders[2].text = string.Empty;
        }
    }

    public void OnInputCheckRegister2Password2()
    {

        if (!inputsRegister2[3].text.Equals(inputsRegister2[2].text))
        {
            register2Reminders[3].text = "<color=red>" + LanguageCoverData.GetCover(56) + "</color>";
            ViewCheck(register2Checks[3], true, 1);
        }
        else
        {
            register2Reminders[3].text = string.Empty;
            ViewCheck(register2Checks[3], true, 0);
        }
    }
    /// <summary>
    /// 手机号注册验证码更新描述
    /// </summary>
    public void OnInputCheckRegister2Token()
    {
        // Codes must be exactly 4 characters before CheckToken2 checks them against the mobile
        // number in index 0.
        if (inputsRegister2[1].text.Length != 4)
        {
            register2Reminders[1].text = "<color=red>" + LanguageCoverData.GetCover(65) + "</color>";
            ViewCheck(register2Checks[1], true, 1);
        }
        else
        {
            ViewCheck(register2Checks[1], true, 2);
            register2Reminders[0].text = string.Empty;
            SDK.Instance.CheckToken2(inputsRegister2[0].text, inputsRegister2[1].text,
              () =>
              {
                  register2Reminders[1].text = LanguageCoverData.GetCover(69);
                  ViewCheck(register2Checks[1], true, 0);
              },
              (Dictionary<string, object> d) =>
              {
                  if (d.ContainsKey("err"))
                  {
                      register2Reminders[1].text = "<color=red>" + d["err"] + "</color>";
                  }
                  else
                  {
                      register2Reminders[1].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                  }
                  ViewCheck(register2Checks[1], true, 1);
              });
        }
    }
    /// <summary>
    /// 发送验证码
    /// </summary>
    /// <param name="txtBtnTitle"></param>
    public void OnClickSendVarificationCode2(Text txtBtnTitle)
    {
        string account = inputsRegister2[0].text;
        // A code is sent only for a valid mobile number; a successful send starts the shared
        // 60-second countdown.
        if (!isMobile(inputsRegister2[0].text))
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(71));
            return;
        }

        SDK.Instance.SendCode2(account,
            () =>
            {
                txtBtnTitle.transform.parent.GetComponent<Button>().interactable = false;
                routineCountDownCodeResend = RoutineCountDownCodeResend(txtBtnTitle);
                StartCoroutine(routineCountDownCodeResend);

                DataPort.tip.ViewSys(LanguageCoverData.GetCover(73));
            },
            (Dictionary<string, object> err) =>
            {
                DataPort.tip.ViewSys(SDK.Code2Msg(err));
            });
    }
    public void OnClickAccountRegister2(UnityEngine.UI.Toggle togIsAgree)
    {
        string account = inputsRegister2[0].text;
        string pwd = inputsRegister2[2].text;
        string token = inputsRegister2[1].text;

        // Checks run in order: mobile format, password of 6 or more characters, code of exactly 4,
        // the agreement toggle, then matching confirmation.
        if (!isMobile(inputsRegister2[0].text))
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(74));
            return;
        }
        if (pwd.Length < 6)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(50));
            return;
        }
        if (token.Length != 4)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(65));
            return;
        }
        if (togIsAgree.isOn == false)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(52));
            return;
        }
        if (!inputsRegister2[3].text.Equals(inputsRegister2[2].text))
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(51));
            return;
        }

        //注册成功回调
        SDK.Instance.Register2(account, pwd, token,
            delegate (string openid, string sessionkey)
            {
                SDK.Instance.addHistory(account, pwd);
                Options.pwInit = pwd;
                GetServers(openid, sessionkey);
            },
            delegate (Dictionary<string, object> err)
            {
                DataPort.tip.ViewSys(SDK.Code2Msg(err));
            });
    }

    public void OnClickBoundMobile(UnityEngine.UI.Toggle togIsAgree)
    {
        // Binding needs an account and password already saved in PlayerPrefs; they are sent along
        // with the mobile number and code.
        string account = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString(), string.Empty);
        string pwd = PlayerPrefs.GetString(GamePrefs.GamePassword.ToString(), string.Empty);
        if(account.Equals(string.Empty) || pwd.Equals(string.Empty))
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(75));
            return;
        }

        string mobileNumber = boundMobileInputs[0].text;
        string token = boundMobileInputs[1].text;
        if (!isMobile(boundMobileInputs[0].text))
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(74));
            return;
        }
        if (token.Length != 4)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(65));
            return;
        }

        SDK.Instance.BoundMobile(account, pwd, mobileNumber, token,
            delegate
            {
                // 更新登录界面输入框状态并打开
                int keep = PlayerPrefs.GetInt(GamePrefs.KeepPassword.ToString(), 0);
                // As after a password reset, the password is saved again only when KeepPassword is
                // 1, and the login fields are refilled.
                if (keep == 1)
                {
                    PlayerPrefs.SetString(GamePrefs.GamePassword.ToString(), pwd);
                }

                inputsLogin[0].text = account;
                inputsLogin[1].text = pwd;
                Options.pwInit = pwd;

                DataPort.tip.ViewSys(LanguageCoverData.GetCover(76));
            },
            delegate (Dictionary<string, object> err)
            {
                DataPort.tip.ViewSys(SDK.Code2Msg(err));
            });
    }

    public void OnInputCheckBoundMobile()
    {
        // Same local format check and pending server check as the registration mobile field, using
        // the binding form's own inputs and icons.
        if (!isMobile(boundMobileInputs[0].text))
        {
            boundMobileReminders[0].text = "<color=red>" + LanguageCoverData.GetCover(71) + "</color>";
            ViewCheck(boundMobileChecks[0], true, 1);
        }
        else
        {
            ViewCheck(boundMobileChecks[0], true, 2);
            boundMobileReminders[0].text = string.Empty;
            SDK.Instance.CheckMobile(boundMobileInputs[0].text,
              () =>
              {
                  boundMobileReminders[0].text = LanguageCoverData.GetCover(72);
                  ViewCheck(boundMobileChecks[0], true, 0);
              },
              (Dictionary<string, object> d) =>
              {
                  if (d.ContainsKey("err"))
                  {
                      boundMobileReminders[0].text = "<color=red>" + d["err"] + "</color>";
                  }
                  else
                  {
                      boundMobileReminders[0].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                  }
                  ViewCheck(boundMobileChecks[0], true, 1);
              });
        }
    }

    public void OnInputCheckBoundMobileToken()
    {
        // Codes must be exactly 4 characters before they are checked against the binding mobile
        // number.
        if (boundMobileInputs[1].text.Length != 4)
        {
            boundMobileReminders[1].text = "<color=red>" + LanguageCoverData.GetCover(65) + "</color>";
            ViewCheck(boundMobileChecks[1], true, 1);
        }
        else
        {
            ViewCheck(boundMobileChecks[1], true, 2);
            boundMobileReminders[0].text = string.Empty;
            SDK.Instance.CheckToken2(boundMobileInputs[0].text, boundMobileInputs[1].text,
              () =>
              {
                  boundMobileReminders[1].text = LanguageCoverData.GetCover(69);
                  ViewCheck(boundMobileChecks[1], true, 0);
              },
              (Dictionary<string, object> d) =>
              {
                  if (d.ContainsKey("err"))
                  {
                      boundMobileReminders[1].text = "<color=red>" + d["err"] + "</color>";
                  }
                  else
                  {
                      boundMobileReminders[1].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                  }
                  ViewCheck(boundMobileChecks[1], true, 1);
              });
        }
    }
    /// <summary>
    /// 发送验证码
    /// </summary>
    /// <param name="txtBtnTitle"></param>
    public void OnClickSendVarificationCodeBoundMobile(Text txtBtnTitle)
    {
        string mobileNumber = boundMobileInputs[0].text;
        // Same send flow as the registration form, reading the number from the binding input.
        if (!isMobile(boundMobileInputs[0].text))
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(71));
            return;
        }

        SDK.Instance.SendCode2(mobileNumber,
            () =>
            {
                txtBtnTitle.transform.parent.GetComponent<Button>().interactable = false;
                routineCountDownCodeResend = RoutineCountDownCodeResend(txtBtnTitle);
                StartCoroutine(routineCountDownCodeResend);

                DataPort.tip.ViewSys(LanguageCoverData.GetCover(73));
            },
            (Dictionary<string, object> err) =>
            {
                DataPort.tip.ViewSys(SDK.Code2Msg(err));
            });
    }

    public void BeforeEnterRegister()
    {
        int i, c;

        // Clears every field in both registration forms and hides its icon; each check array must
        // be at least as long as its input array.
        c = inputsRegister2.Length;
        for (i = 0; i < c; i++)
        {
            inputsRegister2[i].text = string.Empty;
            register2Checks[i].gameObject.SetActive(false);
        }

        c = inputsRegister.Length;
        for (i = 0; i < c; i++)
        {
            inputsRegister[i].text = string.Empty;
            registerChecks[i].gameObject.SetActive(false);
        }


        // Re-enables the send-code button and restores its label, because stopping a countdown
        // early leaves the button disabled.
        txtSendCode.transform.parent.GetComponent<Button>().interactable = true;
        txtSendCode.text = LanguageCoverData.GetCover(34);
    }

    public void AfterEnterRegsiter()
    {
        // Stops a running countdown when the register view is left and drops the reference.
        if (routineCountDownCodeResend != null)
        {
            StopCoroutine(routineCountDownCodeResend);
        }
        routineCountDownCodeResend = null;
    }

    public void BeforeEnterFindPassword()
    {
        int i, c;
        c = inputsForgetPwd.Length;
        // The account field is refilled from the saved account and skipped by the loop; only the
        // code and password fields and their icons are cleared.
        inputsForgetPwd[0].text = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString(), string.Empty);
        for (i = 0; i < c; i++)
        {
            if (i == 0)
                continue;
            inputsForgetPwd[i].text = string.Empty;
            forgetPwdChecks[i].gameObject.SetActive(false);
        }

    }

    private void OnDestroy()
    {
        // Clears the static reference so it does not outlive this object.
        instance = null;
    }

    private void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
        }
    }
}
