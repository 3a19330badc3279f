/*
 * Describes and applies role transformations. FightChange is one transformation read from JSON,
 * and its name and resources pick the model to load. FightChangeManage keeps the fight's player
 * transformations and a map from each spawned form back to the role it replaced. SetChange
 * preloads the forms a fight may need, Change2FightRoleVo builds a new form's data from the old,
 * and ShowChangeEff plays the transform effect over such forms.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class FightChange {
    public int phase = 1;
    public bool isEnemy;
    public int id;
    public float hpR;
    public float atkR;
    public float defWR;
    public float defMR;
    /// <summary>
    /// Fraction of max HP below which FightChangeManage2 starts the transformation: 0.5 with max
    /// 1000 triggers under 500, and the default 1 triggers on the first HP loss.
    /// </summary>
    public float cHp = 1;
    /// <summary>
    /// 1 or 2 keep the original role's base stats in Change2FightRoleVo; any other value takes them
    /// from the table row.
    /// </summary>
    public int keepPro = 1;
    public string eff = "ChangeRole";
    public bool IsTraget = false;

    /// <summary>
    /// Each key is optional, and absent keys keep the field defaults. isEnemy and IsTraget are true
    /// only for the integer 1, and ratios go through ToString, so JSON ints and doubles both parse.
    /// </summary>
    public FightChange(JsonData d) {
        if (d.Contains("id")) {
            id = (int)d["id"];
        }
        if (d.Contains("phase")) {
            phase = (int)d["phase"];
        }
        if (d.Contains("isEnemy")) {
            isEnemy = (int)d["isEnemy"] == 1 ? true : false;
        }
        if (d.Contains("hpR")) {
            hpR = float.Parse(d["hpR"].ToString());
        }
        if (d.Contains("atkR")) {
            atkR = float.Parse(d["atkR"].ToString());
        }
        if (d.Contains("defWR")) {
            defWR = float.Parse(d["defWR"].ToString());
        }
        if (d.Contains("defMR")) {
            defMR = float.Parse(d["defMR"].ToString());
        }
        if (d.Contains("cHp")) {
            cHp = float.Parse(d["cHp"].ToString());
        }
        if (d.Contains("keepPro")) {
            keepPro = (int)d["keepPro"];
        }
        if (d.Contains("eff")) {
            eff = d["eff"].ToString();
        }
        if (d.Contains("IsTraget")) {
            IsTraget = (int)d["IsTraget"] == 1 ? true : false;
        }
    }

    private string _name;
    /// <summary>
    /// Looked up from the table on first read and cached once non-empty. A pet with lead 1 always
    /// uses suffix _1, otherwise its phase, so urlSwf hero at phase 2 gives hero_2; enemies use
    /// urlSwf unchanged.
    /// </summary>
    public string name {
        get {
            if (string.IsNullOrEmpty(_name)) {
                if (isEnemy) {
                    Base_enemy _e = Singleton.Instance.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id=" + id, string.Empty);
                    _name = _e.urlSwf;
                } else {
                    Base_pet _p = Singleton.Instance.DBH.SelectFirstDB<Base_pet>("base_pet", "id=" + id, string.Empty);
                    if (_p.lead == 1) {
                        _name = _p.urlSwf + "_1";
                    } else {
                        _name = _p.urlSwf + "_" + phase;
                    }
                }
            }
            return _name;
        }
    }

    private string _resources;
    public string resources {
        get {
            // Both kinds resolve to the same bundle path.
            if (string.IsNullOrEmpty(_resources)) {
                if (isEnemy) {
                    _resources = "fight/role";
                } else {
                    _resources = "fight/role";
                }
            }
            return _resources;
        }
    }
}

public class FightChangeManage {
    /// <summary>
    /// listMyChange is null until SetChange. listBeforeChange keys are the hash of the new form's
    /// GameObject and its values are the roles replaced; FightChangeManage2 fills it and
    /// ShowChangeEff reads it.
    /// </summary>
    public static List<FightChange> listMyChange;
    public static Dictionary<int, RoleBase> listBeforeChange;

    /// <summary>
    /// Init must run before any transformation, since FightChangeManage2 adds to listBeforeChange;
    /// Destroy nulls both.
    /// </summary>
    public static void Init() {
        listMyChange = null;
        listBeforeChange = new Dictionary<int, RoleBase>();
    }

    public static void Destroy() {
        listMyChange = null;
        listBeforeChange = null;
    }

    public static bool IsChange {
        get {
            return listMyChange != null && listMyChange.Count > 0;
        }
    }

    /// <summary>
    /// Queues start data and sound for each player form, then the shared effect once, and also
    /// queues them for each enemy in any wave that carries a change.
    /// </summary>
    public static void SetChange(FightData _data) {
        listMyChange = _data.listChange;
        if (listMyChange != null && listMyChange.Count > 0) {
            foreach (FightChange m in listMyChange) {
                GameInfo.AddRoleStartData(m.resources, m.name, false, m.id, !m.isEnemy);
                FightSoundManager.AddRole(m.name);
                var obj = new FightRoleVo();
                Change2FightRoleVo(obj, m);
            }
            GameInfo.AddPreparation("fight/eff", "ChangeRole");
        }

        foreach (var wave in _data.listWave) {
            foreach (FightEnemy e in wave.listEnemy) {
                if (e.change != null) {
                    GameInfo.AddRoleStartData(e.change.resources, e.change.name, false, e.eid, !e.isEnemy);
                    FightSoundManager.AddRole(e.change.name);
                }
            }
        }
    }

    /// <summary>
    /// Starts from a copy of before and overwrites identity, movement, stats and skills from the
    /// enemy or pet row of change.id. mainRole is always cleared, and a Mount skill carries over.
    /// </summary>
    public static FightRoleVo Change2FightRoleVo(FightRoleVo before, FightChange change) {
        FightRoleVo after = before.Clone(false);

        if (change.isEnemy) {
            Base_enemy _bembase = Singleton.Instance.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id=" + change.id, string.Empty);
            after.nameInfo = _bembase.name;
            after.name = change.name;
            after.assetBundle = change.resources;
            after.career = _bembase.carrer;
            after.speedX = _bembase.mov;
            after.viewDis = _bembase.viewDis;
            after.focusDis = _bembase.focusDis;
            after.hitRecoverT = _bembase.hitRecoverT;


            // Here and in the pet branch, keepPro 1 and 2 take the same path: before's propertyOrg
            // with the change ratios, and hit recovery taken from before. Other values build a
            // Property from the row with the ratios and apply it at 1.
            if (change.keepPro == 1) {
                //保持原有属性
                after.SetPro(before.propertyOrg, change.hpR, change.atkR, change.defWR, change.defMR);
                after.hitRecover = after.hitRecoverMax = before.hitRecoverMax;
            } else if (change.keepPro == 2) {
                //上限属性保持
                after.SetPro(before.propertyOrg, change.hpR, change.atkR, change.defWR, change.defMR);
                after.hitRecover = after.hitRecoverMax = before.hitRecoverMax;
            } else {
                //变换为变换后属性
                Property pro = new Property(_bembase, change.hpR, change.atkR, change.defWR, change.defMR);
                after.SetPro(pro, 1f, 1f, 1f, 1f);
                after.hitRecover = after.hitRecoverMax = _bembase.hitRecover;
            }

            // listAtks entries get factor 1 and skills entries get 0. Entries without a state are
            // skipped, and a skills entry overwrites a listAtks entry with the same state because
            // it is written later.
            foreach (var skill in _bembase.listAtks) {
                if (string.IsNullOrEmpty(skill.state)) {
                    continue;
                }
                var sd = new User_skill(-1, 0, skill.id, 0);
                after.skills[skill.state] = new SkillData(sd, 1f);
                GameInfo.CheckCallBuff(sd);
            }

            for (int i = 0, iMax = _bembase.skills.Count; i < iMax; i++) {
                Base_skill skill = _bembase.skills[i];
                if (string.IsNullOrEmpty(skill.state)) {
                    continue;
                }
                var id = -1;
                var sd = new User_skill(id, 0, skill.id, 0);
                after.skills[skill.state] = new SkillData(sd, 0);
                GameInfo.CheckCallBuff(sd);
            }

        } else {
            Base_pet _dbroll = Singleton.Instance.DBH.SelectFirstDB<Base_pet>("base_pet", "id=" + change.id, string.Empty);
            after.nameInfo = _dbroll.name;
            after.name = change.name;
            after.assetBundle = change.resources;
            after.career = _dbroll.career;

            after.hitRecoverT = _dbroll.hitRecoverT;
            if (change.keepPro == 1) {
                //保持原有属性
                after.SetPro(before.propertyOrg, change.hpR, change.atkR, change.defWR, change.defMR);
                after.hitRecover = after.hitRecoverMax = before.hitRecover;
            } else if (change.keepPro == 2) {
                //上限属性保持
                after.SetPro(before.propertyOrg, change.hpR, change.atkR, change.defWR, change.defMR);
                after.hitRecover = after.hitRecoverMax = before.hitRecover;
            } else {
                //变换为变换后属性
                Property pro = new Property(_dbroll, change.hpR, change.atkR, change.defWR, change.defMR);
                after.SetPro(pro, 1f, 1f, 1f, 1f);
                after.hitRecover = after.hitRecoverMax = _dbroll.hitRecover;
            }

            foreach (var skill in _dbroll.listAtks) {
                if (string.IsNullOrEmpty(skill.state)) {
                    continue;
                }
                var sd = new User_skill(-1, 0, skill.id, 0);
                after.skills[skill.state] = new SkillData(sd, 1f);
                GameInfo.CheckCallBuff(sd);
            }

            for (int i = 0, iMax = _dbroll.skills.Count; i < iMax; i++) {
                Base_skill skill = _dbroll.skills[i];
                if (string.IsNullOrEmpty(skill.state)) {
                    continue;
                }
                var id = -1;
                var sd = new User_skill(id, 0, skill.id, 0);
                after.skills[skill.state] = new SkillData(sd, 0);
                GameInfo.CheckCallBuff(sd);
            }

            after.speedX = _dbroll.mov;
            after.viewDis = _dbroll.viewDis;
            after.focusDis = _dbroll.focusDis;
        }
        after.mainRole = false;

        // Mount is copied after the table skills, so it replaces any Mount they set.
        if (before.skills.ContainsKey("Mount")) {
            after.skills["Mount"] = before.skills["Mount"];
        }
        after.EndSetting();
        return after;
    }

    /// <summary>
    /// With start and a help list, one effect spawns at each help position. Otherwise, including
    /// start with no list, one spawns on each own-side role, alive or in the death list, that a
    /// transformation created.
    /// </summary>
    public static void ShowChangeEff(bool start, List<GameInfo.HelpRole> _help = null) {
        UnityEngine.Object obj = LoadManager.GetBundleAsset<GameObject>("fight/eff", "ChangeRole");
        if (start && _help != null) {
            for (int i = 0; i < _help.Count; i++) {
                UnityEngine.Object.Instantiate(obj, _help[i].pos, Quaternion.identity);
            }
        } else {
            for (int i = 0, iMax = GameInfo.SelfSideStageObjects.RoleList.Count; i < iMax; i++) {
                RoleBase role = GameInfo.SelfSideStageObjects.RoleList[i];
                if (listBeforeChange.ContainsKey(role.gameObject.GetHashCode())) {
                    UnityEngine.Object.Instantiate(obj, role.m_transform.position, Quaternion.identity);
                }
            }
            for (int i = 0, iMax = GameInfo.listRoleDie.Count; i < iMax; i++) {
                RoleBase role = GameInfo.listRoleDie[i];
                if (listBeforeChange.ContainsKey(role.gameObject.GetHashCode())) {
                    UnityEngine.Object.Instantiate(obj, role.m_transform.position, Quaternion.identity);
                }
            }
        }
    }
}
