/*
 * Persistent game hub attached to the "God" prefab. Instance loads and instantiates that prefab on
 * first access, and Awake keeps only the first copy alive across scenes. It owns the database
 * handle, which InitDB loads from the "db" asset bundle, the global event hub and the Function2UI
 * helper. It also holds a server clock that advances with local real time. CreatBg runs on load,
 * separately from the singleton, and builds a persistent background camera and canvas. Focus loss
 * slows time to nearly zero outside fights. Reconnection is scheduled with a 0.2 s delay.
 */
using AssetBundles;
using LayerM;
using LitJson;
using Server;
using SimpleSQL;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Effect;

/// <summary>
/// 从Unity继承一个单例基类
/// </summary>
public class Singleton : MonoBehaviour
{
    private static Singleton _instance;
    private GameObject Tip;
    private GlobalEvent globalEvent;
    public Transform canvas;//UI层用来创建UI
    public Function2UI func = new Function2UI();

    [RuntimeInitializeOnLoadMethod]
    public static void CreatBg()
    {
        // Builds a camera at depth -9999, so it renders before every other camera. It clears the
        // screen to black, then a full-stretch tinted image covers it on a screen-space canvas.
        GameObject bgObj = new GameObject("DefaultBg");
        bgObj.transform.position = new Vector3(99999, 0);
        bgObj.AddComponent<DefalutBg>();
        var canvas_cam = bgObj.AddComponent<Camera>();

        canvas_cam.clearFlags = CameraClearFlags.SolidColor;
        canvas_cam.backgroundColor = Color.black;
        canvas_cam.depth = -9999;
        GameObject canvas = new GameObject("Canvas");
        canvas.transform.SetParent(bgObj.transform,false);
        var c = canvas.AddComponent<Canvas>();
        c.renderMode = RenderMode.ScreenSpaceCamera;
        c.worldCamera = canvas_cam;
        var bg = new GameObject("Bg");
        bg.transform.SetParent(canvas.transform, false);
        Image img = bg.AddComponent<Image>();
        img.rectTransform.anchorMin = Vector2.zero;
        img.rectTransform.anchorMax = Vector2.one;
        img.rectTransform.localPosition = Vector3.zero;
        img.rectTransform.localEulerAngles = Vector3.zero;
        img.color = new Color(209 / 255.0f, 183 / 255.0f, 130 / 255.0f);
        DontDestroyOnLoad(bgObj);
    }

    //单例模式
    public static Singleton Instance
    {
        // Unity's overloaded null test also treats a destroyed instance as missing and triggers
        // reloading the prefab. Awake of the new copy assigns _instance as well.
        get
        {
           
            if (!_instance)
            {
                GameObject gameObj = Resources.Load<GameObject>("God");
                _instance = Instantiate(gameObj).GetComponent<Singleton>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// god已经创建
    /// </summary>
    public static bool isValue
    {
        // Reports whether the hub exists, without creating it as Instance would.
        get
        {
            return _instance != null;
        }
    }
    
    /// <summary>
    /// 目前只想将SimpleSql做成gameObj来用
    /// </summary>
    public SimpleSQLManager sqlManager;

    private DBHandle _db = new DBHandle();
    /// <summary>
    /// 访问数据DB
    /// </summary>
    public DBHandle DBH
    {
        get
        {
            return _db;
        }
    }
    /// <summary>
    /// 初始化DB
    /// </summary>
    public bool changeWorkingName;
    /// <summary>
    /// These inspector values are copied onto sqlManager in InitDB before the database file is
    /// assigned.
    /// </summary>
    public string workingName;
    public bool overwriteIfExists;
    public bool debugTrace;

    void Awake()
    {
        // A second copy, for example from a scene that also contains the prefab, destroys itself
        // so only one hub exists.
        if (_instance != null && _instance != this)
        {
            GameObject.Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
            GameObject.DontDestroyOnLoad(this.gameObject);
            // Created before anything else here, so AddEvent and SendEvent do not hit a null hub.
            init_globalEvent();
            // The database is loaded here only if the asset bundle loader is already up; otherwise
            // InitDB has to be called later.
            if (AssetBundleUpdate.IsLoadLoadManager&&!isInitDB)
            {
                InitDB();
            }

            if (!LayerManager.valid)
            {
                new LayerManager();
            }

            if (!Effect.EffectManager.IsValid())
            {
                EffectManager.CreateInstance();
            }
            if (!RoleEffPreb.IsValid())
            {
                RoleEffPreb.CreateInstance();
            }
        }
    }

    private bool isInitDB = false;
    /// <summary>
    /// Runs once; later calls return at once. It requires the "db" asset bundle to be loaded
    /// already, and it shows the cached UI prefab after the database is ready.
    /// </summary>
    public void InitDB(bool editor = false)
    {
        if (isInitDB)
        {
            return;
        }
        string assetBundleName;
        TextAsset obj= null;

        //loadDbFromPatch
        LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle("db", out assetBundleName);
        obj = bundle.m_AssetBundle.LoadAsset<TextAsset>("_db");

        sqlManager.changeWorkingName = changeWorkingName;
        sqlManager.workingName = workingName;
        sqlManager.overwriteIfExists = overwriteIfExists;
        sqlManager.debugTrace = debugTrace;

        sqlManager.databaseFile = obj;

        //SimpleSql引发的首次创建数据时间CPU峰值，需要及早激活
        sqlManager.gameObject.SetActive(true);

        _db.Init(sqlManager);

        isInitDB = true;
        UICache.ShowPrefab();
    }

    void SetTargetFrameRate()
    {
    }

    void init_net()
    {
        SocketServer.Init();
    }

    int _curServerTime = -1;
    /// <summary>
    /// 当前服务器时间
    /// </summary>
    public int curServerTime
    {
        get
        {
            // Whole seconds of local real time are added to the last server value. Example: set to
            // 1000 at realtime 50.7 (stored as 50), then read at 53.2, gives 1003. Before any set
            // the base is -1.
            return _curServerTime + (int)Time.realtimeSinceStartup - _realtimeSinceStartup;
        }
        set
        {
            _realtimeSinceStartup = (int)Time.realtimeSinceStartup;
            _curServerTime = value;
        }
    }

    void init_globalEvent()
    {
        globalEvent = new GlobalEvent();
    }

    public int dayZero;
    
    int _realtimeSinceStartup;

    GlobalTimer _globalTimer;
    /// <summary>
    /// 全局计时api
    /// </summary>
    public GlobalTimer globalTimer
    {

        get
        {
            // Requires an object named God(Clone), which is the name Instantiate gives the prefab
            // copy. A GlobalTimer is added to it on first use.
            if (GameObject.Find("God(Clone)").GetComponent<GlobalTimer>() == null)
            {

                GameObject.Find("God(Clone)").AddComponent<GlobalTimer>();
            }

            _globalTimer = GameObject.Find("God(Clone)").GetComponent<GlobalTimer>();

            return _globalTimer;
        }
    }

    /// <summary>
    /// 全局触发api
    /// 添加事件
    /// </summary>
    /// <param name="type"></param>
    /// <param name="action"></param>
    public void AddEvent(GameEventType type, Action<JsonData> action)
    {
        // Forwards to the GlobalEvent built in Awake.
        globalEvent.AddEvent(type, action);
    }

    /// <summary>
    /// 全局触发api
    /// 删除事件
    /// </summary>
    /// <param name="type"></param>
    /// <param name="action"></param>
    public void RemoveEvent(GameEventType type, Action<JsonData> action)
    {
        globalEvent.RemoveEvent(type, action);
    }

    /// <summary>
    /// 全局触发api
    /// 发送事件
    /// </summary>
    /// <param name="type"></param>
    /// <param name="data"></param>
    public void SendEvent(GameEventType type, JsonData data)
    {
        globalEvent.SendEvent(type, data);
    }

    void OnApplicationQuit()
    {
        // Closes the database connection at quit.
        DBH.Remove();
    }

    private bool isAppPause = false;
    float _timeScale = 1f;

    void OnApplicationFocus(bool focusStatus)
    {
        // Focus changes are ignored during a fight, so battle time is not frozen.
        if (!GameInfo.isStartFight)
        {
            if (!focusStatus)
            {
                Puase();
            }
            else
            {
                Resume();
            }
        }
    }
    void Puase()
    {
        isAppPause = true;
        _timeScale = Time.timeScale;
        // The previous scale is saved so Resume can restore it. Time is slowed to 1e-6 rather than
        // set to zero.
        Time.timeScale = 1e-6f;
    }
    void Resume()
    {
        isAppPause = false;
        Time.timeScale = _timeScale;
    }

    public IEnumerator LoadBattleScene(FightStartPve data)
    {

        // The loading UI is switched on and the scene load waits 0.1 s, so the loading screen is
        // up before the battle scene starts loading.
        LoadManager.SetLoadUISetActive(true);

        yield return new WaitForSeconds(0.1f);

        GameInfo.LoadBattleScene(true, data);
    }

    /// <summary>
    /// 重连
    /// </summary>
    public void delayConnect()
    {
        // Invoke finds ReConnect by its string name, so renaming that method silently disables
        // reconnection.
        Invoke("ReConnect", 0.2f);
    }

    void ReConnect()
    {
        Debug.Log("Singleton.ReConnect");
        SocketServer.ReConnectE();
    }
}
