/*
 * Loads and plays battle audio: static setup collects role names and background-music bundle
 * pairs, Init spawns one manager under the battle scene that instantiates them, and PlaySound and
 * PlayBgm play from them. Role clips are found by role name through SoundRole components, and
 * background music starts as playlists by name. Expected order is InitData, AddResources or
 * AddRole, a default-bgm setter, SetBgms, then Init and PlayBgm. Silent mode at load skips asset
 * loading, and Update polls silent mode to show a tip once it is turned off.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using Common;

public class FightSoundManager : BaseISingleton<FightSoundManager>
{
    public const string ASSETBUNDLEKEY = "audio/role";
    /// <summary>背景音乐Bundle地址</summary>
    public static System.Collections.Generic.List<string> bgms;
    /// <summary>需要资源的角色名</summary>
    public static System.Collections.Generic.List<string> roles;

    Transform m_transform;
    System.Collections.Generic.Dictionary<string, SoundRole> dicRoleSound; //各角色的声音

    bool isSilentInit = false;//初始是否开启静音
    /// <summary>
    /// Guards the tip in Update: 0 means the tip may show, 1 means it already showed since silent
    /// mode was last on.
    /// </summary>
    int stateSilent = 0;
    protected override void Awake()
    {
        base.Awake();
        // Captured once; _Init and Update both use this snapshot, not the live value.
        isSilentInit = isSilent;
        m_transform = transform;
    }

    public static void InitData()
    {
        roles = new System.Collections.Generic.List<string>();
    }

    /// <summary>
    /// Registers every player role and wave enemy, plus the mount named by urlPic when ride is
    /// non-zero, so their sound prefabs get loaded.
    /// </summary>
    public static void AddResources()
    {
        for (int i = 0; i < GameInfo.listRole.Count; i++)
        {
            AddRole(GameInfo.listRole[i].name);
            if (GameInfo.listRole[i].ride != 0)
            {
                Base_ride ride = DataPort.ride.SelectFirstBase(GameInfo.listRole[i].ride);
                AddRole(ride.urlPic);
            }
        }

        for (int i = 0; i < GameInfo._totWaveEmeny.Count; i++)
        {
            AddRole(GameInfo._totWaveEmeny[i].name);

            if (GameInfo._totWaveEmeny[i].ride != 0)
            {
                Base_ride db = DataPort.ride.SelectFirstBase(GameInfo._totWaveEmeny[i].ride);
                AddRole(db.urlPic);
            }
        }
    }

    public static void AddRole(string name)
    {
        if (roles.Contains(name)) return;
        roles.Add(name);

        // Each newly added name also adds the role bundle key to the shared resource list so the
        // loader fetches it; a repeated name adds nothing.
        GameInfo.resourcesOthers.Add(ASSETBUNDLEKEY);
    }

    void _Init()
    {
        dicRoleSound = new System.Collections.Generic.Dictionary<string, SoundRole>();

        // When the battle starts silent the dictionary stays empty, so PlaySound finds no roles.
        if (isSilentInit) return;
        // Walks bgms in pairs; for example, four entries give two prefabs, read from indices 0,1
        // and 2,3, each instantiated under this object.
        for (int i = 0, length = bgms.Count / 2; i < length; i++)
        {
            string bundleKey = bgms[i * 2];
            string asset = bgms[i * 2 + 1];
            GameObject obj = LoadManager.GetBundleAsset<GameObject>(bundleKey, asset);
            obj = Object.Instantiate(obj) as GameObject;
            obj.transform.SetParent(m_transform);
        }

        for (int i = 0; i < roles.Count; i++)
        {
            if (!dicRoleSound.ContainsKey(roles[i]))
            {
                GameObject obj = null;
                string soundName = roles[i];
                try
                {
                    // The asset name is the lower-cased role name; a failed or missing load just
                    // skips that role.
                    obj = LoadManager.GetBundleAsset<GameObject>(ASSETBUNDLEKEY, soundName.ToLower());
                }
                catch
                {
                }
                if(obj == null)
                {
                    continue;
                }
                obj = Object.Instantiate(obj) as GameObject;
                obj.transform.SetParent(m_transform);
                SoundRole role = obj.GetComponent<SoundRole>();
                if (role != null)
                {
                    // Keyed by the original-case name, which PlaySound callers must match.
                    dicRoleSound.Add(soundName, role);
                }
                else
                {
                    Debug.LogError("audio/role:没有SoundRole数据");
                }
            }
        }
    }

    /// <summary>播放战斗音ss</summary>
    /// <param name="roleName"></param>
    /// <param name="soundName"></param>
    public void PlaySound(string roleName, string soundName)
    {
        // Returns quietly before _Init, for unknown roles, and for unknown sound names.
        if (dicRoleSound == null) return;
        if (!dicRoleSound.ContainsKey(roleName)) return;
        AudioClip clip = dicRoleSound[roleName].GetClip(soundName);
        if (clip == null) return;
        BaseISingleton<Common.SoundManager>.I.PlayKeySound2D(clip);
    }

    public static void Init()
    {
        // bgms is only non-null after SetBgms, so Init does nothing if SetBgms never ran.
        if (bgms != null)
        {
            GameObject obj = new GameObject("Bgms");
            var self = obj.AddComponent<FightSoundManager>();
            obj.transform.SetParent(Battle.InGameManager.I.transform);
            // Runs after AddComponent, so Awake has already stored the transform and the silent
            // snapshot.
            FightSoundManager.I._Init();
        }
    }

    /// <summary>副本的默认音乐是用副本的</summary>
    public static void SetCopyDefalutBgm(FightStartCommon fs,Base_copy copy)
    {
        // Tower defense fights use one fixed name; otherwise the copy part picks it, so part 3
        // gives Bgm3.
        if (fs.curFight.isTowerDefense)
        {
            fs.defalutBgm = "BgmTower";
        }
        else
        {
            fs.defalutBgm = "Bgm" + copy.part;
        }
    }

    /// <summary>副本的默认音乐是用混合体</summary>
    /// <param name="data"></param>
    public static void SetPveDefalutBgm(FightStartPve data)
    {
        FightData mainFight = data.curFight;
        System.Collections.Generic.List<string> listBgm = new System.Collections.Generic.List<string>();
        // The first wave of a fight always adds a name, either its own bgm or the default; later
        // waves add one only if they set a bgm.
        System.Action<FightData> action = f =>
        {
            int count = f.listWave.Count;
            for (int i = 0; i < count; i++)
            {
                if (i == 0)
                {
                    if (!string.IsNullOrEmpty(f.listWave[i].bgm))
                    {
                        listBgm.Add(f.listWave[i].bgm);
                    }
                    else
                    {
                        listBgm.Add(data.defalutBgm);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(f.listWave[i].bgm))
                    {
                        listBgm.Add(f.listWave[i].bgm);
                    }
   
                }
            }
        };

        // With a follow-up fight, every fight in the chained data adds its waves in order.
        if (GameInfo.isHaveNextFight)
        {
            foreach (var item in data.fightData.jData.listFights)
            {
                action(item);
            }
        }
        else
        {
            action(mainFight);
        }

        // For example, waves with an empty bgm and then BgmBoss, with default Bgm3, give
        // Bgm3,BgmBoss; this replaces the default so SetBgms and PlayBgm can split it on commas.
        data.defalutBgm = listBgm.ToArray().ToString(",");
    }

    public static void SetBgms(FightStartTypeVo data)
    {
        string[] arr = data.defalutBgm.ToArray(',',true,true);

        string bundleKey = "audio/ui";

        bgms = new System.Collections.Generic.List<string>();

        // In silent mode the list stays empty but non-null, so Init still creates the object while
        // PlayBgm returns early.
        if (isSilent)
        {
            return;
        }


        foreach (var item in arr)
        {
            bgms.Add(bundleKey);
            bgms.Add(item);

            // Each name also registers the ui audio bundle for loading.
            GameInfo.resourcesOthers.Add(bundleKey);
        }

    }

    public static void PlayBgm(bool first = false)
    {
        if (FightSoundManager.bgms == null || FightSoundManager.bgms.Count == 0) return;
        string bgm = string.Empty;
        // Splits the default string again rather than reading the pairs list; entry 0 is the
        // fight's first music.
        string[] bgms = GameInfo.fightSType.fightStartType.defalutBgm.ToArray(',',true,true);

        if (GameInfo.fightSType.isPve)
        {
            int curWave = FightWaveManager.I.curWave;
            int curPart = FightWaveManager.I.curPart;

            // Outside PVE, or at wave 0 part 0, the first name plays.
            if (curWave == 0 && curPart == 0)
            {
                bgm = bgms[0];
            }
            else
            {
                // Reads the part bgm from the current part back toward part 0, stopping after a
                // part returns null; bgm keeps the last value read.
                for (int i = curPart; i >= 0 && bgm != null; i--)
                {
                    bgm = FightWaveManager.I.GetPartData(curWave, i).bgm;

                }
                // Only a call with first set falls back to the first name on an empty result;
                // otherwise nothing new starts.
                if (first && string.IsNullOrEmpty(bgm))
                {

                    bgm = bgms[0];
                }
            }
        }
        else
        {
            bgm = bgms[0];
        }

        if (!string.IsNullOrEmpty(bgm))
            MasterAudio.StartPlaylist(bgm);
    }

    public static void StopBgm()
    {
        MasterAudio.StopAllPlaylists();
    }

    #region 静音检测
    static bool isSilent
    {
        get
        {
            return com.pelsalio.starutil.StarUtil.IsSilentMode();
        }
    }

    int _judge = 0;
    /// <summary>
    /// Reacts only when the battle started silent: once silent mode turns off, the tip shows once,
    /// and turning silent mode back on rearms it.
    /// </summary>
    void Update()
    {
        if (--_judge <= 0)
        {
            // Checks every 150 frames.
            _judge = 150;//2.5秒检测一次
            if (isSilentInit)
            {
                if (!isSilent)
                {
                    if (stateSilent == 0)
                    {
                        DataPort.tip.ViewSys(Language.Get(44045), false);
                    }
                    stateSilent = 1;

                }
                else
                {
                    stateSilent = 0;
                }
            }

        }
    }
    #endregion
}
