/*
 * Runs the upgrade screen for one equipment item: the gold level-up with a preview of the next
 * level's stats, and refining, where the item's stored energy fills a row of segment sliders. Once
 * the sliders are full, the screen switches to breakthrough. UpdateUI rebuilds the whole display
 * from data and resets the selection state: sldNumMat, curRefineExp, isBreakThrough and
 * breakThroughProb. The material cell callbacks then change those values step by step. The click
 * handlers send server requests, and their callbacks either call UpdateUI directly or start
 * RoutineRefineProgress, which animates the sliders and calls UpdateUI when it ends. Awake must
 * run before any cell callback, because it sizes sldNumMat to match cellsTipMat.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using LitJson;
using DarkTonic.MasterAudio;
using System.Linq;
using System.Collections;

/// <summary>
/// Several serialized arrays are indexed in step with cellsTipMat, the item ID tables or the
/// GameConfig refine tables, so their lengths must match as noted at each field.
/// </summary>
public class EquipUpgradeController : UIViewController<User_equip>
{
    /// <summary>
    /// Index 0 shows the current level and index 1 shows the level after an upgrade.
    /// </summary>
    [SerializeField] UnityEngine.UI.Text[]  txtsLv;
    [SerializeField] UnityEngine.UI.Text[]  txtsRank;
    [SerializeField] UnityEngine.UI.Text[]  txtsPropertyLvUp;
    /// <summary>
    /// Used in blocks of two: entry idx holds the name and current bonus, idx+2 the next-rank
    /// bonus, and idx+4 is cleared, so at least six entries are needed for two properties.
    /// </summary>
    [SerializeField] UnityEngine.UI.Text[]  txtsPropertyRefine;
    [SerializeField] UnityEngine.UI.Text    txtGoldLvUp;
    /// <summary>
    /// One slider per entry of GameConfig.EQUIP_REFINE_EXP_TOTAL; each slider shows how full its
    /// own segment of refine energy is.
    /// </summary>
    [SerializeField] Slider[]               slidsRefine;
    [SerializeField] EquipListCell          equipListCell;
    /// <summary>
    /// Index 0 plays on level-up, 1 when a refine segment fills, and 2 on each slider after a
    /// successful breakthrough.
    /// </summary>
    [SerializeField] GameObject[]           preEff;
    [SerializeField] LanguageLabel          txtBtnRefine;
    [SerializeField] Text                   txtBreakthroughProb;
    [SerializeField] Text                   txtBreakthroughProbNum;
    [SerializeField] Text                   txtBreakthroughCoin;
    [SerializeField] GameObject             btnOneKey;
    [SerializeField] List<TipMaterialCell>  cellsTipMat;
    [SerializeField] Text                   txtRefineEnergy;
    [SerializeField] Image                  imgLvUpCritNum;
    /// <summary>
    /// Index 0 is shown for a crit value of 2 and index 1 for 3.
    /// </summary>
    [SerializeField] Sprite[]               spLvUpCritNum;
    /// <summary>
    /// Placeholders for refine dust use index i and placeholders for lucky paper use i + 5, so this
    /// needs at least five more entries than cellsTipMat.
    /// </summary>
    [SerializeField] Sprite[]               spRefineMat;
    [SerializeField] Image[]                imgRefineMat;
    [SerializeField] private GameObject     red;
    [SerializeField] private Transform      flyTarget;
    [SerializeField] GameObject             flyNumPre;
    /// <summary>
    /// Each text holds a "+N" gain for one refine segment; RefineProgress parses these back into
    /// integers for the flying numbers.
    /// </summary>
    [SerializeField] Text[]                 txtBottleNum;

    public TabController tabController;

	/// <summary>
	/// Equipment slot position, captured in UpdateUI and used to reload the equip after the
	/// equipment list closes.
	/// </summary>
	int oriPosition = -1;

    /// <summary>
    /// Selects which item set the cells show, how add and clear change the totals, and which server
    /// API the refine button calls.
    /// </summary>
    bool isBreakThrough;
    /// <summary>
    /// Running breakthrough chance: the refine row's base prob plus the prob of each selected lucky
    /// paper.
    /// </summary>
    float breakThroughProb;
    /// <summary>
    /// Refine row for the equip's current quality and rank; bERefineNext is the row for rank + 1
    /// and is null at max rank.
    /// </summary>
    Base_equip_refine bERefine;
    Base_equip_refine bERefineNext;

    /// <summary>
    /// Selected count per material cell, in the same order as cellsTipMat; the Ready and NotReady
    /// modes set it back to zero.
    /// </summary>
    int[] sldNumMat;

	protected override void Awake()
    {
        base.Awake();
        // The array is created here once, so cellsTipMat must not change size after Awake.
        sldNumMat = new int[cellsTipMat.Count];
        for (int i=0; i<cellsTipMat.Count; i++)
        {
            cellsTipMat[i].onAddNum = OnClickTipMatCellAddNum;
            cellsTipMat[i].onClearNum = OnClickTipMatCellClearName;
            sldNumMat[i] = 0;
        }
    }

    public void onClickEquipUp()
    {
        WeakTip.NextStep("TEquipUp");
    }
    public void onClickEquipStrong()
    {
        WeakTip.NextStep("XXOOa");
    }
    
    /// <summary>
    /// Adds one of the cell's item to the selection. In breakthrough mode, only one lucky paper may
    /// be chosen in total: any existing count is rejected with tip 12003, and the owned count is
    /// not checked. In refine mode, adding is refused once the running energy has reached
    /// bERefine.exp, so the last item may overshoot. For example, with exp 100 and curRefineExp 90,
    /// a 30-exp dust is accepted and the total becomes 120.
    /// </summary>
    void OnClickTipMatCellAddNum(TipMaterialCell c)
    {
        int idx = cellsTipMat.IndexOf(c);
        User_item uItem = c.Data.originData as User_item;
        Base_item bItem = uItem.BaseItem;

        if (isBreakThrough)
        {
            bool tag = false;
            for (int i = 0; i < sldNumMat.Length; i++)
            {
                if (sldNumMat[i] > 0)
                {
                    tag = true;
                    break;
                }
            }
            if (tag)
            {
                DataPort.tip.ViewSys(Language.Get(12003, null), false);
                return;
            }
            // The count goes up before the propertyData check, so an item without property data is
            // counted but changes neither the total nor the cell's displayed number.
            sldNumMat[idx]++;
            if (bItem.propertyData != null)
            {
                // The value goes through ToString before float.Parse, so both integer and decimal
                // JSON values parse.
                UpdateUIBreakThroughProbability(
                    float.Parse(bItem.propertyData["prob"].ToString()));
                c.SetSelectNumber(sldNumMat[idx]);
            }
        }
        else
        {
            if (curRefineExp >= bERefine.exp)
            {
                DataPort.tip.ViewSys(Language.Get(12004, null), false);
                return;
            }
            int num = sldNumMat[idx] + 1;
            // Refine dust may not be selected beyond the quantity in the bag.
            if (num > uItem.num)
            {
                DataPort.tip.ViewSys(Language.Get(12005, null), false);
                return;
            }
            sldNumMat[idx]++;
            if (bItem.propertyData != null)
            {
                UpdateUIRefineExp((int)bItem.propertyData["exp"]);
                c.SetSelectNumber(sldNumMat[idx]);
            }
        }
    }

    /// <summary>
    /// Clears the whole selection for one cell by subtracting count times the per-item value; for
    /// example, three dust of exp 20 takes 60 off curRefineExp.
    /// </summary>
    void OnClickTipMatCellClearName(TipMaterialCell c)
    {
        int idx = cellsTipMat.IndexOf(c);
        int num = sldNumMat[idx];
        sldNumMat[idx] = 0;
        
        Base_item bItem = (c.Data.originData as User_item).BaseItem;
        if (isBreakThrough)
        {
            if (bItem.propertyData != null)
            {
                UpdateUIBreakThroughProbability(
                    -float.Parse(bItem.propertyData["prob"].ToString()) * num);
                c.SetSelectNumber(0);
            }
        }
        else
        {
            if (bItem.propertyData != null)
            {
                UpdateUIRefineExp(-(int)bItem.propertyData["exp"] * num);
                c.SetSelectNumber(0);
            }
        }
    }

    /// <summary>
    /// Shows info for the item in slot idx, taken from the lucky paper table in breakthrough mode
    /// and from the dust table otherwise.
    /// </summary>
    public void OnClickMatAdd(int idx)
    {
        if (isBreakThrough)
        {
            Base_item bItem = Singleton.Instance.DBH.GetBaseData<Base_item>(
                BaseIDSet.ITEM_LUCKY_PAPER[idx]);
            DataPort.tip.ViewData(bItem, null);
        }
        else
        {
            Base_item bItem = Singleton.Instance.DBH.GetBaseData<Base_item>(
                BaseIDSet.ITEM_EQUIP_REFINE_DUST[idx]);
            DataPort.tip.ViewData(bItem, null);
        }
    }

    public override void UpdateUI()
    {
        WeakTip.NextStep("EquipUpgrade");
        base.UpdateUI();

        // Stored so that OnEquipListDidHide can reload whatever equip now sits in this slot.
        oriPosition = Data.position;

        equipListCell.Data = data;

        txtsLv[0].text = "L" + data.lv;
        Property uProperty = data.BaseProperty;
        Dictionary<string, string> uPropertyDic = uProperty.ToDictionary(false);

        // 强化
        if (data.lv >= DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_LV_MAX))
        {
            // 满级
            txtsLv[1].text = "L" + data.lv;
            // At max level, the cost is "0" and both columns show the current values.
            txtGoldLvUp.text = "0";
            string[] oriProperty = new string[uPropertyDic.Keys.Count];
            string[] curProperty = new string[uPropertyDic.Keys.Count];
            int idx = 0;
            foreach (string k in uPropertyDic.Keys)
            {
                oriProperty[idx] = k + ": " + uPropertyDic[k];
                curProperty[idx] = uPropertyDic[k];
                idx++;
            }
            txtsPropertyLvUp[0].text = oriProperty.ToString("\n");
            txtsPropertyLvUp[1].text = curProperty.ToString("\n");
        }
        else{
            // 未满级
            txtsLv[1].text = "L" + (data.lv + 1);
            Base_equip_lv bEQuipLv = data.BaseEquipLv;
            // Cost is coin × coe^(lv−1), truncated to an int; for example, coin 100, coe 1.1 and
            // lv 3 give 121. OnEquipLvUpClick reads this text back as the per-level cost.
            int num = (int)(bEQuipLv.coin *
                Mathf.Pow(bEQuipLv.coe, data.lv - 1));
            txtGoldLvUp.text = num.ToString();
            // The next level's stats come from a copy with lv + 1, so data is left unchanged;
            // cloneDic must contain every key of the current property dictionary.
            User_equip uClone = data.Copy();
            uClone.lv++;
            Property cloneProperty = uClone.BaseProperty;
            Dictionary<string, string> cloneDic = cloneProperty.ToDictionary(false);
            string[] oriProperty = new string[uPropertyDic.Keys.Count];
            string[] curProperty = new string[uPropertyDic.Keys.Count];
            int idx = 0;
            foreach (string k in uPropertyDic.Keys)
            {
                oriProperty[idx] = k + ": " + uPropertyDic[k];
                curProperty[idx] = cloneDic[k];
                idx++;
            }
            txtsPropertyLvUp[0].text = oriProperty.ToString("\n");
            txtsPropertyLvUp[1].text = curProperty.ToString("\n");
        }

        // 精炼
        txtsRank[0].text = "品质：" + data.rank;
        // Refine rows are looked up by the base equip's quality and the current rank, which are
        // built into the WHERE text.
        bERefine = Singleton.Instance.DBH.SelectFirstDB<Base_equip_refine>(
            "base_equip_refine", "`quality`=" + data.BaseEquip.quality +
            " AND `rank`=" + data.rank, string.Empty);
        bERefineNext = Singleton.Instance.DBH.SelectFirstDB<Base_equip_refine>(
            "base_equip_refine", "`quality`=" + data.BaseEquip.quality +
            " AND `rank`=" + (data.rank + 1), string.Empty);
        // Entries from index 1 onward are read as cumulative fractions; each bottle text is the
        // step from the previous entry × 100. For example, entries 0.25 and 0.6 give +25 and +35.
        string[] items = bERefine.coe.ToArray('|', true, true);

        if (bERefineNext == null)
        {
            // 满级
            txtsRank[1].text = data.rank.ToString();
            int idx = 0;
            foreach (string k in uPropertyDic.Keys)
            {
                // Both rows show the same RankCoefficient percentage, whatever the property key.
                txtsPropertyRefine[idx].text = k+"：+"+
                    (data.RankCoefficient * 100).ToString("f1") +"%";
                txtsPropertyRefine[idx+2].text = "+"+
                    (data.RankCoefficient * 100).ToString("f1") +"%";
                txtsPropertyRefine[idx+4].text = string.Empty;
                idx++;
            }
            // 初始化精炼值滑动条
            foreach (Slider s in slidsRefine)
            {
                // At max rank, every segment is shown full.
                s.value = 1;
            }
            // Material cells are hidden and dust placeholders are shown instead, so imgRefineMat
            // and spRefineMat need as many entries as cellsTipMat.
            for (idx = 0; idx < cellsTipMat.Count; idx++)
            {
                cellsTipMat[idx].gameObject.SetActive(false);
                imgRefineMat[idx].gameObject.SetActive(true);
                imgRefineMat[idx].sprite = spRefineMat[idx];
            }
            foreach (Text t in txtBottleNum)
            {
                t.gameObject.SetActive(false);
            }
        }
        else
        {
            // 未满级
            txtsRank[1].text = (data.rank + 1).ToString();

            // The next-rank bonus is read from a copy with rank + 1 and energy 0.
            User_equip uClone = data.Copy();
            uClone.energy = 0;
            uClone.rank++;
            float rankCofficient = uClone.RankCoefficient;
            int idx = 0;
            foreach (string k in uPropertyDic.Keys)
            {
                txtsPropertyRefine[idx].text = k+"：+"+
                    (data.RankCoefficient * 100).ToString("f1") +"%";
                txtsPropertyRefine[idx+2].text = "+"+
                    (rankCofficient * 100).ToString("f1") +"%";
                txtsPropertyRefine[idx+4].text = string.Empty;
                idx++;
            }
            
            // 计算精炼值滑动条比例
            float rankPer = 1f * data.energy / bERefine.exp;
            idx = 0;
            // idx keeps its value after the loop; it equals length only if no bound exceeded
            // rankPer, which means every segment is full and the breakthrough is ready.
            int length = GameConfig.EQUIP_REFINE_EXP_TOTAL.Length;
            for (; idx < length; idx++)
            {
                if (rankPer < GameConfig.EQUIP_REFINE_EXP_TOTAL[idx])
                {
                    slidsRefine[idx].value = (rankPer - (idx==0 ? 0
                        :GameConfig.EQUIP_REFINE_EXP_TOTAL[idx-1])) /
                        GameConfig.EQUIP_REFINE_EXP_SPAN[idx];
                    for (int j = idx + 1; j < length; j++)
                    {
                        slidsRefine[j].value = 0;
                    }
                    break;
                }
                slidsRefine[idx].value = 1;
            }

            // 是否准备好突破
            if (idx == length)
            {
                // 准备好突破
                UpdateUIBreakThroughReady(bERefine);
            }
            else
            {
                // 未准备好突破
                UpdateUIBreakThroughNotReady();
            }

            // 精炼值药水数量
            for (idx = 1; idx < items.Length; idx++)
            {
                // txtBottleNum needs items.Length − 1 entries.
                txtBottleNum[idx-1].gameObject.SetActive(true);
                if (idx == 1)
                {
                    double d = double.Parse(items[idx]);
                    int value = (int)(d * 100);
                    txtBottleNum[idx-1].text = "+" + value.ToString();
                }
                else
                {
                    double d = double.Parse(items[idx]);
                    int value = (int)(d * 100);
                    double dPre = double.Parse(items[idx - 1]);
                    int valuePre = (int)(dPre * 100);
                    txtBottleNum[idx - 1].text = "+" + (value - valuePre);
                }
                
            }
        }
        // Selection starts from the stored energy, so OnEquipRefineClick treats curRefineExp ==
        // data.energy as nothing chosen; this must follow the bERefine lookup, because the label
        // reads bERefine.exp.
        curRefineExp = data.energy;
        UpdateUIRefineExp(0);

        //新增加的装备升级提示
        UpdateRed();
    }
    /// <summary>
    /// Turns on the red marker when CommonAPI finds a recommended equip for this slot. The career
    /// comes from the main role, not from the equip, and the equip list is ordered by fight power.
    /// </summary>
    private void UpdateRed()
    {
        int index = Data.position;
        int type = Data.BaseEquip.type;
        var upComingRole = DataPort.pet.GetRoleMain();
        int career = upComingRole.BasePet.career;

        List<User_equip> uEquipList = DataPort.equip.GetUserEqlipListOrderByFightPower(career
            , type, true);
        if (CommonAPI.GetRecommonBaseEquip(uEquipList, career, type, index) != null)
        {
            red.SetActive(true);
        }
        else
        {
            red.SetActive(false);
        }
    }

    /// <summary>
    /// Switches to refine mode: each cell is bound to the owned stack of the matching dust ID, or
    /// replaced by a placeholder scaled to 0.85 when none is owned, and every selected count is
    /// reset.
    /// </summary>
    void UpdateUIBreakThroughNotReady()
    {
        btnOneKey.SetActive(true);
        txtBreakthroughProb.gameObject.SetActive(false);
        txtBreakthroughProbNum.gameObject.SetActive(false);
        txtBreakthroughCoin.gameObject.SetActive(false);
        txtBtnRefine.text = "注 入";
        isBreakThrough = false;
        for (int i = 0; i < cellsTipMat.Count; i++)
        {
            User_item uItem = DataPort.item.GetUserBag(BaseIDSet.ITEM_EQUIP_REFINE_DUST[i]);
            if (uItem != null)
            {
                cellsTipMat[i].gameObject.SetActive(true);
                cellsTipMat[i].Data = new CommonCellData(uItem, 0);
                cellsTipMat[i].SetSelectNumber(0);
                imgRefineMat[i].gameObject.SetActive(false);
            }
            else
            {
                cellsTipMat[i].gameObject.SetActive(false);
                imgRefineMat[i].gameObject.SetActive(true);
                imgRefineMat[i].sprite = spRefineMat[i];
                imgRefineMat[i].GetComponent<RectTransform>().localScale = Vector2.one * 0.85f;
            }
            
            sldNumMat[i] = 0;
        }
    }

    /// <summary>
    /// Switches to breakthrough mode. breakThroughProb is set to the row's base value before the
    /// zero-step refresh, so the display starts at that base. The coin text written here is what
    /// OnEquipRefineClick later parses for the gold check.
    /// </summary>
    void UpdateUIBreakThroughReady(Base_equip_refine bERefine)
    {
        txtBreakthroughProb.gameObject.SetActive(true);
        txtBreakthroughProbNum.gameObject.SetActive(true);
        breakThroughProb = bERefine.prob;
        UpdateUIBreakThroughProbability(0);
        btnOneKey.SetActive(false);
        txtBtnRefine.text = "突破";
        txtBreakthroughCoin.gameObject.SetActive(true);
        txtBreakthroughCoin.text = bERefine.coin.ToString();
        isBreakThrough = true;
        for (int i = 0; i < cellsTipMat.Count; i++)
        {
            User_item uItem = DataPort.item.GetUserBag(BaseIDSet.ITEM_LUCKY_PAPER[i]);
            if (uItem != null)
            {
                cellsTipMat[i].gameObject.SetActive(true);
                cellsTipMat[i].Data = new CommonCellData(uItem, 0);
                cellsTipMat[i].SetSelectNumber(0);
                imgRefineMat[i].gameObject.SetActive(false);
            }
            else
            {
                cellsTipMat[i].gameObject.SetActive(false);
                imgRefineMat[i].gameObject.SetActive(true);
                imgRefineMat[i].sprite = spRefineMat[i + 5];
            }

            sldNumMat[i] = 0;
        }
    }

    /// <summary>
    /// Stored energy plus the exp of the selected dust; it can exceed bERefine.exp.
    /// </summary>
    int curRefineExp;
    void UpdateUIRefineExp(int span)
    {
        curRefineExp += span;
        // The shown value is capped, so 120 of 100 reads as 100/100.
        txtRefineEnergy.text = LanguageKit.GetLabel("精炼值") + ":" + 
            Mathf.Min(curRefineExp, bERefine.exp) + "/" + 
            bERefine.exp;
    }

    void UpdateUIBreakThroughProbability(float span)
    {
        breakThroughProb += span;
        txtBreakthroughProb.text = LanguageKit.GetLabel("突破") + 
            LanguageKit.GetLabel("成功率") + ":";
        // Values of 1 or more show as 100%; below that, "p0" gives a whole percent, so 0.35 shows
        // as 35%.
        txtBreakthroughProbNum.text = breakThroughProb >= 1 ? "100%" :
            breakThroughProb.ToString("p0");
    }

    public void OnChangeClick()
    {
        Base_equip cfg = data.BaseEquip;
        // Opens the equipment list filtered by this slot, career and type, and hooks
        // OnEquipListDidHide to that view's state index 1 after-enter event.
        UIViewSwitcher.LoadToState(transform.parent, "EquipList", ViewState.Show, 
		new Dictionary<string, int>(){
			{"position", oriPosition}, 
			{"career", cfg.career}, 
			{"type", cfg.type}},
        true, true, false,
        delegate(GameObject obj) {
            UIView v = obj.GetComponent<UIView>();
            v.stateTransform[1].callAfterEnterState.AddListener(OnEquipListDidHide);
        });
    }

    void OnEquipListDidHide()
    {
        // Reloads Data from the slot position, career and type saved before the list opened.
        Data = DataPort.equip.GetUserEquipList(oriPosition, data.BaseEquip.career, data.BaseEquip.type);
    }

    public void OnUnequipClick()
    {
        JsonData jsonData = new JsonData();
        jsonData.SetJsonType(JsonType.Object);
        jsonData["eid"] = Data.id;
        // On success the server call hides this view by its GameObject name.
        SocketController.api("Equip.unEquip", jsonData, delegate(JsonData j) {
            UIViewSwitcher.SetState(name, ViewState.Hide);
        }, true);
    }

	/// <summary>
	/// time is the number of levels requested. Level is capped at twice the role level, and the
	/// gold check multiplies the shown next-level cost by time.
	/// </summary>
	public void OnEquipLvUpClick(int time)
	{
		int roleLv = DataPort.user.Role.lv;
        int maxLv = roleLv * 2;
        if (data.lv >= maxLv)
        {
            DataPort.tip.ViewSys(LanguageKit.GetLabel("达到等级上限"));
            return;
        }

		long userGold = DataPort.user.data.gold;
        // Parses the cost text written by UpdateUI, which is "0" at max level.
        int reqGold = int.Parse(txtGoldLvUp.text)*time;
        if (userGold < reqGold)
        {
            DataPort.tip.ViewSys(LanguageKit.GetLabel("金币不足"));
            return;
        }

        int oriLv = data.lv;
        // The copy is taken before the request, so the multi-level success view can show the
        // before and after states.
        User_equip uEquipOri = data.Copy();
        // 消息
        JsonData jsonData = new JsonData();
        jsonData.SetJsonType(JsonType.Object);
        jsonData["id"] = data.id;
        jsonData["num"] = time;

		List<User_equip> uEquipListOri = new List<User_equip>();
		bool isMaster = false;
		List<User_equip> uEquipList = DataPort.equip.GetUserEquipList(Data.position);
		int oldStrengthenLv = 0;
		int roleLv0 = DataPort.user.GetUser().lv;
		// Equip-master tracking applies only when this slot position holds six equips and the
		// feature is open at the role level. The lowest strengthen level is divided by a config
		// step; for example, 25 with step 10 gives tier 2. A result of −1 turns the check off.
		if(uEquipList.Count == 6 && DataPort.equipMaster.IsLvOpen(roleLv0)){
			isMaster = true;
			oldStrengthenLv = DataPort.equipMaster.GetLowStrengthenEquipLv(uEquipList, roleLv0);
			oldStrengthenLv = oldStrengthenLv/DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 1);//strengthen_master_equip_strengthen_lv
			if(oldStrengthenLv == -1){isMaster = false;}
			foreach(User_equip e in uEquipList){uEquipListOri.Add(e.Copy());}
		}

        SocketController.api("Equip.EquipLvUp", jsonData, delegate(JsonData j) {

            MasterAudio.PlaySound("EquipUpgrade");

            // The display is rebuilt at once, from the data as it stands when the response
            // arrives.
            UpdateUI();

            WeakTip.NextStep("XXOOa");
            ObjectPoolManager.Spawn(preEff[0], equipListCell.GetComCellContainer(), 5);
            Teach.StepNext(14, -1);

			// When more than one level is requested, a result view opens with the before and after
			// equip and the raw response, plus the master tier change if the tier rose; the return
			// skips the crit display.
			if(time > 1){
				Dictionary<string,System.Object> dic = new Dictionary<string,System.Object>();

				//strengthenMaster
				if(isMaster){
					List<User_equip> uEquipList0 = DataPort.equip.GetUserEquipList(Data.position);
					int newStrengthenLv = DataPort.equipMaster.GetLowStrengthenEquipLv(uEquipList0, roleLv0);
					newStrengthenLv = newStrengthenLv/DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 1);//strengthen_master_equip_strengthen_lv
					if(newStrengthenLv - oldStrengthenLv > 0){
						dic["master_type"] = 0;
						dic["career"] = Data.BaseEquip.career;
						dic["equipMaster_oldLv"] = oldStrengthenLv;
						dic["equipMaster_newLv"] = newStrengthenLv;
					}
				}

				dic["user_equip_pre"] = uEquipOri;
				dic["user_equip"] = data;
				dic["json"] = j;

				UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipUpLvSucceed", 
                    ViewState.Show, dic, false, false, false, null, false);
				return;
			}

			if(((IDictionary)j).Contains("crit"))
            {
                // The server's crit value is shifted by one, so 2 and 3 pick the two multiplier
                // sprites and any other value shows nothing.
                int crit = (int)j["crit"] + 1;
                if (crit == 2)
                {
                    imgLvUpCritNum.sprite = spLvUpCritNum[0];
                    imgLvUpCritNum.transform.parent.gameObject.SetActive(true);
                    // Invoke calls the method by its name string, so renaming ImageLvUpCritNumHide
                    // would stop the image from hiding.
                    Invoke("ImageLvUpCritNumHide", 1.5f);
                }
                else if (crit == 3)
                {
                    imgLvUpCritNum.sprite = spLvUpCritNum[1];
                    imgLvUpCritNum.transform.parent.gameObject.SetActive(true);
                    Invoke("ImageLvUpCritNumHide", 1.5f);
                }
            }
        }, true);
    }

    void ImageLvUpCritNumHide()
    {
        imgLvUpCritNum.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Auto-selects dust to cover the energy still needed for this rank and sends it in one
    /// request. The first pass goes from the highest iid down and uses whole items without
    /// overshooting. The second pass goes from the lowest iid up and adds single items until the
    /// need is met, which may overshoot. For example, with 110 needed, one big item of 100 and one
    /// small item of 30: the first pass takes the big item, leaving 10; the second takes the small
    /// item, ending at −20.
    /// </summary>
    public void OnOneKeyClick()
    {
        // 已经满级
        if (bERefineNext == null)
        {
            DataPort.tip.ViewSys(LanguageKit.GetLabel("精炼等级已满"));
            return;
        }

        JsonData jsonData = new JsonData();
        jsonData.SetJsonType(JsonType.Object);
        jsonData["eid"] = data.id;

        // Counts are kept by position in ITEM_EQUIP_REFINE_DUST.
        int[] nums = new int[BaseIDSet.ITEM_EQUIP_REFINE_DUST.Length];
        for (int i = 0; i < nums.Length; i++)
        {
            nums[i] = 0;
        }
        // 需要量
        int num = bERefine.exp - data.energy;
        List<User_item> uItemList = DataPort.item.GetAllEquipRefineDust();
        List<User_item> uItemListClone = new List<User_item>();
        foreach (User_item it in uItemList)
        {
            // Copies are used, so counting down num does not change the bag data.
            uItemListClone.Add(it.Copy());
        }
        // 先使用大经验
        uItemListClone.Sort(delegate(User_item x, User_item y){
            return y.iid.CompareTo(x.iid);
        });
        for (int i = 0; i < uItemListClone.Count; i++)
        {
            User_item uItem = uItemListClone[i];
            int uItemIndex = BaseIDSet.IndexOfID(BaseIDSet.ITEM_EQUIP_REFINE_DUST, uItem.iid);
            if (uItem.BaseItem.propertyData != null && 
                uItem.BaseItem.propertyData.Keys.Contains("exp"))
            {
                int perValue = (int)uItem.BaseItem.propertyData["exp"];
                int useNum = num / perValue;
                if (useNum > uItem.num)
                {
                    useNum = uItem.num;
                    // An item is dropped only when it runs short, and i-- keeps the loop on the
                    // element that shifted into this index. Stacks used up exactly stay with num 0
                    // and are skipped by the inner loop of the second pass.
                    uItemListClone.RemoveAt(i--);
                }
                num -= useNum * perValue;
                uItem.num -= useNum;
                if (useNum > 0)
                {
                    nums[uItemIndex] += useNum;
                }
            }
        }
        // 再使用小经验
        uItemListClone.Sort(delegate(User_item x, User_item y){
            return x.iid.CompareTo(y.iid);
        });
        // Stops as soon as the remaining need is zero or below.
        for (int i = 0; i < uItemListClone.Count && num > 0; i++)
        {
            User_item uItem = uItemListClone[i];
            int uItemIndex = BaseIDSet.IndexOfID(BaseIDSet.ITEM_EQUIP_REFINE_DUST, uItem.iid);
            if (uItem.BaseItem.propertyData != null && 
                uItem.BaseItem.propertyData.Keys.Contains("exp"))
            {
                int perValue = (int)uItem.BaseItem.propertyData["exp"];
                while (num > 0 && uItem.num > 0)
                {
                    num -= perValue;
                    uItem.num --;
                    nums[uItemIndex]++;
                }
            }
        }
        string param = string.Empty;
        for (int i = 0; i < nums.Length; i++)
        {
            if (nums[i] > 0)
            {
                param += ",i_" + BaseIDSet.ITEM_EQUIP_REFINE_DUST[i] + ":" + 
                    nums[i];
            }
        }
        // The parameter reads "i_<id>:<count>" joined by commas, with the leading comma removed.
        // An empty result, such as when no dust is owned, sends no request.
        param = param.Length > 0 ? param.Substring(1) : string.Empty;
        if (param.Length > 0)
        {
            jsonData["iids"] = param;
            // The old fill is captured before the request, so the animation can start where the
            // sliders stood.
            float rankPerOri = 1f * data.energy / bERefine.exp;
            SocketController.api("Equip.GrownUpEquip", jsonData, delegate(JsonData j) {
                // ViewBlock here is matched by ViewUnblock at the end of RoutineRefineProgress.
                DataPort.tip.ViewBlock();
                UpdateUIBreakThroughNotReady();
                StartCoroutine(RoutineRefineProgress(rankPerOri));
            }, true);
        }
    }

    /// <summary>
    /// Sends either a breakthrough with the selected lucky papers or a refine with the selected
    /// dust, depending on the current mode.
    /// </summary>
    public void OnEquipRefineClick()
    {
        // 已经满级
        if (bERefineNext == null)
        {
            DataPort.tip.ViewSys(LanguageKit.GetLabel("精炼等级已满"));
            return;
        }

        if (isBreakThrough)
        {
            long gold = DataPort.user.data.gold;
            // Gold is checked against the coin text set by UpdateUIBreakThroughReady.
            if (gold < int.Parse(txtBreakthroughCoin.text))
            {
                DataPort.tip.ViewSys(LanguageKit.GetLabel("金币不足"));
                return;
            }
        }
        else
        {
            if (curRefineExp == data.energy)
            {
                DataPort.tip.ViewSys(LanguageKit.GetLabel("请选择注入材料"));
                return;
            }
        }

        JsonData jsonData = new JsonData();
        jsonData.SetJsonType(JsonType.Object);
        jsonData["eid"] = data.id;

        string api = string.Empty;
        string param = string.Empty;
        if (isBreakThrough)
        {
            api = "Equip.BreakThroughEquip";
            // Each positive count is sent with the ID from the table for the current mode, at the
            // same index as its cell.
            for (int i = 0; i < sldNumMat.Length; i++)
            {
                if (sldNumMat[i] > 0)
                {
                    param += ",i_" + BaseIDSet.ITEM_LUCKY_PAPER[i] + ":" + sldNumMat[i];
                }
            }
        }
        else
        {
            api = "Equip.GrownUpEquip";
            for (int i = 0; i < sldNumMat.Length; i++)
            {
                if (sldNumMat[i] > 0)
                {
                    param += ",i_" + BaseIDSet.ITEM_EQUIP_REFINE_DUST[i] + ":" + sldNumMat[i];
                }
            }
        }
        param = param.Length > 0 ? param.Substring(1) : string.Empty;
        jsonData["iids"] = param;
        
        // Fill, rank, mode and an equip copy are taken before the request; the callback compares
        // them with data after the server update to tell what changed.
        float rankPerOri = 1f * data.energy / bERefine.exp;
        int rankOri = data.rank;
        bool isBreakThroughOri = isBreakThrough;

        User_equip uEquipOri = data.Copy();
		// Closed here and reopened once the result shows: after the breakthrough success view has
		// entered its shown state, with the failure view, or when the refine progress ends.
		DataPort.titleRecevie.Close();

		List<User_equip> uEquipListOri = new List<User_equip>();
		bool isMaster = false;
		List<User_equip> uEquipList = DataPort.equip.GetUserEquipList(Data.position);
		int oldStrengthenLv = 0;
		int roleLv0 = DataPort.user.GetUser().lv;
		// Same master snapshot as in OnEquipLvUpClick, but using the lowest refine rank and config
		// index 3.
		if(uEquipList.Count == 6 && DataPort.equipMaster.IsLvOpen(roleLv0)){
			isMaster = true;
			oldStrengthenLv = DataPort.equipMaster.GetLowRefineEquipRank(uEquipList, roleLv0);
			oldStrengthenLv = oldStrengthenLv/DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 3);//strengthen_master_equip_refine_lv
			if(oldStrengthenLv == -1){isMaster = false;}
			foreach(User_equip e in uEquipList){uEquipListOri.Add(e.Copy());}
		}

        SocketController.api(api, jsonData, delegate(JsonData j) {
            
            // 突破
            if (isBreakThroughOri)
            {
                // 突破失败
                if (rankOri == data.rank)
                {
                    MasterAudio.PlaySound("EquipBreakthroughFailed");
                    
                    UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipUpRefineFailed",
		                ViewState.Show);
                    // On failure the closed title notice reopens at once; on success it waits for
                    // the success view.
                    DataPort.titleRecevie.Open();
                    DataPort.titleRecevie.NextStep();
                }
                // 突破成功
                else
                {
                    MasterAudio.PlaySound("StarUp");

                    // 突破成功特效
                    for(int i =0; i < slidsRefine.Length; i++)
                    {
                        ObjectPoolManager.Spawn(preEff[2], slidsRefine[i].transform, 3);
                    }

			        Dictionary<string,System.Object> dic = new Dictionary<string,System.Object>();
                    //strengthenMaster
                    if(isMaster){
                        List<User_equip> uEquipList0 = DataPort.equip.GetUserEquipList(Data.position);
                        int newStrengthenLv = DataPort.equipMaster.GetLowRefineEquipRank(uEquipList0, roleLv0);
                        newStrengthenLv = newStrengthenLv/DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 3);//strengthen_master_equip_refine_lv
                        if(newStrengthenLv - oldStrengthenLv > 0){
                            dic["master_type"] = 1;
                            dic["career"] = Data.BaseEquip.career;
                            dic["equipMaster_oldLv"] = oldStrengthenLv;
                            dic["equipMaster_newLv"] = newStrengthenLv;
                        }
                    }
                    dic["user_equip_pre"] = uEquipOri;
                    dic["user_equip"] = data;
                    // UIViewRefineSucceedAction hooks the reopening of the title notice to the
                    // success view's shown state.
                    UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipUpRefineSucceed",
				        ViewState.Show, dic, false, false, false, UIViewRefineSucceedAction, false);
                }
                // A breakthrough redraws at once, while a refine defers UpdateUI to the end of the
                // animation.
                UpdateUI();
            }
            // 精炼
            else
            {
                DataPort.tip.ViewBlock();
                UpdateUIBreakThroughNotReady();
                // The mode is reset before the animation, which then redraws everything and may
                // switch to breakthrough mode.
                StartCoroutine(RoutineRefineProgress(rankPerOri));
            }
        }, true);
    }

    void UIViewRefineSucceedAction(GameObject o)
    {
        // The listener goes on state index 1's after-enter event of the loaded success view.
        UIView v = o.GetComponent<UIView>();
        v.stateTransform[1].callAfterEnterState.AddListener(delegate(){
            DataPort.titleRecevie.Open();
            DataPort.titleRecevie.NextStep();
        });
    }

    /// <summary>
    /// Animates the sliders from the old fill to the new one. idxMin is the segment that held the
    /// old fill. idxMax is the segment holding the new fill, or the last one when full, in which
    /// case targetV stays 1. For example, old 0.1 and new 0.7 with TOTAL {0.25, 0.6, 1.0} give
    /// idxMin 0, idxMax 2 and targetV (0.7 − 0.6)/0.4 = 0.25.
    /// </summary>
    IEnumerator RoutineRefineProgress(float rankPerOri)
    {
        float rankPer = 1f * data.energy / bERefine.exp;
        float targetV = 1f;

        int length = GameConfig.EQUIP_REFINE_EXP_TOTAL.Length;
        int idxMin = length - 1;
        int idxMax = length - 1;
        for (int i = 0; i < length; i++)
        {
            if (rankPerOri < GameConfig.EQUIP_REFINE_EXP_TOTAL[i])
            {
                idxMin = i;
                break;
            }
        }
        for (int i = 0; i < length; i++)
        {
            if (rankPer < GameConfig.EQUIP_REFINE_EXP_TOTAL[i])
            {
                targetV = (rankPer - (i==0 ? 0
                    : GameConfig.EQUIP_REFINE_EXP_TOTAL[i-1])) /
                    GameConfig.EQUIP_REFINE_EXP_SPAN[i];
                idxMax = i;
                break;
            }
        }
        for (int i = idxMin; i < idxMax; i++)
        {
            float v = i == idxMax - 1 ? targetV : 1;
            
            MasterAudio.PlaySound("EquipAddDust");
            
            // Each segment fills from its current value, which UpdateUI set from the old energy,
            // at 0.02 per frame, so an empty one takes about 50 frames.
            while (slidsRefine[i].value < 1)
            {
                slidsRefine[i].value += 0.02f;
                yield return null;
            }
            MasterAudio.PlaySound("EquipAddDustSucceed");

            ObjectPoolManager.Spawn(preEff[1], slidsRefine[i].transform, 3);
            HeroFlyNum hfy = Instantiate(flyNumPre).GetComponent<HeroFlyNum>();
            hfy.transform.SetParent(slidsRefine[i].transform, false);
            hfy.OnMoveEnd = delegate(HeroFlyNum d) {
                Destroy(d.gameObject);
            };
            // The flying number is the segment's gain, parsed from its "+N" bottle text.
            hfy.FlyTo(Convert.ToInt32(txtBottleNum[i].text), flyTarget, 2);
        }
        if (slidsRefine[idxMax].value < targetV)
        {
            MasterAudio.PlaySound("EquipAddDust");
        }
        
        // The last segment rises only up to targetV, then the full-segment effect plays only if
        // targetV reached 1.
        while (slidsRefine[idxMax].value < targetV)
        {
            slidsRefine[idxMax].value += 0.02f;
            yield return null;
        }
        if (targetV >= 1)
        {
            MasterAudio.PlaySound("EquipAddDustSucceed");

            ObjectPoolManager.Spawn(preEff[1], slidsRefine[idxMax].transform, 3);
            HeroFlyNum hfy = Instantiate(flyNumPre).GetComponent<HeroFlyNum>();
            hfy.transform.SetParent(slidsRefine[idxMax].transform, false);
            hfy.OnMoveEnd = delegate(HeroFlyNum d) {
                Destroy(d.gameObject);
            };
            hfy.FlyTo(Convert.ToInt32(txtBottleNum[idxMax].text), flyTarget, 2);
        }

        // The final redraw uses the new energy; then the input block from the refine response is
        // lifted and the title notice closed before the request is reopened.
        UpdateUI();
        DataPort.tip.ViewUnblock();
        DataPort.titleRecevie.Open();
        DataPort.titleRecevie.NextStep();
    }

    void OnDestroy()
    {
        Teach.StepNext(-1, -1);
    }
}
