/*
 * Turns one role into its transformed form once its HP drops. Each physics step, a Normal role
 * below vo.cHp of max HP becomes Target, gaining invincible_change with its AI off. A Target role
 * in Idle is swapped for a new role built by Change2FightRoleVo, placed at the same position with
 * the same HP values. The old role then leaves its side's stage list and ends its fight.
 */
using UnityEngine;

public enum FightChangeState {
    Normal,
    Target,
    Changing,
    ChangEnd
}

public class FightChangeManage2 : MonoBehaviour {

    private FightChangeState state;
    private FightChange vo;
    public bool isTarget { get { return state == FightChangeState.Target; } }

    private RoleBase curRole;

    /// <summary>
    /// Must be called before the first FixedUpdate, since the Normal check reads vo.cHp.
    /// </summary>
    public void SetData(FightChange _vo) {
        vo = _vo;
    }

    void Awake() {
        curRole = GetComponent<RoleBase>();
    }

    void Init() {

    }

    void Destroy() {

    }


    void FixedUpdate() {
        HandleChange();
        UpdateForChangeTarget();
    }

    private void HandleChange() {
        if (state != FightChangeState.Target) {
            return;
        }
        if (!(curRole.curretStuts == "Idle")) {
            return;
        }
        Change();

    }

    private void UpdateForChangeTarget() {
        if (state != FightChangeState.Normal) {
            return;
        }
        if (curRole.Data.hp < curRole.Data.maxHp * vo.cHp) {
            SetTarget();
        }
    }

    private void SetTarget() {
        state = FightChangeState.Target;
        curRole.invincible_change = true;
        curRole.aiM.isOpen = false;
    }

    private void Change() {
        // Changing is set first and ChangEnd last, so neither check matches again and the swap
        // happens once.
        state = FightChangeState.Changing;
        var newData = FightChangeManage.Change2FightRoleVo(curRole.Data, vo);
        newData.appearState = "Change";
        newData.isAppear = true;

        newData.hp = curRole.Data.hp;
        newData.maxHp = curRole.Data.maxHp;
        newData.hpNum = curRole.Data.hpNum;

        newData.isZoomAppear = false;

        var _newRole = Battle.InGameManager.I.AddCommonRole(newData, curRole.tag, true, curRole.m_transform.position);

        // Links the new form to the replaced role for ShowChangeEff; FightChangeManage.Init must
        // have run.
        FightChangeManage.listBeforeChange.Add(_newRole.gameObject.GetHashCode(), curRole);

        // Data.type Role means the player's side; any other type is looked for on the opponent
        // side.
        if (curRole.Data.type == "Role") {
            for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++) {
                if (GameInfo.SelfSideStageObjects.RoleList[i] == curRole) {
                    curRole.cameraManager.SubShowTarget(curRole.m_transform);
                    GameInfo.SelfSideStageObjects.Remove(curRole);
                    break;
                }
            }
        } else {
            for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++) {
                if (GameInfo.OpponentStageObjects.RoleList[i] == curRole) {
                    curRole.cameraManager.SubShowTarget(curRole.m_transform);
                    GameInfo.OpponentStageObjects.Remove(curRole);
                    break;
                }
            }
        }
        curRole.FightEnd();
        curRole.removeEnemy();
        state = FightChangeState.ChangEnd;
    }
}
