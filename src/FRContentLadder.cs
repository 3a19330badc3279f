/*
 * Shows the ladder result from a FightEndLadderVo: team experience without a tween, plus honor,
 * spar and rank texts. A curRank of -1 blanks the reward texts, and a lastExpSum of -1 blanks the
 * experience display, each on its own.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FRContentLadder : FRContent {
    private const float TIME_EXP = 1f;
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
    private Text txtHonor;

    [SerializeField]
    private Text txtSpar;

    [SerializeField]
    private Text txtCurRank;
    [SerializeField]
    private Text txtBestRank; 
    #endregion

    private FightEndLadderVo ladderVo;


    public override void Reset(FightEndVo _vo) {
        base.Reset(_vo);
        ladderVo = _vo as FightEndLadderVo;
        ViewExp();
        ViewAwake();
    }

    // 奖励显示
    private void ViewAwake() {
        if (ladderVo.curRank == -1) {
            txtHonor.text = string.Empty;
            txtSpar.text = string.Empty;
            txtCurRank.text = string.Empty;
            txtBestRank.text = string.Empty;
            return;
        }

        // "N0" formats with group separators and no decimals in the current culture.
        txtHonor.text = ladderVo.honor.ToString("N0");
        txtSpar.text = ladderVo.spar.ToString("N0");
        txtCurRank.text = Language.Get(44020) + ladderVo.curRank;

        FightStartLadder start = GameInfo.fightSType.fightStartLadder;

        // 排名变化
        if (start.mRank > ladderVo.curRank) {
            txtCurRank.text += "(<color=red>↑" + Mathf.Abs(ladderVo.curRank - start.mRank) + "</color>)";
        } else if (start.mRank < ladderVo.curRank) {
            txtCurRank.text += "(<color=green>↓" + Mathf.Abs(ladderVo.curRank - start.mRank) + "</color>)";
        }

        txtBestRank.text = Language.Get(44021) + ladderVo.bestRank;
    }

    // 队伍经验
    private void ViewExp() {
        if (ladderVo.lastExpSum == -1) {
            txtExpGet.text = string.Empty;
            txtLv.text = string.Empty;
            txtExp.text = string.Empty;
            imgExp.fillAmount = 0;
            return;
        }

        // 本金有0经验
        ExpInfo expCur = DataPort.pet.GetExpInfo(ladderVo.curExpSum);

        txtExpGet.text = "0";
        txtLv.text = "L" + expCur.lv;
        txtExp.text = expCur.exp.ToString("N0") + "/" + expCur.max.ToString("N0");


        float per = (1f * expCur.exp) / (expCur.max);
        imgExp.fillAmount = per;
    }
}
