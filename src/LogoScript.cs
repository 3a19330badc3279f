/*
 * Runs the startup asset-update screen. Start hooks handlers onto an AssetBundleUpdate under a new
 * request key. Once Cover.isStart is set, Update polls that updater every frame for
 * initialization, errors and state. After the user accepts any download size, the collected bundle
 * list goes to LoadAssets. When that load completes, the code preloads shaders, initializes the
 * load manager and database, loads the initial bundles, probes the database and initializes
 * languages, and then fires the static OnDownloadCompleted. Connection and error prompts go
 * through TipSimple, and each retry lengthens the wait before the reconnect prompt.
 */
using UnityEngine;
using System.Collections.Generic;
using AssetBundles;
using System;

public class LogoScript : MonoBehaviour
{
    public AssetBundleUpdate abu;

    public Animator animator;    

    public bool checkUpdate;
    public bool isOK;

    /// <summary>
    /// Set whenever this screen raises its connection or init-asset tip, so HideConnectionTip
    /// cancels only a tip that it raised.
    /// </summary>
    bool showConnectionTip = false;
    /// <summary>
    /// Bundle list built by the check in Update and later passed to every LoadAssets call. It stays
    /// null until that check has run, so the load methods depend on it running first.
    /// </summary>
    private List<string> reques;
    public static System.Action OnDownloadCompleted;
    
    public AssetBundleUpdate updateTesting;
    /// <summary>
    /// Request key for this screen. Download events that carry any other key are ignored by the
    /// completion and cancel handlers.
    /// </summary>
    public string updateTestingKey = string.Empty;
    /// <summary>
    /// Last error shown, so the same updater error is not raised again on every frame.
    /// </summary>
    public string Error = string.Empty;
    float firstTimeShowConnetTip = -1;//记录登陆界面开始显示连接服务器提示的初始时间
    int numConnoet = 0;
    /// <summary>
    /// Seconds to wait before the reconnect prompt: 4 at first, then one more per ReConnect up to 5
    /// retries, so at most 9.
    /// </summary>
    int timeHoldConnet { get { return 4 + numConnoet; } }//等待连接的时间
    bool isReConnect = false;

    private TipSimpleVo vo;
    private float lastT;

    public static LogoScript instance = null;

    /// <summary>
    /// A new array is built on every access. "town/ui" appears three times, and the duplicates are
    /// passed on as they are.
    /// </summary>
    string[] initAsset
    {
        get
        {
            return new string[]{"font","icon/equip", "icon/head", "icon/hero", "icon/item", "icon/money", "icon/title", "icon/rune", "icon/gem", "town/ui", "icon/skill"
            , "icon/dress" ,"icon/ride", "town/ui", "town/ui", "icon/maid",  "town/notice", "icon/science", "icon/artifact", "icon/egg","language", "common/eff", "common/ui", "common/roleref", "fight/roleref", "fight/role", "fight/enemyref", "fight/eff","fight/data"
            };
        }
    }

    void Awake()
    {
        instance = this;
        // Falls back to the Animator on the same object when none is assigned.
        if (this.animator == null)
        {
            this.animator = GetComponent<Animator>();
        }
       
    }
    void Start() {
        try
        {
            // When isOK is already true no handlers are hooked, and checkUpdate is set so that
            // Update skips the whole check.
            if (isOK == false)
            {
                updateTestingKey = updateTesting.GetNewRequestGuid();//获取guid
                // Refusing the download for this key quits the application.
                updateTesting.OnNetDownloadCancel += (AssetBundleUpdate arg1, string[] arg2, string argKey) =>
                {
                    if (updateTestingKey == argKey)
                    {
                        //点击拒绝下载的操作
                        Application.Quit();
                    }
                };

                // When the network download for this key completes, the handler answers with the
                // list from GetBundleList("0").
                updateTesting.OnNetCompletedDownload[updateTestingKey] = (AssetBundleUpdate abu, string[] request, string[] netDownload) =>
                {
                    return AssetBundleUpdate.GetBundleList("0");
                };

                updateTesting.OnDownloadCompleted += (AssetBundleUpdate arg1, string[] arg2, string argKey) => {
                    if (updateTestingKey == argKey)
                    {
                        // Order matters here. Caching use and shader preloading come first, and
                        // IsLoadLoadManager is set before LoadManager is initialized. Then the
                        // database is initialized, and initAsset plus list "0" load under the name
                        // "unloadBunlde". When that load finishes, isOK is set and the updater
                        // passed to the callback is destroyed.
                        AssetBundleUpdate.doCachingMakeUsed = true;                       

                        AssetBundleUpdate.PreloadedShaders();

                        //LoadManager singleton init
                        AssetBundleUpdate.IsLoadLoadManager = true;
                        LoadManager.Instance.Init();
                        Singleton.Instance.InitDB(false);

                        //loaded init asset
                        List<string> req = new List<string>(initAsset);
                        req.AddRange(AssetBundleUpdate.GetBundleList("0"));
                        LoadManager.LoadAssetBundle(req.ToArray(), "unloadBunlde", null, null, null, (AssetBundleUpdate arg3, string[] arg4) =>
                        {
                            isOK = true;
                            Destroy(arg3);
                        });
                    }
                    
                    if (updateTestingKey != argKey)
                        return;

                    // This probe runs only for completion events carrying this screen's key. If the
                    // first database read throws, an error is shown and neither language init nor
                    // OnDownloadCompleted runs.
                    bool isError = false;
                    try
                    {
                        Singleton.Instance.DBH.SelectFirstDB<Base_ai>("base_ai", "id=1", string.Empty);
                    }
                    catch
                    {
                        isError = true;
                        DataPort.tip.ViewSys("incompatible x86");
                    }
                    if (isError)
                        return;

                    Language.Init();
                    if (OnDownloadCompleted != null)
                        OnDownloadCompleted();
                };
                // Network download errors are handled by a retry prompt.
                updateTesting.OnDownloadNetWWWsError += TryDownloadError;
            }
            else
            {
                isOK = true;
                checkUpdate = true;
            }

        }
        catch (Exception ex)
        {
            // A failure while hooking handlers is only reported with its stack trace, and the
            // screen stays up without them.
            Server.SocketServer.ReportErr(ex.StackTrace);
        }
    }

    private void TryDownloadError(AssetBundleUpdate abu)
    {
        // The prompt's onCancel action calls DownloadErrorNetWWWs on the failing updater and then
        // sets its downloadNetErrorWWWs flag.
        TipSimple.Reset(new TipSimpleVo()
        {
            content = LanguageCoverData.GetCover(113),
            isEnter = true,
            onCancel = () =>
            {
                abu.DownloadErrorNetWWWs();
                abu.downloadNetErrorWWWs = true;
            }
        });
    }

    public void EndLogo()
    {
    }

    void Update()
    {
        // Update does nothing until Cover starts. After checkUpdate is set, the size check never
        // runs again, because ReConnect does not clear the flag.
        if (!Cover.isStart)
            return;
        if (checkUpdate == false)
        {
            if (AssetBundleUpdate.IsInitialize)
            {
                checkUpdate = true;
                HideConnectionTip();
                // The list starts from the dependencies that CheckAssetDependencies returns for
                // bundle list "1".
                reques = new List<string>(updateTesting.CheckAssetDependencies(AssetBundleUpdate.GetBundleList("1")));
                string[] newArray = AssetBundleUpdate.versionInfoList.newVersionList;

                {
                    // This block keeps only the new-version bundles that are both marked used and
                    // already in reques, in reques order. For example, newVersionList {a,b,c},
                    // used {a,c} and reques {c,x} give newArray {c}.
                    HashSet<string> ast = new HashSet<string>();
                    int maxArray = newArray.Length;
                    for (int i = 0; i < maxArray; i++)
                    {
                        if (AssetBundleUpdate.UsedAssetBundleInfo.Contains(newArray[i]))
                        {
                            ast.Add(newArray[i]);
                        }
                    }
                    List<string> newLists = new List<string>();

                    int maxList = reques.Count;
                    for (int i = 0; i < maxList; i++)
                    {
                        if (ast.Contains(reques[i]))
                        {
                            newLists.Add(reques[i]);
                        }
                    }
                    newArray = newLists.ToArray();
                }

                // List "0", initAsset and the filtered new bundles are appended, so entries can
                // repeat, since every filtered bundle is already in reques.
                reques.AddRange(AssetBundleUpdate.GetBundleList("0"));
                reques.AddRange(initAsset);
                reques.AddRange(newArray);

                int net = 0;
                int str = 0;
                // The two sizes are stored statically, and EndAssetUpdateCheck later uses their
                // sum to size the progress bar.
                updateTesting.GetSizeForDown(reques.ToArray(), true, true, out net, out str);
                AssetBundleUpdate.firstNetSize = net;
                AssetBundleUpdate.firstStreamingSize = str;
                // A nonzero network size asks the user first, shown as net divided by 1024 twice,
                // so 5242880 shows as 5. Accepting continues and refusing quits.
                if (net > 0)
                {
                    TipSimple.UnActive();
                    DataPort.tip.ViewAnswer(string.Format(LanguageCoverData.GetCover(114), (net / 1024f / 1024f)), () =>
                    {
                        EndAssetUpdateCheck();
                    }, () =>
                    {
                        Application.Quit();
                    });                    
                }
                else {                    

                    EndAssetUpdateCheck();
                }
            }
            else if (!string.IsNullOrEmpty(updateTesting.Error))
            {
                // Reacts only when the error text changes, so a repeated identical error raises no
                // new prompt.
                if (!string.Equals(updateTesting.Error, Error))
                {
                    Error = updateTesting.Error;
                    HideConnectionTip();

                    TipSimpleVo vo = new TipSimpleVo();
                    // For a new-version error the text is split on '*', and the second piece is
                    // opened with OpenURL before the application quits.
                    if (Error.StartsWith(AssetBundleUpdate.optionCodeNewVersion))
                    {
                        string[] arr = Error.ToArray('*');
                        vo.content = LanguageCoverData.GetCover(98);
                        vo.isEnter = true;
                        vo.onCancel = () =>
                        {
                            Application.OpenURL(arr[1]);
                            Application.Quit();
                        };
                        TipSimple.Reset(vo);
                    }
                    else {
                        // Any other error is shown as it is, and confirming it shows the
                        // connection tip again and restarts initialization through ReConnect.
                        vo.content = Error;
                        vo.isEnter = true;
                        vo.onCancel = () =>
                        {
                            ShowConnectionTip();
                            ReConnect();
                        };

                        TipSimple.Reset(vo);
                    }
                }
            }            
            else if (updateTesting.State == AssetBundleUpdateState.CatchComplete)
            {
                ShowInitAssetTip();
            }
            else
            {
                // -1 marks the timer as unset, so the wait starts on the first frame of this
                // branch and again after each ReConnect.
                if (firstTimeShowConnetTip == -1)
                    firstTimeShowConnetTip = Time.realtimeSinceStartup;

                // After the timeout, if no load message is arriving, the reconnect prompt appears
                // once. isReConnect blocks repeats until ReConnect clears it. Before the timeout,
                // the connection tip is refreshed with the current load message instead.
                if (Time.realtimeSinceStartup > firstTimeShowConnetTip + timeHoldConnet)//等待几秒后还是无返回则弹出提示框
                                {
                    if (string.IsNullOrEmpty(AssetBundleUpdate.loadMsg))//是否正在接收数据
                    {
                        if (!isReConnect)
                        {
                            isReConnect = true;
                                                        ShowReConnectAnswer(LanguageCoverData.GetCover(99));
                        }
                    }
                }
                else
                {
                    ShowConnectionTip((int)updateTesting.State);
                }
            }
        }
    }


    private void ReConnect()
    {
        // The retry count is capped at 5, which caps timeHoldConnet at 9.
        if (numConnoet < 5)
            numConnoet++;

        // The timer, prompt flag and last error are cleared before ResetInit, so the next wait
        // restarts and the next error is shown even if its text is the same.
        firstTimeShowConnetTip = -1;
        isReConnect = false;
        Error = string.Empty;
        updateTesting.ResetInit();
    }

    public void NewUserLoad()
    {
        // This path loads with no streaming progress UI and with network downloading allowed.
        updateTesting.useTestingStreamingAssetUI = false;
        updateTesting.downloadNetworkYes = true;

        updateTesting.LoadAssets(reques.ToArray(), true, updateTestingKey);
    }

    void EndAssetUpdateCheck()
    {
        // Cover decides whether the new-user path takes over. Otherwise, when any size was found,
        // one progress UI serves both network and streaming, with the two sizes summed as its
        // total.
        bool isNeedNewUserLoad = Cover.instance.EndAssetUpdateCheck();

        if (isNeedNewUserLoad) NewUserLoad();
        else
        {
            if ((AssetBundleUpdate.firstNetSize + AssetBundleUpdate.firstStreamingSize) != 0)
            {
                UpdateTestingUI ut = UpdateTestingUI.CreateTestingStreamingAssetUI() as UpdateTestingUI;
                updateTesting.testingNetAssetUI = ut;
                updateTesting.testingStreamingAssetUI = ut;
                updateTesting.autoDestroyStreamingAssetUI = false;
                ut.totalDownloadSize = AssetBundleUpdate.firstNetSize + AssetBundleUpdate.firstStreamingSize;
                updateTesting.OnStremaingCompletedDownload = (up) =>
                {
                    // Progress follows the updater's streaming total as each streaming download
                    // completes.
                    ut.currentDownloadSize = up.streamingTotalDownloadSize;
                };
                updateTesting.useTestingStreamingAssetUI = true;
                updateTesting.downloadNetworkYes = true;
            }
            updateTesting.LoadAssets(reques.ToArray(), true, updateTestingKey);
        }
    }

    void downLoad()
    {
        // Unlike the other load paths, this one passes false as the second argument.
        updateTesting.LoadAssets(reques.ToArray(), false, updateTestingKey);
    }
    void dontDownLoad()
    {
        Application.Quit();
    }
    void OnDestroy()
    {
        instance = null;
        // The static callback is cleared so that it does not keep this screen's handlers after the
        // screen is gone.
        OnDownloadCompleted = null;
    }

    void ShowReConnectAnswer(string content)
    {
        TipSimple.UnActive();
        // Initialization is stopped before asking. Retrying goes through ReConnect and cancelling
        // quits.
        updateTesting.StopIEInit();
        DataPort.tip.ViewAnswer(content, () =>
        {
            ReConnect();
        }, () =>
        {//取消的话不连续更新资源了
            Application.Quit();
        });
    }
    void ShowConnectionTip(int code = -1)
    {
        string content = LanguageCoverData.GetCover(100) + AssetBundleUpdate.loadMsg;
        // The first call creates the tip record and notes the time. Later calls reuse the same
        // record, change only its text and show it again.
        if (showConnectionTip == false)
        {
            lastT = Time.realtimeSinceStartup;
            vo = new TipSimpleVo();
            vo.content = content;
            vo.isHidCancel = true;
            TipSimple.Reset(vo);
            showConnectionTip = true;
        }
        else
        {
            if (vo != null)
            {
                vo.content = content;
                vo.isHidCancel = true;
                TipSimple.Reset(vo);
            }
        }
    }
    void ShowInitAssetTip()
    {
        TipSimple.Reset(new TipSimpleVo() { content = LanguageCoverData.GetCover(101), isHidCancel = true });
        // The flag is set so that HideConnectionTip also cancels this tip.
        showConnectionTip = true;
    }
    void HideConnectionTip()
    {
        if (showConnectionTip == true)
        {
            TipSimple.Cancel();
            showConnectionTip = false;
        }
    }
}
