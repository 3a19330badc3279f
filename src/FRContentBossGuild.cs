/*
 * Fills the rank and point texts of a guild boss result from a FightEndBossGuildVo. A curRank of
 * -1 clears both texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class FRContentBossGuild : FRContent {
    [SerializeField]
    private Text txtRank;
    [SerializeField]
    private Text txtPoint;

    private FightEndBossGuildVo bossVo;

    public override void Reset(FightEndVo _vo) {
        base.Reset(_vo);
        bossVo = _vo as FightEndBossGuildVo;
        ViewAwake();
    }

    private void ViewAwake() {
        if (bossVo.curRank == -1) {
            txtRank.text = string.Empty;
            txtPoint.text = string.Empty;
            return;
        }

        txtRank.text = Language.Get(44018) + bossVo.curRank;
        if (GameInfo.fightSType.isBossGuild) {
            FightStartBossGuild vo = GameInfo.fightSType.fightStartBossGuild;
            // Change is shown only when both the start rank and curRank are non-zero. A smaller
            // number shows a red ↑ and a larger one a green ↓. Example: start 12, now 9 gives
            // "(↑3)" in red. Equal ranks add nothing.
            if (vo.rank != 0 && bossVo.curRank != 0) {
                if (vo.rank > bossVo.curRank) {
                    txtRank.text += "(<color=red>↑" + Mathf.Abs(bossVo.curRank - vo.rank) + "</color>)";
                } else if (vo.rank < bossVo.curRank) {
                    txtRank.text += "(<color=green>↓" + Mathf.Abs(bossVo.curRank - vo.rank) + "</color>)";
                }
            }
        }

        txtPoint.text = Language.Get(44019) + bossVo.curPoint;
    }
}
