/*
 * Preloads the effect prefabs a fight's roles will need. RoleBasePrepare reads each role's
 * animator state behaviours into per-state entries; GetRolePreb then sifts a role's entries by
 * state, records them per id, and instantiates the whole queue at once while the load screen is
 * up, setting canEndLoadUI when done. Prefabs whose names start with E_ are instantiated and
 * parked in PreparationManager's per-scene pool; the others are handed to EffectManager. The
 * per-id lists are kept across sessions in PlayerPrefs: the no-argument GetRolePreb reloads and
 * preloads them, and EndFight drops the ids the Prepare tracker returns and writes the rest back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Common;
using Battle;
using Battle.SMBehaviour.Common;

public class RoleEffPreb : BaseISingleton<RoleEffPreb>
{
    enum PrebMode
    {
        InLoadUI = 0,
        OneByOne = 1
    }
    /// <summary>
    /// OneByOne spaces per-frame instantiation four Updates apart; InLoadUI (timeDis 0) would act
    /// on every Update.
    /// </summary>
    PrebMode mode = PrebMode.OneByOne;
    int timeDis 
    {
        get{
            if(mode == PrebMode.InLoadUI)
                return 0;
            else
                return 4;
        }
    }
    int time = 0;

    enum PrebState
    {
        NotBegin = 0,
        AddDataOnLoadUI = 1,
        HandleDataOnLoadUI = 2,
        InstantiateOnLoadUI = 3,
        Instantiate = 4,
        Waiting = 5,
    }
    /// <summary>
    /// 当前状态
    /// </summary>
    PrebState curState;

    /// <summary>
    /// Effect lists per role id, persisted to PlayerPrefs; key 0 holds the built-in defaults.
    /// </summary>
    Dictionary<int, List<EffGobj>> curSave = new Dictionary<int, List<EffGobj>>();

    /// <summary>
    /// 实例化队列
    /// </summary>
    List<EffGobj> listGobjStrFirst = new List<EffGobj>();
    List<EffGobj> listGobjStr = new List<EffGobj>();

    /// <summary>
    /// Raw entries from RoleBasePrepare, one per animator state behaviour; Sift consumes them per
    /// bundle key.
    /// </summary>
    List<EffData> listData = new List<EffData>();
    /// <summary>
    /// ab|name keys already handled by InstantiateOnce, so each prefab is loaded once per instance.
    /// </summary>
    List<string> listExistAbData = new List<string>();
    List<string> listExist = new List<string>();


    public bool canEndLoadUI { get; private set; }
    public bool endLoadUI = false;

    class EffData
    {        
        public string abKey;
        public string state;
        public List<EffGobj> list;
    }

    protected override void Awake()
    {
        base.Awake();
        Func.CreateText("Load.txt", string.Empty);
    }

    /// <summary>
    /// 筛选
    /// </summary>
    List<EffGobj> Sift(FightRoleVo data)
    {
        List<EffGobj> result = new List<EffGobj>();
        List<string> exist = new List<string>();
        for (int i = 0, ilen = listData.Count; i < ilen; i++)
        {
            EffData eff = listData[i];            
            if (eff.abKey == data.name)
            {
                // Parsed as (neither skill nor attack) || listed in the role's skills: a role
                // keeps general states plus the skill and attack states it owns.
                if (!GameInfo.IsSkill(eff.state) && !GameInfo.IsAttack(eff.state) || data.skills.ContainsKey(eff.state))
                {
                    for (int j = 0, jlen = eff.list.Count; j < jlen; j++)
                    {
                        // Entries with an empty name are skipped, and GetKey dedupes by bundle and
                        // name within this call.
                        if (eff.list[j].name == string.Empty)
                            continue;
                        string key = GetKey(eff.list[j]);
                        if (exist.Contains(key))
                            continue;
                        exist.Add(key);
                        result.Add(eff.list[j]);
                    }
                }
                // Every entry for this bundle key is removed once seen, even if filtered out, so a
                // second Sift for the same key finds nothing.
                listData.RemoveAt(i); i--; ilen--;
            }
        }
        return result;
    }

    List<EffGobj> Sift(RoleStartData data)
    {
        List<EffGobj> result = new List<EffGobj>();
        List<string> exist = new List<string>();
        for (int i = 0, ilen = listData.Count; i < ilen; i++)
        {
            EffData eff = listData[i];
            if (eff.abKey == data.abKey)
            {
                // Pets keep every state; other roles drop skill states but keep attack states.
                if (data.isPet || !GameInfo.IsSkill(eff.state))
                {
                    for (int j = 0, jlen = eff.list.Count; j < jlen; j++)
                    {
                        if (eff.list[j].name == string.Empty)
                            continue;
                        string key = GetKey(eff.list[j]);
                        if (exist.Contains(key))
                            continue;
                        exist.Add(key);
                        result.Add(eff.list[j]);
                    }
                }
                
                listData.RemoveAt(i); i--; ilen--;
            }  
        }
        return result;
    }


    public void RoleBasePrepare(RoleStartData startData, RoleBase role)
    {
        List<StateTestHit> tests;
        List<StateTestParticleEffect> teste;
        List<StateTestProjectile> testp;
        // Without a root animator, behaviours are gathered from all child animators, inactive ones
        // included.
        if (role.animator != null)
        {
            tests = role.animator.GetBehaviours<StateTestHit>().ToList();
            teste = role.animator.GetBehaviours<StateTestParticleEffect>().ToList();
            testp = role.animator.GetBehaviours<StateTestProjectile>().ToList();
        }
        else
        {
            Animator[] anis = role.GetComponentsInChildren<Animator>(true);
            tests = new List<StateTestHit>();
            teste = new List<StateTestParticleEffect>();
            testp = new List<StateTestProjectile>();
            foreach (Animator ani in anis)
            {
                tests.AddRange(ani.GetBehaviours<StateTestHit>().ToList());
                teste.AddRange(ani.GetBehaviours<StateTestParticleEffect>().ToList());
                testp.AddRange(ani.GetBehaviours<StateTestProjectile>().ToList());
            }
        }
        System.Action<string, string, List<EffGobj>> SaveData = delegate(string dataName, string stateName, List<EffGobj> need)
        {
            // States with no dataName are not recorded.
            if (string.IsNullOrEmpty(dataName))
                return;
            EffData eff = new EffData();
            eff.abKey = startData.abKey;
            eff.state = stateName;
            eff.list = need;
            listData.Add(eff);
        };
        // Each behaviour type has its own try: an exception logs once and skips the rest of that
        // type only, while the other types are still read.
        try
        {
            foreach (StateTestHit test in tests)
            {
                SaveData(test.dataName, test.stateName, test.data.needPrefabs);
            }
        }
        catch {
            Debug.LogError(startData.pid + "-" + startData.abKey + " 的 StateTestHit 数据丢失");
        }
        try
        {
            foreach (StateTestParticleEffect test in teste)
            {
                SaveData(test.dataName, test.stateName, test.data.needPrefabs);
            }
        }
        catch
        {
            Debug.LogError(startData.pid + "-" + startData.abKey + " 的 StateTestParticleEffect 数据丢失");
        }
        try
        {
            foreach (StateTestProjectile test in testp)
            {
                SaveData(test.dataName, test.stateName, test.data.needPrefabs);
            }
        }
        catch
        {
            Debug.LogError(startData.pid + "-" + startData.abKey + " 的 StateTestProjectile 数据丢失");
        }
    }

    public void GetRolePreb(RoleStartData startData)
    {
        // Nothing is sifted or queued for starts that carry pet data.
        if (!startData.hasPetData)
        {
            List<EffGobj> eff = Sift(startData);
            AddSave(startData.pid, eff);
            this.listGobjStrFirst.AddRange(eff);
            State2(PrebState.HandleDataOnLoadUI);
        }
    }

    /// <summary>
    /// 角色准备 FightRole类型的RoleVo
    /// </summary>
    public void GetRolePreb(RoleBase role)
    {
        List<EffGobj> eff = Sift(role.Data);
        AddSave(role.Data.eid, eff);
        this.listGobjStrFirst.AddRange(eff);
        State2(PrebState.HandleDataOnLoadUI);
    }

    public void GetRolePreb()
    {
        // Reloads the saved lists and queues every id's effects, the key-0 defaults included, so
        // the defaults alone are enough to start preloading.
        GetSave();
        foreach (KeyValuePair<int, List<EffGobj>> data in curSave)
        {
            this.listGobjStrFirst.AddRange(data.Value);
        }
        if (this.listGobjStrFirst.Count > 0)
            State2(PrebState.HandleDataOnLoadUI);
    }

    /// <summary>
    /// 根据类型获取对象列表
    /// </summary>
    List<EffGobj> GetDataList(string dataName)
    {
        // Before endLoadUI is set this is the load-screen queue, and afterwards the per-frame
        // queue; dataName does not affect the choice.
        if (!endLoadUI)
        {
            return listGobjStrFirst;
        }
        return listGobjStr;
    }

    string GetKey(EffGobj egobj)
    {
        return egobj.ab + "|" + egobj.name;
    }

    void State2(PrebState state)
    {
        curState = state;
        switch (curState)
        {
            case PrebState.NotBegin:

                break;
            case PrebState.AddDataOnLoadUI:
                break;
            // HandleDataOnLoadUI moves straight to InstantiateOnLoadUI, which drains the whole
            // queue synchronously, so GetRolePreb returns only after every queued prefab is
            // handled and canEndLoadUI is true.
            case PrebState.HandleDataOnLoadUI:                
                State2(PrebState.InstantiateOnLoadUI);
                break;
            case PrebState.InstantiateOnLoadUI:
                while (listGobjStrFirst.Count > 0)
                {
                    InstantiateOnce(listGobjStrFirst);
                }
                State2(PrebState.Waiting);
                canEndLoadUI = true;
                break;
            case PrebState.Instantiate:
                break;
            case PrebState.Waiting:
                break;
        }
    }

    void Update()
    {
        // Per-frame work happens only in the Instantiate state; with timeDis 4 the counter reaches
        // 4 every fourth Update, one entry is handled and the counter restarts.
        if (curState != PrebState.Instantiate)
            return;
        time++;
        if (timeDis != 0 && time % timeDis != 0)
            return;

        time = 0;
        switch (curState)
        {
            case PrebState.Instantiate:
                if (listGobjStr.Count == 0)
                {
                    State2(PrebState.Waiting);
                }
                else
                {
                    InstantiateOnce(listGobjStr);
                }
                break;
            default:
                break;
        }
    }

    void InstantiateOnce(List<EffGobj> list)
    {
        EffGobj egobj = list[0];
        list.RemoveAt(0);
        if (!string.IsNullOrEmpty(egobj.ab) && !string.IsNullOrEmpty(egobj.name))
        {
            // UpdateEffPre runs before the dedupe check, so repeated entries still reach
            // EffectManager.
            Effect.EffectManager.I.UpdateEffPre(egobj.id.ToString());
            string key = GetKey(egobj);
            if (listExistAbData.Contains(key))
                return;
            listExistAbData.Add(key);
            Func.CreateText("Load.txt", egobj.name, true);
            // Names starting with E_ are instantiated here and parked in PreparationManager's
            // per-scene pool, so the copies are destroyed on the next scene load; other names go
            // to EffectManager's asset pool.
            if (!egobj.name.StartsWith("E_"))
            {
                Effect.EffectManager.I.RegisterAssetPoolAndLoad(egobj);                
            }
            else
            {             
                string keyPre=egobj.ab+"|"+egobj.name;
                /// 预加载清理
                if (PreparationManager.Contains(keyPre))
                    return;

                GameObject prefab = LoadManager.GetBundleAsset<GameObject>(egobj.ab, egobj.name);
                prefab = Instantiate(prefab);
                PreparationManager.Add(egobj.ab + "|" + egobj.name, prefab, false);
            }
        }
    }

    /// <summary>
    /// Tracks saved role ids across fights; EndFight drops the ids it returns.
    /// </summary>
    Prepare prepare = new Prepare(3);
    void AddSave(int pid, List<EffGobj> effs)
    {
        // Empty lists are neither stored nor tracked; a repeat id replaces its old list.
        if (effs.Count == 0)
            return;
        prepare.JudgeAddUpdate(pid.ToString(), null);
        if (!curSave.ContainsKey(pid))
        {
            curSave.Add(pid, effs);
        }
        else
        {
            curSave[pid] = effs;
        }
    }

    /// <summary>
    /// 战斗初始化使用
    /// </summary>
    public void StartFight()
    {
        prepare.OnceStart();
    }

    public void EndFight()
    {
        List<PrepareVo> list = prepare.OnceEnd();
        foreach (PrepareVo vo in list)
        {
            // Tracker keys were stored as pid.ToString(), so they parse back to the curSave keys.
            curSave.Remove(int.Parse(vo.key));
        }

        Save();
    }
    List<int> _tmpSave = new List<int>();
    void Save()
    {
        // Rewrites only when the set of ids differs from the last write: lists changed under the
        // same ids are not saved again.
        int a = 0;
        foreach (KeyValuePair<int, List<EffGobj>> data in curSave)
        {
            if (_tmpSave.Contains(data.Key))
                a++;
        }
        if (a == curSave.Count && a == _tmpSave.Count)
            return;
        _tmpSave.Clear();
        LitJson.JsonData json = new LitJson.JsonData();
        string jsTmp = "{";
        string outer = string.Empty;
        foreach (KeyValuePair<int, List<EffGobj>> data in curSave)
        {
            // Key 0 and empty lists are left out, so the defaults are rebuilt on every load rather
            // than stored.
            if (data.Key == 0 || data.Value.Count == 0)
                continue;
            _tmpSave.Add(data.Key);
            // Example output: {"12":[e1,e2],"40":[e3]}, where each e is EffGobj.ToJson().
            jsTmp += outer + "\"" + data.Key + "\":[";
            string inner = string.Empty;
            foreach (EffGobj tmp in data.Value)
            {
                jsTmp += inner + tmp.ToJson();
                inner = ",";
            }
            jsTmp += "]";
            outer = ",";
        }
        jsTmp += "}";
        int uid = 0;
        if (DataPort.user != null && DataPort.user.data != null)
            uid = DataPort.user.data.uid;
        // Stored per user id, with uid 0 when no user data is loaded, e.g. RoleEff0.
        PlayerPrefs.SetString(GamePrefs.RoleEff.ToString() + uid, jsTmp);
    }

    void GetSave()
    {
        int uid = 0;
        if (DataPort.user != null && DataPort.user.data != null)
            uid = DataPort.user.data.uid;
        string saveJson = PlayerPrefs.GetString(GamePrefs.RoleEff.ToString() + uid, string.Empty);   
        // The dictionary is rebuilt from scratch, replacing any lists from this session, and every
        // saved id is registered with the tracker.
        curSave = new Dictionary<int, List<EffGobj>>();
        if (!string.IsNullOrEmpty(saveJson))
        {
            LitJson.JsonData load = LitJson.JsonMapper.ToObject(saveJson);
            foreach (string key in load.Keys)
            {
                List<EffGobj> tmp = new List<EffGobj>();
                foreach (LitJson.JsonData json in load[key])
                {
                    tmp.Add(new EffGobj(json.ToJson()));
                }
                curSave.Add(int.Parse(key), tmp);
                prepare.JudgeAddUpdate(key, null);
            }
        }
        DefauleSave(curSave);
    }

    void DefauleSave(Dictionary<int,List<EffGobj>> _curSave)
    {
        List<EffGobj> list1 = new List<EffGobj>();
        EffGobj ef = new EffGobj();
        ef.ab = "fight/eff";
        ef.name = "rush";
        list1.Add(ef);
        ef = new EffGobj();
        ef.ab = "fight/eff";
        ef.name = "fx_died";
        list1.Add(ef);
        // Add throws if key 0 already exists; saved JSON never contains key 0 because Save skips
        // it.
        _curSave.Add(0, list1);
    }
}
