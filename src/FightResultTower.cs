/*
 * Extends the common result screen with a tower panel, added only when TowerPanel.isNextAuto is
 * set at Init time. The flag is read before base.Init and kept in next, so later changes to it do
 * not affect this screen. On a winning Reset, the regular buttons give way to the tower panel.
 * That panel's callbacks restore the buttons, and its next callback either starts another tower
 * fight or passes NextTower to the button panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightResultTower : FightResultCommon {
    private FRBtnTower frBtnTower;
    private bool next;

    public override void Init(FightEndVo _vo) {
        next = TowerPanel.isNextAuto;
        base.Init(_vo);
        if (next) {
            //下一层
            GameObject g = LoadManager.GetBundleAsset<GameObject>("fight/ui", "FRBtnTower");
            frBtnTower = Instantiate(g).GetComponent<FRBtnTower>();
            frBtnTower.transform.SetParent(this.transform, false);
            frBtnTower.Init(_vo);
            frBtnTower.onCancel = OnCancel;
            frBtnTower.onNextTower = OnNextTower;
        }
    }

    public override void Reset(FightEndVo _vo) {
        base.Reset(_vo);
        if (next && _vo.win) {
            btns.gameObject.SetActive(false);
            frBtnTower.Reset(_vo);
        }
    }

    private void OnCancel() {
        btns.gameObject.SetActive(true);
    }

    private void OnNextTower() {
        frBtnTower.gameObject.SetActive(false);
        btns.gameObject.SetActive(true);
        // CanFight is called with null and true. When it refuses, the button panel handles
        // NextTower instead of starting a fight.
        if (DataPort.tower.CanFight(null, true)) {
            //继续玩法
            DataPort.tower.Fight(null);
        } else {
            (btns as FRBtnCommon).OnClick(ResultBtnState.NextTower);
        }
    }
}
