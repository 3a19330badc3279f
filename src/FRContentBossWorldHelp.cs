/*
 * Shows points and award cells for a world boss help result. A curPoint equal to the string "-1"
 * clears the point text and skips awards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FRContentBossWorldHelp : FRContent {
    [SerializeField] private Text txtPoint;
    [SerializeField] private Transform[] awards;

    private FightEndBossWorldHelpVo endVo;
    List<CommonCell> listCell;

    public override void Reset(FightEndVo _vo) {
        base.Reset(_vo);
        endVo = _vo as FightEndBossWorldHelpVo;
        ViewAwake();
    }

    private void ViewAwake() {
        if (endVo.curPoint.Equals("-1")) {
            txtPoint.text = string.Empty;
            return;
        }

        listCell = new List<CommonCell>();

        txtPoint.text = Language.Get(44019) + endVo.curPoint;
        // ToArray(',') turns the award string into entries, each filling the next slot through
        // CommonCell.Create. A null or empty string leaves the slots as they were.
        if (!string.IsNullOrEmpty(endVo.awards)) {
            string[] datas = endVo.awards.ToArray(',');

            int awardsLen = awards.Length;
            int endLen = datas.Length;
            int j = 0;
            // Awards beyond the slots are not shown. Slots beyond the award count are hidden.
            for (; j < endLen && j < awardsLen; j++) {
                awards[j].gameObject.SetActive(true);
                listCell.Add(CommonCell.Create(awards[j], datas[j]));
            }

            for (; j < awardsLen; j++) {
                awards[j].gameObject.SetActive(false);
            }
        }
    }
}
