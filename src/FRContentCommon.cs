/*
 * Shows team experience and reward cells for an ordinary fight result. Reset runs ViewExp, which
 * tweens the bar from lastExpSum to curExpSum, and then ViewAwake, which fills award slots. A
 * lastExpSum of -1 blanks the experience display and skips awards. Close clears the created cells
 * before the base close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FRContentCommon : FRContent
{
    private const float TIME_EXP = 1;
    #region ui
    [SerializeField]
    private Text txtExpGet;
    [SerializeField]
    private Text txtLv;
    [SerializeField]
    private Text txtExp;
    [SerializeField]
    private Image imgExp;

    [SerializeField]
    private Transform[] awards;

    [SerializeField]
    private GameObject tipSkillNum;
    #endregion

    private FightEndCommonVo commonVo;

    private List<CommonCell> listCell;


    public override void Reset(FightEndVo _vo)
    {
        base.Reset(_vo);
        commonVo = _vo as FightEndCommonVo;
        ViewExp();
        ViewAwake();
    }

    /// <summary>
    /// 武将觉醒宝石
    /// 亲密宝石
    /// </summary>
    private void ViewAwake()
    {
        if (commonVo.lastExpSum == -1) { return; }
        tipSkillNum.SetActive(commonVo.tipSkillNum);

        listCell = new List<CommonCell>();
        string[] datas = commonVo.awards.ToArray(',');

        // 初始化
        int awardsLen = awards.Length;
        int endLen = datas.Length;
        int j = 0;
        // Example: 6 slots and 4 entries show slots 0 to 3 with cells and hide 4 and 5.
        for (; j < endLen && j < awardsLen; j++)
        {
            awards[j].gameObject.SetActive(true);
            listCell.Add(CommonCell.Create(awards[j], datas[j]));
        }

        for (; j < awardsLen; j++)
        {
            awards[j].gameObject.SetActive(false);
        }
    }

    // 队伍经验
    private void ViewExp()
    {
        if (commonVo.lastExpSum == -1) { txtExpGet.text = string.Empty; txtLv.text = string.Empty; txtExp.text = string.Empty; imgExp.fillAmount = 0f; return; }
        ExpInfo expCur = DataPort.pet.GetExpInfo(commonVo.lastExpSum);

        txtExpGet.text = string.Empty + commonVo.expGet;
        txtLv.text = "Lv" + expCur.lv;
        txtExp.text = expCur.exp + "/" + expCur.max;

        int last = commonVo.lastExpSum;

        // Tweens the local int over TIME_EXP seconds, and each update recomputes level, exp and
        // max from the running sum. Crossing a level therefore changes the Lv text and the fill.
        // The 1f factor keeps the division in float: 30 of 120 gives 0.25, where int division
        // gives 0.
        DOTween.To(() => { return last; }, x => { last = x; }, commonVo.curExpSum, TIME_EXP).OnUpdate(() =>
        {
            ExpInfo exp = DataPort.pet.GetExpInfo(last);
            float per = 1f * (exp.exp) / (exp.max);
            imgExp.fillAmount = per;
            txtLv.text = "Lv" + exp.lv;
            txtExp.text = exp.exp + "/" + exp.max;
        }).SetTarget(gameObject);
    }

    public override void Close()
    {
        if (listCell != null)
        {
            // i is decremented and incremented in the same step, so it stays 0 while len counts
            // down. Each pass clears and removes the first cell. Example: 3 cells take three
            // passes, with len 3, 2, 1.
            for (int i = 0, len = listCell.Count; i < len; i--, len--, i++)
            {
                listCell[0].Clear();
                listCell.RemoveAt(0);
            }
        }
        base.Close();
    }
}
