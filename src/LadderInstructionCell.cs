/*
 * Builds the ladder rules and rewards panel that a table shows as a single cell. setData ignores
 * its argument and reads the "LadderInstruction" payload from UIViewPipeline. It loads every
 * base_ladder_awards row into per-tier view models, then fills in the current rank's reward, the
 * highest past rank, one award row per tier and the rule text from base_explain. Sizing runs last
 * because it reads the rule text's preferred height and the number of award rows created just
 * before it. GetCellHeight exposes the resulting height to the controller.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class LadderInstructionCell : MonoBehaviour
{
    [SerializeField]
    private Text txt_info;
    [SerializeField]
    private RectTransform rect_Explian;
    [SerializeField]
    private Transform keepBounds;
    [SerializeField]
    private Text textKeepRank;
    [SerializeField]
    private Text textHonor;
    [SerializeField]
    private Text textSpar;
    [SerializeField]
    private Text textHistroyRank;
    [SerializeField]
    private Transform view;
    [SerializeField]
    private Transform todayBg;
    [SerializeField]
    private Transform bounsList;
    [SerializeField]
    private LadderInstructionTodayAwardInfo prefInfo;
    private List<LadderInstructionTodayAwardInfo> _listAwardCell;
    private List<LadderInstructionTodayAwardInfoVo> _listVo;
    private string[] keep = { "保持当前的排名（第$0#名），可领取奖励：", "保持当前的排名（第$0#名至第$1#名），可领取奖励：", "排名在$0#名以外没有任何奖励" };
    private string s3 = "第$0#名";
    private JsonData _data;
    private List<Base_ladder_awards> _listLadderAwards;
    /// <summary>
    /// initData must run before updateUI, because every update step reads _listLadderAwards or
    /// _listVo.
    /// </summary>
    internal void setData(JsonData data)
    {
        _data = UIViewPipeline.Get("LadderInstruction") as JsonData;
        initData();
        updateUI();

    }
    private void initData()
    {
        // An empty filter loads every award tier. The list order matters: findRange returns the
        // first matching tier, and formatKeepRank falls back to the last one.
        _listLadderAwards = Singleton.Instance.DBH.SelectDB<Base_ladder_awards>("base_ladder_awards", string.Empty);
        // The view model list is sized on the first call; later calls reuse existing entries,
        // creating any that are missing and pointing each one at its tier row.
        if (_listVo == null)
        {
            _listVo = new List<LadderInstructionTodayAwardInfoVo>();
            for (int i = 0; i < _listLadderAwards.Count; i++)
            {
                _listVo.Add(null);
            }
        }
        for (int i = 0; i < _listLadderAwards.Count; i++)
        {
            if (i >= _listVo.Count)
            {
                _listVo.Add(new LadderInstructionTodayAwardInfoVo());
            }
            if (_listVo[i] == null)
            {
                _listVo[i] = new LadderInstructionTodayAwardInfoVo();
            }
            _listVo[i].data = _listLadderAwards[i];
        }
    }

    private void updateUI()
    {
        updateCurrentRankRange();
        updateHistroyRank();
        updateToday();
        updateRuleInfo();
        updateView();
    }

    private void updateRuleInfo()
    {
        Base_explain data = Singleton.Instance.DBH.SelectFirstDB<Base_explain>("base_explain", "eid=13");
        txt_info.text = data.content;
    }

    private void updateView()
    {
        // The explanation box is the text's preferred height plus 40. The today background grows
        // by tiers × (cell height + grid spacing); for example, 5 tiers with 40-high cells and
        // spacing 10 add 250. The view height becomes 500 + explanation height + that increase.
        float textHeight = txt_info.preferredHeight;
        Vector2 currentDeltaSize = rect_Explian.sizeDelta;
        rect_Explian.sizeDelta = new Vector2(currentDeltaSize.x, textHeight + 40);
        float spac = bounsList.GetComponent<GridLayoutGroup>().spacing.y;
        float cellHeight = prefInfo.gameObject.GetComponent<RectTransform>().sizeDelta.y;
        float increaseValue = _listAwardCell.Count * (cellHeight + spac);
        RectTransform trans = todayBg.GetComponent<RectTransform>();
        // The increase is added to the background's current height, so every call enlarges it
        // again.
        trans.sizeDelta = new Vector2(trans.sizeDelta.x, trans.sizeDelta.y + increaseValue);
        trans = view.GetComponent<RectTransform>();
        trans.sizeDelta = new Vector2(trans.sizeDelta.x,500+rect_Explian.sizeDelta.y + increaseValue);
    }

    /// <summary>
    /// Valid only after setData, because updateView sets this height.
    /// </summary>
    public float GetCellHeight()
    {
        return view.GetComponent<RectTransform>().sizeDelta.y;
    }

    /// <summary>
    /// Each call instantiates a fresh award row per tier. SetParent with false keeps the prefab's
    /// local layout, so the bounsList grid lays the rows out.
    /// </summary>
    private void updateToday()
    {
        if (_listAwardCell == null)
        {
            _listAwardCell = new List<LadderInstructionTodayAwardInfo>();
            for (int i = 0; i < _listVo.Count; i++)
            {
                _listAwardCell.Add(null);
            }
        }
        for (int i = 0; i < _listVo.Count; i++)
        {
            LadderInstructionTodayAwardInfo award = GameObject.Instantiate<LadderInstructionTodayAwardInfo>(prefInfo);
            award.vo = _listVo[i];
            award.gameObject.transform.SetParent(bounsList, false);
            _listAwardCell[i] = award;
        }
    }

    private void updateHistroyRank()
    {
        // oldMaxRank must be an integer in the payload.
        textHistroyRank.text = Language.Get(25019, new string[] { ((int)_data["oldMaxRank"]).ToString() }, '#');
    }

    private void updateCurrentRankRange()
    {
        // If no tier contains the current rank, the keep-rank block is hidden and both counts read
        // "X0".
        int rank = (int)_data["rank"];
        Base_ladder_awards bla = findRange(rank);
        if (bla == null)
        {
            keepBounds.gameObject.SetActive(false);
            textHonor.text = "X0";
            textSpar.text = "X0";
        }
        else
        {
            // The tier's day field holds comma-separated "key:count" entries. The first count is
            // shown as spar and the second as honor; for example, "x:20,y:100" gives spar 20 and
            // honor 100.
            string honorNum = bla.day.Split(',')[1].Split(':')[1];
            string sparNum = bla.day.Split(',')[0].Split(':')[1];
            int honorNumber = Convert.ToInt32(honorNum);
            int sparNumber = Convert.ToInt32(sparNum);
            // A tier with no rewards shows text 25018 with limitUp minus one, so a tier starting
            // at 5001 shows 5000.
            if (sparNumber == 0 && honorNumber == 0)
            {
                textKeepRank.text = Language.Get(25018, new string[] { (bla.limitUp - 1).ToString() }, '#');
            }
            else
            {
                textKeepRank.text = formatKeepRank(bla);
            }
            textHonor.text = "X" + honorNum;
            textSpar.text = "X" + sparNum;
        }
    }

    /// <summary>
    /// A single-rank tier uses text 25016 with that rank, and a range uses text 25017 with both
    /// bounds. Otherwise the last tier's limitDown fills text 25018.
    /// </summary>
    private string formatKeepRank(Base_ladder_awards bla)
    {
        if (bla != null)
        {
            if (bla.limitDown - bla.limitUp == 0)
            {
                return Language.Get(25016, new string[] { bla.limitUp.ToString() }, '#');
            }
            if (bla.limitDown - bla.limitUp > 0)
            {
                return Language.Get(25017, new string[] { bla.limitUp.ToString(), bla.limitDown.ToString() }, '#');
            }
        }
        bla = _listLadderAwards[_listLadderAwards.Count - 1];
        return Language.Get(25018, new string[] { bla.limitDown.ToString() }, '#');
    }

    /// <summary>
    /// limitUp is the smaller bound and limitDown the larger one; a tier with limitUp 11 and
    /// limitDown 20 matches rank 15. Tiers are checked in list order and the first match wins.
    /// </summary>
    private Base_ladder_awards findRange(int rank)
    {
        for (int i = 0; i < _listLadderAwards.Count; i++)
        {
            Base_ladder_awards bla = _listLadderAwards[i];
            if (bla.limitDown - bla.limitUp == 0 && rank == bla.limitUp)
            {
                return bla;
            }
            if (bla.limitDown - bla.limitUp > 0 && rank >= bla.limitUp && rank <= bla.limitDown)
            {
                return bla;
            }
        }
        return null;
    }

    private string formatString(string data, params string[] replace)
    {
        string retString = data;
        for (int i = 0; i < replace.Length; i++)
        {
            string context = replace[i];
            retString = retString.Replace("$" + i + "#", context);
        }
        return retString;
    }


    void OnDestroy()
    {
        // Clearing vo on each award row runs its uiUpdate with null, which leaves the row's text
        // unchanged.
        if (_listAwardCell != null)
        {
            foreach (var item in _listAwardCell)
            {
                item.vo = null;
            }
        }
        _listAwardCell.Clear();
        _listAwardCell = null;
        if (_listVo != null)
        {
            foreach (var item in _listVo)
            {
                item.data = null;
            }
        }
        if (_listLadderAwards != null)
        {
            _listLadderAwards.Clear();
        }
        _listLadderAwards = null;
        _data.Clear();
        _data = null;
    }

    public void onClickClose()
    {
        MainController.CloseUI("LadderInstruction", true);
    }
}
