/*
 * Shows one row of the reward table: a rank label plus the spar and honor counts for a ladder
 * award tier. Assigning vo redraws the row. Both counts come from the tier's comma-separated day
 * string through the view model: entry 0 is shown as spar and entry 1 as honor, each taking the
 * part after ':'.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LadderInstructionTodayAwardInfo : MonoBehaviour
{
    [SerializeField]
    private Text rank;
    [SerializeField]
    private Text sparNum;
    [SerializeField]
    private Text honorNum;
    private LadderInstructionTodayAwardInfoVo _vo;
    public LadderInstructionTodayAwardInfoVo vo
    {
        get
        {
            return _vo;
        }
        set
        {
            _vo = value;
            uiUpdate();
        }
    }
    private void uiUpdate()
    {
        if (_vo != null)
        {
            rank.text = getRankText(_vo.data.limitUp, _vo.data.limitDown);
            sparNum.text = "x" + getAwardsNum(0);
            honorNum.text = "x" + getAwardsNum(1);
        }
    }
    private string getAwardsNum(int index)
    {
        // The entry must have the form "key:count"; for "x:20" this returns "20".
        return _vo.getAwards(index).Split(':')[1];
    }

    /// <summary>
    /// A single-rank tier uses text 25020. A range uses text 25021 with only its lower bound when
    /// isLastRank is set, and text 25022 with both bounds otherwise. A tier whose limitDown is
    /// below limitUp yields "errorData".
    /// </summary>
    private string getRankText(int limitUp, int limitDown)
    {
        int limitRank = limitDown - limitUp;
        if (limitRank == 0)
        {
            return Language.Get(25020, new string[] { limitUp.ToString() }, '#');
        }
        if (limitRank > 0)
        {
            if (_vo.isLastRank)
            {
                return Language.Get(25021, new string[] { limitUp.ToString() }, '#');
            }
            return Language.Get(25022, new string[] { limitUp.ToString(), limitDown.ToString() }, '#');
        }
        return "errorData";
    }
    /// <summary>
    /// Drops the tier reference held by the view model this row was given.
    /// </summary>
    void OnDestroy()
    {
        if (_vo != null)
        {
            _vo.remove();
        }
        _vo = null;
    }
}
