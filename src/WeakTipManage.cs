/*
 * Maps base_openfunc typeIDs to WeakTip_Step subclasses and picks which guide should start after a
 * level-up or for a mission. getData is the factory. The two lookups filter OpenFunc.baseList,
 * sort by ascending lv, and take the first row that has a step class, returning its typeID or -1.
 */
using UnityEngine;
using System.Collections.Generic;
using Weak.Step;

public class WeakTipManage
{
    public WeakTipManage()
    {
    }

    /// <summary>
    /// 根据typeID获取相对应的数据
    /// </summary>
    /// <param name="baseVo"></param>
    /// <returns></returns>
    public static WeakTip_Step getData(Base_openFunc baseVo)
    {
        if (baseVo == null)
        {
            return null;
        }
        WeakTip_Step weaStep = null;
        switch (baseVo.typeID)
        {
            case 2003:
                weaStep = new WeakTip_StepMissionDay();
                break;
            case 1704:
                weaStep = new WeakTip_StepLadder();
                break;
            case 2102:
                weaStep = new WeakTip_StepRoleStarUp();
                break;
            case 30009:
                weaStep = new WeakTip_StepCopyActivGold();
                break;
            case 30010:
                weaStep = new WeakTip_StepCopyActivMagic();
                break;
            case 1706:
                weaStep = new WeakTip_StepCopyActivTower();
                break;
            case 1705:
                weaStep = new WeakTip_StepCopyActivKill();
                break;
            case 1709:
                weaStep = new WeakTip_StepCopyActivGulf();
                break;
            case 501:
                weaStep = new WeakTip_StepMaid();
                break;
            case 30018:
                weaStep = new WeakTip_StepMaidOut();
                break;
            case 1708:
                weaStep = new WeakTip_StepPig();
                break;
            case 2106:
                weaStep = new WeakTip_StepRoleEquipStone();
                break;
            case 1707:
                weaStep = new WeakTip_StepDigMine();
                break;
            case 2105:
                weaStep = new WeakTip_StepRoleEquipRefine();
                break;
            case 30001:
                weaStep = new WeakTip_StMisCopyBox();
                break;
            case 30002:
                weaStep = new WeakTip_StMisCallHero();
                break;
            case 30003:
                weaStep = new WeakTip_StMisPetEquip();
                break;
            case 30004:
                weaStep = new WeakTip_StMisHeroGods();
                break;
            case 30005:
                weaStep = new WeakTip_StMisHeroLvUp();
                break;
            case 30022:
                weaStep = new WeakTip_StMisFirstRoleEquipStrong();
                break;
            case 30006:
                weaStep = new WeakTip_StMisRoleEquipStrong();
                break;
            case 30007:
                weaStep = new WeakTip_StMisRoleEquipAdvanced();
                break;
            case 30011:
                weaStep = new WeakTip_StMisElite();
                break;
            case 30008:
                weaStep = new WeakTip_StMisRolePutEquip6();
                break;
            case 30012:
                weaStep = new WeakTip_StepRide();
                break;
            case 30013:
                weaStep = new WeakTip_StMisSweepRune();
                break;
            case 30014:
                weaStep = new WeakTip_StepMissionDayLV20();
                break;
            case 30015:
                weaStep = new WeakTip_StMisHeroGodsUp();
                break;
            case 30016:
                weaStep = new WeakTip_StMisSuperEquip();
                break;
            case 30019:
                weaStep = new WeakTip_StMisSuperEquip234();
                break;
            case 30020:
                weaStep = new WeakTip_StMisSuperEquip234();
                break;
            case 30021:
                weaStep = new WeakTip_StMisSuperEquip234();
                break;
            case 3101:
                weaStep = new WeakTip_StepCopyActivMonster();
                break;
            case 2205:
                weaStep = new WeakTip_StMisHeroSkillUp();
                break;
            case 2801:
                weaStep = new WeakTip_StepGuild();
                break;
            case 1401:
                weaStep = new WeakTip_StepCallHero();
                break;
            case 30025:
                weaStep = new WeakTip_StepFirstCharge();
                break;
            case 30023:
                weaStep = new WeakTip_Step7DayActiv();
                break;
            case 30026:
                weaStep = new WeakTip_StepPicture();
                break;
        }
        return weaStep;
    }

    /// <summary>
    /// Selects rows whose lv is above oldLv and at most the user's current level, with openType 1
    /// and weakTip 1. newLv is only compared with oldLv, never used as the upper bound. For
    /// example, with oldLv 10 and a current level of 12, rows at lv 11 and 12 qualify, and the
    /// lowest-level row that has a step class wins.
    /// </summary>
    public static int getWeakID(int oldLv,int newLv)
    {
        List<Base_openFunc> temLsit = OpenFunc.baseList.FindAll(p => p.lv > oldLv && p.lv <= DataPort.user.data.lv && p.openType == 1 && p.weakTip == 1);
        if (oldLv == newLv || temLsit == null)
        {
            return -1;
        }
        if (temLsit.Count == 0)
        {
            return -1;
        }
        // List.Sort is not stable, so the order of rows with equal lv is not fixed.
        temLsit.Sort(delegate (Base_openFunc left, Base_openFunc right)
        {
            if (left.lv > right.lv) return 1;
            if (left.lv < right.lv) return -1;
            return 0;
        });
        WeakTip_Step weaStep = null;
        Base_openFunc baseFunVo = null;
        for (int i = 0; i < temLsit.Count; i++)
        {
            weaStep = getData(temLsit[i]);
            if (weaStep != null)
            {
                baseFunVo = temLsit[i];
                // Setting i to Count ends the loop after the first match.
                i = temLsit.Count;
            }
        }

        // Loads the chosen step into the live guide right away, except in the farm scene. The
        // typeID is returned either way.
        if (MainController.curScene != "farm" && weaStep != null && WeakTip.instances)
        {
            WeakTip.instances.setStepVo(weaStep);
        }
        if (baseFunVo != null) {
            return baseFunVo.typeID;
        }
        return -1;
    }
    /// <summary>
    /// Filters by mission id and openType instead of level, and never loads the step into WeakTip.
    /// If the first row with a step class fails isCanStep, it returns -1 without trying later rows.
    /// </summary>
    public static int getWeakIDbuyMid(int mID, int opentype) {
        List<Base_openFunc> temLsit = OpenFunc.baseList.FindAll(p => p.mid == mID && p.weakTip == 1 && p.openType == opentype);

        if (temLsit == null)
        {
            return -1;
        }
        if (temLsit.Count == 0)
        {
            return -1;
        }
        temLsit.Sort(delegate (Base_openFunc left, Base_openFunc right)
        {
            if (left.lv > right.lv) return 1;
            if (left.lv < right.lv) return -1;
            return 0;
        });
        WeakTip_Step weaStep = null;
        Base_openFunc baseFunVo = null;
        for (int i = 0; i < temLsit.Count; i++)
        {
            weaStep = getData(temLsit[i]);
            if (weaStep != null)
            {
               
                 if (weaStep.isCanStep(temLsit[i]) == false) return -1;//这个不管

                    baseFunVo = temLsit[i];
                    
                    i = temLsit.Count;
                
            }
        }
        if (baseFunVo != null)
        {
            return baseFunVo.typeID;
        }

        return -1;
    }
}
