/*
 * Loss result content offering shortcuts to improvement screens. Reset shows the first-loss
 * teaching tip when GameInfo.isFirstLost is set. Each click handler refuses with its own localized
 * message while TeachStepManage.IsTeach() is true. Otherwise it passes a ResultBtnState to
 * FightResult.OnResultBtn.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FRContentLost : FRContent {

    

    public override void Reset(FightEndVo _vo) {
        base.Reset(_vo);

        // 第一次失败
        if (GameInfo.isFirstLost)
        {
            // The tip is built only in the callback after the "fight/ui" load finishes. There the
            // TipTeach prefab gets TeachTipType.FirstLost, is instantiated and is parented under
            // the fight UI with its local layout kept.
            AppLoad.LoadAsset("fight/ui", "Fight", () =>
            {
                TeachTip tip = LoadManager.GetBundleAsset<GameObject>("fight/ui", "TipTeach").GetComponent<TeachTip>();
                tip.SetData(TeachTipType.FirstLost);
                tip = Instantiate(tip);
                tip.transform.SetParent(BaseISingleton<Battle.InGameManager>.I.fightEntrance.fightUI.transform, false);
            });
        }
    }

    public void OnClickGetHero()
    {
        if (TeachStepManage.IsTeach())
        {
             
             DataPort.tip.ViewSys(Language.Get(44022),false);
            return;
        }
        FightResult.OnResultBtn(ResultBtnState.Card);
    }
    public void OnClickEquip()
    {
        if (TeachStepManage.IsTeach())
        {
         
             DataPort.tip.ViewSys(Language.Get(44023),false);
            return;
        }
        FightResult.OnResultBtn(ResultBtnState.Equip);
    }
    public void OnClickHero()
    {
        if (TeachStepManage.IsTeach())
        {
             
             DataPort.tip.ViewSys(Language.Get(44024),false);
            return;
        }
        FightResult.OnResultBtn(ResultBtnState.Card);
    }
    public void OnClickShop()
    {
        if (TeachStepManage.IsTeach())
        {
             
             DataPort.tip.ViewSys(Language.Get(44025),false);
            return;
        }

        FightResult.OnResultBtn(ResultBtnState.Shop);
    }

    public void OnClickRune ()
    {
        // Rune and God also refuse while their function is not open through OpenFunc, showing the
        // same message as during teaching.
        if(TeachStepManage.IsTeach() || (!OpenFunc.IsOpen(BtnFuncCellType.y英雄)))
        {
            DataPort.tip.ViewSys(Language.Get(44026),false);
            return;
        }
          FightResult.OnResultBtn(ResultBtnState.Rune);
    }
    public void OnClickGod()
    {
        if (TeachStepManage.IsTeach() || (!OpenFunc.IsOpen(BtnFuncCellType.y英雄神灵)))
        {
            DataPort.tip.ViewSys(Language.Get(44027),false);
            return;
        }
        FightResult.OnResultBtn(ResultBtnState.God);
    }
}
