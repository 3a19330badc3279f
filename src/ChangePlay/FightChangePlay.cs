/*
 * Runs tag-team role switching in a fight. Roles are registered with AddRole, and EndLoadProgress
 * keeps the one at curId on stage. Change picks a target and passes it to the private Change,
 * which checks CanChange, moves curId and starts the Exit status on the outgoing role and the
 * Enter status on the incoming one. OnRoleSetState and Update both lead into OnChangeEnd, which
 * unlocks the camera. A separate Aoyi sequence started by ChangeToAoyi switches to the main role,
 * plays its Aoyi status, then switches back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UniRx;
using DG.Tweening;

namespace ChangePlay {
    /// <summary>
    /// 交换操作
    /// </summary>
    public class FightChangePlay : BaseISingleton<FightChangePlay> {
        public enum StateAoyi {
            None,
            WaitToChange,
            Changing,
            PlayAoyi,
        }

        public const string STATE_ENTER = "Enter";
        public const string STATE_EXIT = "Exit";
        public const float TIME_CD = 3f;


        public List<RoleBase> listRole;

        /// <summary>
        /// Index in listRole of the role on stage; starting at 0 makes the first added role the one
        /// EndLoadProgress keeps.
        /// </summary>
        private int curId;
        private int lastId;

        private RoleBase roleEntering;
        private RoleBase roleExiting;
        private RoleBase roleCur;
        private float timeRecovery;

        private Dictionary<int, float> disEnter = new Dictionary<int, float>();
        /// <summary>
        /// Entry 0 marks the Enter status ended and entry 1 the Exit status; changeEnd starts true,
        /// meaning no switch runs until ResetChangeEnd.
        /// </summary>
        private bool[] roleChangeEnd = new bool[2];
        private bool changeEnd = true;

        private XorFloat _rage;
        /// <summary>
        /// Reads 0 while the main role is missing or dead, so ChangeToAoyi's 1000 threshold cannot
        /// pass then; the stored value is kept.
        /// </summary>
        public float rage {
            get {
                if (mainRole != null && CanWillBeChanged(mainRole)) {
                    return _rage;
                }
                return 0;
            }
            set {
                _rage = value;
            }
        }
        private RoleBase mainRole;

        private AoyiVo aoyiVo;

        public bool isChanging { get { return !changeEnd; } }

        public bool isEndFightOnMainRoleDie {
            get {
                if (!canChangePlay) {
                    return true;
                }
                bool isEnd = true;
                for (int i = 0, iMax = listRole.Count; i < iMax; i++) {
                    if (!listRole[i].IsDie) {
                        isEnd = false;
                        break;
                    }
                }
                return isEnd;
            }
        }

        /// <summary>
        /// Stores an absolute expiry on Time.fixedTime: setting 3 at fixedTime 10 stores 13, so a
        /// read at 11.5 gives 1.5 and any read from 13 on gives 0.
        /// </summary>
        public float cd {
            get { return Mathf.Max(timeRecovery - Time.fixedTime, 0); }
            set { timeRecovery = value + Time.fixedTime; }
        }

        #region public method

        /// <summary>
        /// 添加role
        /// </summary>
        public void AddRole(RoleBase r) {
            if (!isChangePlay) {
                return;
            }
            if (listRole == null) {
                listRole = new List<RoleBase>();
            }
            listRole.Add(r);
            foreach (var item in r.Data.skills) {
                item.Value.cdRestFirst = 0;
            }
            // If several roles are flagged mainRole, the last one added wins.
            if (r.Data.mainRole) {
                mainRole = r;
            }
        }

        /// <summary>
        /// 结束load进度
        /// 结束load进度后开始战斗
        /// </summary>
        public void EndLoadProgress() {
            if (!isChangePlay) {
                return;
            }
            // Must follow every AddRole: the role at curId becomes the controlled current role,
            // and each other one is taken off stage and invalidated until switched in.
            for (int i = 0, iMax = listRole.Count; i < iMax; i++) {
                if (i != curId) {
                    Disappear(listRole[i]);
                } else {
                    roleCur = listRole[i];
                    GameInfo.SetRoleControl(listRole[i]);
                }
            }
            ChangeBottomUI.I.SetData(listRole);
        }

        /// <summary>
        /// 切换
        /// </summary>
        /// <param name="next">true为前进，false为倒退</param>
        public void Change(bool next = true, bool ignoreTime = false) {
            if (!canChangePlay) {
                return;
            }
            int oldId = curId;
            int newId = curId;
            // Steps with wraparound, skipping roles CanChangeNow rejects, until one passes or the
            // loop returns to the start. With three roles at curId 2 going forward, 0 is tried,
            // then 1; if both fail it ends on 2 and nothing happens.
            if (next) {
                do {
                    newId++;
                    if (newId >= listRole.Count) {
                        newId = 0;
                    }
                } while (oldId != newId && !CanChangeNow(listRole[newId]));
            } else {
                do {
                    newId--;
                    if (newId < 0) {
                        newId = listRole.Count - 1;
                    }
                } while (oldId != newId && !CanChangeNow(listRole[newId]));
            }
            if (oldId == newId) {
                return;
            }

            Change(listRole[newId], ignoreTime);
        }

        /// <summary>
        /// 切换
        /// </summary>
        public void Change(int pid, bool ignoreTime) {
            if (!canChangePlay) {
                return;
            }
            for (int i = 0, iMax = listRole.Count; i < iMax; i++) {
                if (listRole[i].Data.eid == pid) {
                    Change(listRole[i], ignoreTime);
                    break;
                }
            }
        }


        public bool CanOnUpdate(RoleBase r) {
            if (!canChangePlay) {
                return true;
            }
            return r != roleEntering && r != roleExiting;
        }

        public bool ChangeToAoyi() {
            if (!canChangePlay) {
                return false;
            }
            // Refused when the main role is already on stage or rage is under 1000; otherwise it
            // only records the role to return to, and Update performs the switch.
            if (mainRole == roleCur) {
                return false;
            }
            if (rage < 1000) {
                return false;
            }

            aoyiVo = new AoyiVo();
            aoyiVo.state = StateAoyi.WaitToChange;
            aoyiVo.lastRole = roleCur;
            return true;
        }

        #endregion

        private StateAoyi stateAoyi {
            get {
                if (aoyiVo == null) {
                    return StateAoyi.None;
                }
                return aoyiVo.state;
            }
            // Setting None also drops aoyiVo, and any other value does nothing without an aoyiVo,
            // so only ChangeToAoyi can start a sequence.
            set {
                if (aoyiVo != null) {
                    aoyiVo.state = value;
                }
                if (value == StateAoyi.None) {
                    aoyiVo = null;
                }
            }
        }

        private void Change(RoleBase r, bool ignoreTime) {
            if (!canChangePlay) {
                return;
            }
            stateCanChange state = CanChange(r, ignoreTime);
            if (state == stateCanChange.No) {
                return;
            }
            int oldid = curId;
            int newid = Pid2id(r.Data.eid);
            if (oldid == newid) {
                return;
            }

            switch (state) {
                case stateCanChange.Now:
                    curId = newid;
                    lastId = oldid;
                    if (!ignoreTime) {
                        cd = TIME_CD;
                    }

                    // Enter must run before roleCur moves, because SetPosRoleEnter places the new
                    // role relative to the old one; ResetCamera also still sees the outgoing role.
                    // For a role that cannot change now, such as a dead one, Exit leaves
                    // roleExiting null, and Update ends the switch once the entering role is done.
                    Exit(listRole[oldid]);
                    Enter(listRole[curId]);

                    ResetChangeEnd();
                    ResetCamera();
                    roleCur = roleEntering;
                    break;
                case stateCanChange.WaitChange:
                    // Polls every frame until no switch runs, then disposes its own subscription
                    // and steps to the next available role without cooldown; it is also disposed
                    // with this GameObject.
                    var disposables = new CompositeDisposable();
                    Observable.EveryUpdate().
                    Subscribe(x => {
                        if (!isChanging) {
                            disposables.Clear();
                            Change(true, true);
                        }
                    }).
                    AddTo(disposables).AddTo(gameObject);
                    break;
            }
        }

        private Dictionary<int, int> _dicId;
        /// <summary>
        /// Caches each eid's index on first lookup, so listRole must not be reordered afterwards;
        /// an eid absent from listRole makes the final read throw KeyNotFoundException.
        /// </summary>
        private int Pid2id(int pid) {
            if (_dicId == null) {
                _dicId = new Dictionary<int, int>();
            }
            if (!_dicId.ContainsKey(pid)) {
                for (int i = 0, iMax = listRole.Count; i < iMax; i++) {
                    if (listRole[i].Data.eid == pid) {
                        _dicId.Add(pid, i);
                        break;
                    }
                }
            }
            return _dicId[pid];
        }

        bool isChangePlay { get { return GameInfo.fightSType.isChangePlay; } }
        /// <summary>
        /// Besides the mode flag, the fight must have started and not ended; the switching calls
        /// check this, while AddRole and EndLoadProgress check only the mode.
        /// </summary>
        bool canChangePlay { get { return GameInfo.fightSType.isChangePlay && !GameInfo.isFightEnd && GameInfo.isStartFight; } }

        void Appear(RoleBase r) {
            GameInfo.SelfSideStageObjects.AddRole(r);
            r.ResetForceIdle();
        }

        void Disappear(RoleBase r) {
            GameInfo.SelfSideStageObjects.Remove(r);
            r.Invalid(true);
        }

        bool CanChangeNow(RoleBase r) {
            return !r.IsDie && r.curretStuts == "Idle" && r.canSetStateInBool && !(r.realIsFreeze || r.realRidicule);
        }

        bool CanWillBeChanged(RoleBase r) {
            return !r.IsDie;
        }

        enum stateCanChange {
            No, Now, WaitChange
        }
        stateCanChange CanChange(RoleBase r, bool ignoreTime) {
            // Cooldown, unless ignored, and a running switch both block. Otherwise the switch is
            // allowed only when the current role is ready or already dead and the target is alive.
            if (cd > 0 && !ignoreTime) {
                return stateCanChange.No;
            } else if (isChanging) {
                return stateCanChange.No;
            } else if (CanChangeNow(roleCur) || !CanWillBeChanged(roleCur)) {
                if (CanWillBeChanged(r)) {
                    return stateCanChange.Now;
                }
                return stateCanChange.No;
            } else {
                return stateCanChange.No;
            }
        }
        void Exit(RoleBase r) {
            if (!CanChangeNow(r)) {
                return;
            }
            roleExiting = r;
            roleExiting.steelBody_changeRole = true;
            roleExiting.SetStutus(STATE_EXIT);
            roleExiting.OnSetStatus += OnRoleSetState;
        }

        void Enter(RoleBase r) {
            if (stateAoyi == StateAoyi.WaitToChange) {
                stateAoyi = StateAoyi.Changing;
            }
            roleEntering = r;
            SetPosRoleEnter();
            Appear(roleEntering);
            roleEntering.steelBody_changeRole = true;
            roleEntering.SetStutus(STATE_ENTER);
            roleEntering.OnSetStatus += OnRoleSetState;
            SkillHandle(false, roleEntering);
            GameInfo.SetRoleControl(roleEntering);
            if (!roleEntering.isAfterStartSelet) {
                roleEntering.StartSelet(true);
            }
        }


        /// <summary>
        /// Places the entering role behind the current one, against its facing, by the Enter clip's
        /// travel, and copies the facing. A current role at x 5 facing right with distance 2 gives
        /// x 3; facing left gives x 7.
        /// </summary>
        void SetPosRoleEnter() {
            float dis = GetDisEnter(roleEntering);
            var p = roleEntering.m_transform.position;
            p.x = roleCur.m_transform.position.x - dis * (roleCur.Face == "right" ? 1 : -1);
            roleEntering.m_transform.position = p;

            roleEntering.SetFace(roleCur.Face);
        }

        /// <summary>
        /// The absolute horizontal average speed times the length of the clip named Enter, e.g.
        /// -1.5 over 0.8 s gives 1.2. The result is cached per eid; a role lacking the clip gets 0,
        /// uncached.
        /// </summary>
        float GetDisEnter(RoleBase r) {
            int id = r.Data.eid;
            if (disEnter.ContainsKey(id)) {
                return disEnter[id];
            }
            Animator animator = r.animator;
            for (int i = 0, iMax = animator.runtimeAnimatorController.animationClips.Length; i < iMax; i++) {
                if (animator.runtimeAnimatorController.animationClips[i].name == STATE_ENTER) {
                    float x = animator.runtimeAnimatorController.animationClips[i].averageSpeed.x * animator.runtimeAnimatorController.animationClips[i].length;
                    x = Mathf.Abs(x);
                    disEnter.Add(id, x);
                    return x;
                }
            }
            return 0;
        }


        static Dictionary<string, int> ays;
        void OnRoleSetState(RoleBase r, string lastState, string nextState) {
            if (!canChangePlay) {
                return;
            }
            if (lastState == STATE_ENTER || lastState == STATE_EXIT) {
                r.steelBody_changeRole = false;
                r.OnSetStatus -= OnRoleSetState;
            }
            switch (lastState) {
                case STATE_ENTER:
                    roleChangeEnd[0] = true;
                    roleEntering.WhiteBodyTrue();
                    roleEntering = null;
                    break;
                case STATE_EXIT:
                    // The leaving role's skills are paused before it leaves the stage; Enter
                    // resumes them, and Mount is excluded each time.
                    SkillHandle(true, r);
                    roleChangeEnd[1] = true;
                    roleExiting.animator.Update(0);
                    roleExiting = null;
                    Disappear(r);
                    break;
                case "Aoyi":
                    r.OnSetStatus -= OnRoleSetState;
                    // lastRole is read before setting None, which drops aoyiVo; the return switch
                    // ignores cooldown.
                    RoleBase role = aoyiVo.lastRole;
                    stateAoyi = StateAoyi.None;
                    Change(role, true);
                    break;
            }
            // The switch ends here only when both halves have ended; otherwise Update ends it once
            // both role slots are empty.
            if (!roleChangeEnd.Contains(false)) {
                OnChangeEnd();
            }
        }

        void SkillHandle(bool pause, RoleBase r) {
            foreach (var item in r.Data.skills) {
                if (item.Key == "Mount") {
                    continue;
                }
                if (pause) {
                    item.Value.Pause();
                } else {
                    item.Value.Resume();
                }
            }
        }

        private void Update() {
            if (!canChangePlay) {
                return;
            }
            // Dead entering or exiting roles are dropped so a switch cannot wait on them; once
            // both slots are empty the switch ends.
            if (roleExiting != null && roleExiting.IsDie) {
                roleExiting = null;
            }
            if (roleEntering != null && roleEntering.IsDie) {
                roleEntering = null;
            }
            if (!changeEnd && roleExiting == null && roleEntering == null) {
                OnChangeEnd();
            }
            if (roleEntering != null) {
                Animator animator = roleEntering.animator;
                AnimatorStateInfo asf = animator.GetCurrentAnimatorStateInfo(0);
                // Passes one minus the layer-0 normalizedTime, so a state 0.25 of the way through
                // gives 0.75.
                roleEntering.WhiteBodyTrue(1 - asf.normalizedTime);
            }
            switch (stateAoyi) {
                // Retried each frame until CanChange allows it; Enter then moves the state to
                // Changing. After that switch, the main role is watched so that leaving Aoyi
                // triggers the return, and the Aoyi button action fires.
                case StateAoyi.WaitToChange:
                    Change(mainRole, true);
                    break;
                case StateAoyi.Changing:
                    if (!isChanging) {
                        roleCur.OnSetStatus += OnRoleSetState;
                        stateAoyi = StateAoyi.PlayAoyi;
                        Battle.InGameManager.I.fightEntrance.fightUI.OnClickAY();
                    }
                    break;
                default:
                    break;
            }
        }

        void ResetChangeEnd() {
            changeEnd = false;
            roleChangeEnd[0] = false;
            roleChangeEnd[1] = false;
        }

        void ResetCamera() {
            CameraManager.I.SubShowTarget(roleCur.m_transform);
            CameraManager.I.LockCameraPos();
        }
        void OnChangeEnd() {
            // Runs once per switch; if the current role died meanwhile, the next available role is
            // switched in without cooldown.
            if (changeEnd) {
                return;
            }
            changeEnd = true;
            CameraManager.I.UnLockCameraPos();
            if (!CanWillBeChanged(roleCur)) {
                Change(true, true);
            }
        }

        private class AoyiVo {
            public StateAoyi state;
            public RoleBase lastRole;
        }
    }
}
