/*
 * Drives an equipment refine panel bound to a User_equip. It shows the current and next refine
 * rank, fills a row of progress sliders from the equipment's energy, and lets the player pick
 * materials before sending a request to the server. UpdateUI picks one of two modes: while energy
 * is below the last threshold the panel offers refine dust that adds experience, and once every
 * slider is full it switches to break-through, which offers lucky paper that raises a success
 * chance at a gold cost. Material cells report clicks back here, where the per-slot counts in
 * sldNumMat drive grey preview sliders and the energy or probability labels. After a refine
 * response a coroutine animates the sliders from the old fill to the new one and then rebuilds the
 * panel through UpdateUI.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using Common;

public class EquipUpgradeRefineController : UIViewController<User_equip>
{
    [SerializeField]
    Text[] txtsRank;
    [SerializeField]
    Text[] txtsPropertyRefine;
    [SerializeField]
    Slider[] slidsRefine;
    [SerializeField]
    Slider[] slidsRefineGray;
    [SerializeField]
    GameObject[] preEff;

    /// <summary>
    /// True while the panel is in break-through mode. Only UpdateUIBreakThroughReady sets it and
    /// UpdateUIBreakThroughNotReady clears it, and it decides which item list, request name and
    /// label each click handler uses.
    /// </summary>
    bool isBreakThrough = false;

    /// <summary>
    /// Running success chance shown in break-through mode. It starts from the refine row's prob and
    /// then moves by each lucky paper's "prob" as cells are added or cleared.
    /// </summary>
    float breakThroughProb = 0;

    [SerializeField]
    LanguageLabel txtBtnRefine;
    [SerializeField]
    Text txtBreakthroughProb;
    [SerializeField]
    Text txtBreakthroughProbNum;
    [SerializeField]
    Text txtBreakthroughCoin;
    [SerializeField]
    GameObject btnOneKey;

    [SerializeField]
    List<TipMaterialCell> cellsTipMat;
    [SerializeField]
    List<GameObject> objAdd;

    [SerializeField]
    Text txtRefineEnergy;

    /// <summary>
    /// Empty-slot sprites. Dust slots use entries from index 0 and lucky paper slots use entries
    /// from index 4, so the array needs four more entries than there are cells.
    /// </summary>
    [SerializeField]
    Sprite[] spRefineMat;
    [SerializeField]
    Image[] imgRefineMat;

    [SerializeField]
    Transform flyTarget;
    [SerializeField]
    GameObject flyNumPre;

    [SerializeField]
    Text[] txtBottleNum;

    /// <summary>
    /// Clips by index: 0 on a failed break-through, 1 on a successful one, 2 when a slider starts
    /// filling and 3 when one fills up.
    /// </summary>
    [SerializeField]
    AudioClip[] audioClips;

    /// <summary>
    /// Refine rows for the equipment's quality at its current rank and at the next rank. A null
    /// bERefineNext marks the top rank, and both send handlers refuse to send a request in that
    /// case.
    /// </summary>
    Base_equip_refine bERefine;
    Base_equip_refine bERefineNext;

    int oriPosition = -1;

    /// <summary>
    /// Selected count per material cell, indexed like cellsTipMat. It is reset to zero whenever a
    /// mode reloads its cells.
    /// </summary>
    int[] sldNumMat = null;
    /// <summary>
    /// Energy shown in the label: the equipment's stored energy plus the experience of the dust
    /// currently selected.
    /// </summary>
    int curRefineExp = 0;

    /// <summary>
    /// Gold price of a break-through, taken from the refine row and checked against the user's gold
    /// before the request is sent.
    /// </summary>
    int cost = 0;

    [SerializeField]
    GameObject hasSelectEquip;
    [SerializeField]
    GameObject hasNonSelectEquip;

    protected override void Awake()
    {
        base.Awake();
        // One counter per cell, so IndexOf on a clicked cell finds its counter.
        sldNumMat = new int[cellsTipMat.Count];
        for (int i = 0; i < cellsTipMat.Count; i++)
        {
            cellsTipMat[i].onAddNum = OnClickTipMatCellAddNum;
            cellsTipMat[i].onClearNum = OnClickTipMatCellClearName;
            sldNumMat[i] = 0;
        }
    }
    /// <summary>
    /// Both handlers advance the guided weak tip, each with its own fixed step key.
    /// </summary>
    public void onClickEquipUp()
    {
        WeakTip.NextStep("TEquipUp", false);
    }
    public void onClickEquipStrong()
    {
        WeakTip.NextStep("XXOOa", false);
    }
    void OnClickTipMatCellAddNum(TipMaterialCell c)
    {
        int idx = cellsTipMat.IndexOf(c);
        User_item userItem = c.Data.originData as User_item;
        Base_item bItem = userItem.BaseItem;

        // In break-through mode only one lucky paper in total may be selected. If any counter is
        // already above zero, a system tip is shown instead.
        if (isBreakThrough)
        {
            bool isMaterialFilled = false;
            for (int i = 0; i < sldNumMat.Length; i++)
            {
                if (sldNumMat[i] > 0)
                {
                    isMaterialFilled = true;
                    break;
                }
            }
            if (isMaterialFilled)
            {
                DataPort.tip.ViewSys(Language.Get(12003), false);
            }
            else
            {
                sldNumMat[idx]++;
                UpdatePreAddExp(sldNumMat);
                // update ui
                if (bItem.propertyData != null)
                {
                    // The item's prob is read as text and parsed, then added to the running
                    // chance.
                    UpdateUIBreakThroughProbability(float.Parse(bItem.propertyData["prob"].ToString()));
                    c.SetSelectNumber(sldNumMat[idx]);
                }
            }   
        }
        else
        {
            // stop adding
            if (curRefineExp >= bERefine.exp)
            {
                DataPort.tip.ViewSys(Language.Get(12004), false);
                return;
            }

            // not sufficient
            int needCount = sldNumMat[idx] + 1;
            // A cell can't select more than the user holds. With 3 in the bag and 3 already
            // selected, needCount becomes 4 and the tip is shown.
            if (needCount > userItem.num)
            {
                DataPort.tip.ViewSys(Language.Get(12005), false);
                return;
            }
            sldNumMat[idx]++;
            UpdatePreAddExp(sldNumMat);
            // update ui
            if (bItem.propertyData != null)
            {
                // Each added dust moves the energy label by that item's exp. With exp 50 and 200
                // energy shown, the label goes to 250.
                UpdateUIRefineExp((int)bItem.propertyData["exp"]);
                c.SetSelectNumber(sldNumMat[idx]);
            }
        }
    }
    /// <summary>
    /// Resets one cell's counter and takes away its whole contribution. num is read before zeroing,
    /// so 3 dust of exp 50 take 150 off the label, or 1 lucky paper of prob 0.1 takes 0.1 off the
    /// chance.
    /// </summary>
    void OnClickTipMatCellClearName(TipMaterialCell c)
    {
        int idx = cellsTipMat.IndexOf(c);
        int num = sldNumMat[idx];
        sldNumMat[idx] = 0;
        UpdatePreAddExp(sldNumMat);
        Base_item bItem = (c.Data.originData as User_item).BaseItem;
        if (isBreakThrough)
        {
            // update ui
            if (bItem.propertyData != null)
            {
                UpdateUIBreakThroughProbability(-float.Parse(bItem.propertyData["prob"].ToString()) * num);
                c.SetSelectNumber(0);
            }
        }
        else
        {
            // update ui
            if (bItem.propertyData != null)
            {
                UpdateUIRefineExp(-(int)bItem.propertyData["exp"] * num);
                c.SetSelectNumber(0);
            }
        }
    }
    /// <summary>
    /// Shows the item tip for the material that belongs in slot idx: lucky paper in break-through
    /// mode, refine dust otherwise. This lets an empty slot point the player to the item.
    /// </summary>
    public void OnClickMatAdd(int idx)
    {
		if(isBreakThrough)
		{
	        Base_item bItem = DataPort.item.ListBaseItem.Find((d) => d.id == BaseIDSet.ITEM_LUCKY_PAPER[idx]);
	        DataPort.tip.ViewData(bItem);
		}
		else
		{
	        Base_item bItem = DataPort.item.ListBaseItem.Find((d) => d.id == BaseIDSet.ITEM_EQUIP_REFINE_DUST[idx]);
	        DataPort.tip.ViewData(bItem);
		}
    }
    /// <summary>
    /// Used when no equipment is bound: clears the stored position and switches to the
    /// empty-selection panel.
    /// </summary>
    public override void UpdateUINull()
    {
        base.UpdateUINull();
        oriPosition = -1;
        hasSelectEquip.gameObject.SetActive(false);
        hasNonSelectEquip.gameObject.SetActive(true);
    }
    /// <summary>
    /// Rebuilds the panel from data. It runs when equipment is bound and again at the end of the
    /// refine animation, so it also clears the grey preview sliders.
    /// </summary>
    public override void UpdateUI()
    {
        WeakTip.NextStep("EquipUpgrade", false);
        base.UpdateUI();
        ClearAllGraySlider();
        hasSelectEquip.gameObject.SetActive(true);
        hasNonSelectEquip.gameObject.SetActive(false);
        oriPosition = data.position;

        Property p = data.BaseProperty;
        Dictionary<string, string> pDica = p.ToDictionary();

        // Rank label 0 shows the current rank and label 1 the rank the next column describes.
        txtsRank[0].text = Language.Get(12007) + " +" + data.rank.ToString();
        // Refine rows are matched on the equipment's quality together with its current rank and
        // with the rank after it.
        bERefine = DataPort.equip.ListBaseEquipRefine.Find((d) =>
        {
            return d.quality == data.BaseEquip.quality && d.rank == data.rank;
        });
        bERefineNext = DataPort.equip.ListBaseEquipRefine.Find((d) =>
        {
            return d.quality == data.BaseEquip.quality && d.rank == data.rank + 1;
        });
        // coe is a '|'-separated list. Entries from index 1 on become the bonus labels under the
        // sliders.
        string[] coes = bERefine.coe.ToArray('|');

        // At the top rank the next column repeats the current values, every slider shows full, and
        // the material cells and bonus labels are hidden.
        if (bERefineNext == null)
        {
            txtsRank[1].text = Language.Get(12007) + " +" + data.rank.ToString();
            int pCount = 0;
            foreach (string k in pDica.Keys)
            {
                // Current values go to label slots 0 and 1 and the second column two slots later,
                // so the layout holds two properties.
                txtsPropertyRefine[pCount].text = k + "：+" + (data.RankCoefficient * 100.0f).ToString("f1") + "%";
                txtsPropertyRefine[pCount + 2].text = k + "：+" + (data.RankCoefficient * 100.0f).ToString("f1") + "%";
                pCount++;
            }
            foreach (Slider sld in slidsRefine)
            {
                sld.value = 1.0f;
            }
            pCount = 0;
            for (; pCount < cellsTipMat.Count; pCount++)
            {
                cellsTipMat[pCount].gameObject.SetActive(false);
                imgRefineMat[pCount].gameObject.SetActive(true);
                imgRefineMat[pCount].sprite = spRefineMat[pCount];
            }
            foreach (Text txt in txtBottleNum)
            {
                txt.gameObject.SetActive(false);
            }
        }
        else
        {
            txtsRank[1].text = Language.Get(12007) + " +" + (data.rank + 1).ToString();
            // A copy with the rank raised and energy zeroed gives the next rank's coefficient
            // without changing the bound equipment.
            User_equip nextuseq = data.Copy();
            nextuseq.energy = 0;
            nextuseq.rank += 1;
            float nextRankCoe = nextuseq.RankCoefficient;
            int pCount = 0;
            foreach (string k in pDica.Keys)
            {
                txtsPropertyRefine[pCount].text = k + "：+" + (data.RankCoefficient * 100.0f).ToString("f1") + "%";
                txtsPropertyRefine[pCount + 2].text = k + "：+" + (nextRankCoe * 100.0f).ToString("f1") + "%";
                pCount++;
            }

            // Energy as a fraction of the rank's exp, spread over the sliders by cumulative
            // thresholds. Suppose the thresholds were 0.25, 0.5, 0.75 and 1.0, each with a span of
            // 0.25. Energy 300 of 1000 gives 0.3: slider 0 is full, slider 1 gets (0.3 - 0.25) /
            // 0.25 = 0.2, and later sliders are zeroed.
            float rankPer = 1.0f * data.energy / bERefine.exp;
            pCount = 0;
            int cnt = GameConfig.EQUIP_REFINE_EXP_TOTAL.Length;
            for (; pCount < cnt; pCount++)
            {
                if (rankPer < GameConfig.EQUIP_REFINE_EXP_TOTAL[pCount])
                {
                    slidsRefine[pCount].value = (rankPer - ((pCount == 0) ? 0 : GameConfig.EQUIP_REFINE_EXP_TOTAL[pCount - 1])) / GameConfig.EQUIP_REFINE_EXP_SPAN[pCount];
                    for (int i = pCount + 1; i < cnt; i++)
                    {
                        slidsRefine[i].value = 0;
                    }
                    break;
                }
                slidsRefine[pCount].value = 1.0f;
            }
            // The loop ends without a break only when the fraction passed every threshold. That
            // leaves pCount equal to cnt and switches the panel to break-through.
            if (pCount == cnt)
            {
                UpdateUIBreakThroughReady(bERefine);
            }
            else
            {
                UpdateUIBreakThroughNotReady();
            }

            // Each coe entry from index 1 is shown as a percentage with one decimal, so a value of
            // 0.05 becomes "+5.0" on the matching bottle label.
            for (pCount = 1; pCount < coes.Length; pCount++)
            {
                txtBottleNum[pCount - 1].gameObject.SetActive(true);
                if (pCount == 1)
                {
                    double c1 = double.Parse(coes[pCount]);
                    txtBottleNum[pCount - 1].text = "+" + (c1 * 100.0f).ToString("f1");
                }
                else
                {
                    double c0 = double.Parse(coes[pCount]);
                    txtBottleNum[pCount - 1].text = "+" + (c0 * 100.0f).ToString("f1");
                }
            }
        }    
        // 炼化能量
        curRefineExp = data.energy;
        // A span of 0 only redraws the energy label, with curRefineExp now reset to the stored
        // energy.
        UpdateUIRefineExp(0);
    }

    /// <summary>
    /// Totals the experience of the selected dust and draws it on the grey sliders as a preview
    /// over the solid ones. Slot i is matched to owned dust of quality i + 1, and a slot with no
    /// such dust adds nothing.
    /// </summary>
    void UpdatePreAddExp(int[] value)
    {
        int exp = 0;
        List<User_item> ds =  DataPort.item.GetAllEquipRefineDust();
        for (int i = 0; i < value.Length; i++)
        {
            if (value[i] > 0)
            {             
                // 根据quality获取对应dust
                User_item ud = ds.Find((d) => d.BaseItem.quality == i + 1);
                if (ud != null)
                {
                    Base_item bd = ud.BaseItem;
                    LitJson.JsonData bdJd = bd.propertyData;
                    exp += (((int)bdJd["exp"]) * value[i]);
                }
            }
        }

        // Same threshold walk as in UpdateUI, but on stored energy plus the selected experience. A
        // grey slider whose solid slider is already full gets 0, so the preview only shows on
        // sliders that are not full yet.
        if (exp > 0)
        {
            float rankPer = 1.0f * (data.energy + exp) / bERefine.exp;
            int cnt = GameConfig.EQUIP_REFINE_EXP_TOTAL.Length;
            for (int i = 0; i < cnt; i++)
            {
                if (rankPer < GameConfig.EQUIP_REFINE_EXP_TOTAL[i])
                {
                    float v = (rankPer - ((i == 0) ? 0 : GameConfig.EQUIP_REFINE_EXP_TOTAL[i - 1])) / GameConfig.EQUIP_REFINE_EXP_SPAN[i];
                    if (slidsRefine[i].value >= 1.0f)
                    {
                        v = 0;
                    }
                    slidsRefineGray[i].value = v;
                    for (int j = i + 1; j < cnt; j++)
                    {
                        slidsRefineGray[j].value = 0;
                    }
                    break;
                }
                slidsRefineGray[i].value = 1.0f;
            }
        }
        else
        {
            ClearAllGraySlider();
        }
    }
    void ClearAllGraySlider()
    {
        for (int i = 0; i < slidsRefineGray.Length; i++)
        {
            slidsRefineGray[i].value = 0.0f;
        }
    }

    /// <summary>
    /// Refine mode: loads owned refine dust into the cells. Where the user has none, it shows the
    /// slot sprite at 0.85 scale with an add marker. Every counter is reset.
    /// </summary>
    void UpdateUIBreakThroughNotReady()
    {
        btnOneKey.SetActive(true);
        txtBreakthroughProb.gameObject.SetActive(false);
        txtBreakthroughProbNum.gameObject.SetActive(false);
        txtBreakthroughCoin.gameObject.SetActive(false);
        txtBtnRefine.text = Language.Get(12008);
        isBreakThrough = false;
        for (int i = 0; i < cellsTipMat.Count; i++)
        {
            User_item ud = DataPort.item.GetUserBag(BaseIDSet.ITEM_EQUIP_REFINE_DUST[i]);
            if (ud != null)
            {
                cellsTipMat[i].gameObject.SetActive(true);
                cellsTipMat[i].Data = new CommonCellData(ud);
                cellsTipMat[i].SetSelectNumber(0);
                imgRefineMat[i].gameObject.SetActive(false);
                objAdd[i].SetActive(false);
            }
            else
            {
                cellsTipMat[i].gameObject.SetActive(false);
                imgRefineMat[i].gameObject.SetActive(true);
                imgRefineMat[i].sprite = spRefineMat[i];
                objAdd[i].SetActive(true);
                imgRefineMat[i].GetComponent<RectTransform>().localScale = Vector2.one * 0.85f;
            }
            sldNumMat[i] = 0;
        }
    }
    
    /// <summary>
    /// Break-through mode: shows the probability and coin labels, seeds the chance from the row's
    /// prob and hides the one-key button. It loads owned lucky paper into the cells the same way
    /// refine mode loads dust.
    /// </summary>
    void UpdateUIBreakThroughReady(Base_equip_refine bERefine)
    {
        txtBreakthroughProb.gameObject.SetActive(true);
        txtBreakthroughProbNum.gameObject.SetActive(true);
        breakThroughProb = bERefine.prob;
        // Passing 0 only redraws the labels from the freshly seeded value.
        UpdateUIBreakThroughProbability(0.0f);
        btnOneKey.SetActive(false);
        txtBtnRefine.text = Language.Get(12009);
        txtBreakthroughCoin.gameObject.SetActive(true);
        cost = bERefine.coin;
        txtBreakthroughCoin.text = cost.ToString("N0");
        isBreakThrough = true;
        for (int i = 0; i < cellsTipMat.Count; i++)
        {
            User_item ud = DataPort.item.GetUserBag(BaseIDSet.ITEM_LUCKY_PAPER[i]);
            if (ud != null)
            {
                cellsTipMat[i].gameObject.SetActive(true);
                cellsTipMat[i].Data = new CommonCellData(ud);
                cellsTipMat[i].SetSelectNumber(0);
                imgRefineMat[i].gameObject.SetActive(false);
                objAdd[i].SetActive(false);
            }
            else
            {
                cellsTipMat[i].gameObject.SetActive(false);
                imgRefineMat[i].gameObject.SetActive(true);
                imgRefineMat[i].sprite = spRefineMat[i + 4];
                objAdd[i].SetActive(true);
            }
            sldNumMat[i] = 0;
        }
    }

    /// <summary>
    /// Adds span to curRefineExp and shows it capped at the rank's exp, so 1200 against 1000 reads
    /// "1,000/1,000" with "N0" grouping.
    /// </summary>
    void UpdateUIRefineExp(int span)
    {
        curRefineExp += span;
        txtRefineEnergy.text = Language.Get(12010) + ":" + Mathf.Min(curRefineExp, bERefine.exp).ToString("N0") + "/" + (bERefine.exp).ToString("N0");
    }
    /// <summary>
    /// Adds span to the running chance and prints it as a whole percentage. Anything at or above 1
    /// shows as "100%".
    /// </summary>
    void UpdateUIBreakThroughProbability(float span)
    {
        breakThroughProb += span;
        txtBreakthroughProb.text = Language.Get(12087);
        txtBreakthroughProbNum.text = (breakThroughProb >= 1 ? "100%" : breakThroughProb.ToString("p0"));
    }

    /// <summary>
    /// Picks dust automatically to cover the missing energy and sends it as a refine request. It
    /// works on copies of the bag, so the items held locally don't change before the server
    /// answers.
    /// </summary>
    public void OnOneKeyClick()
    {
        if (bERefineNext == null)
        {
            DataPort.tip.ViewSys(Language.Get(12012), false);
            return;
        }
        LitJson.JsonData data2Send = new LitJson.JsonData();
        data2Send.SetJsonType(LitJson.JsonType.Object);
        data2Send["eid"] = data.id;
        int[] needNum = new int[BaseIDSet.ITEM_EQUIP_REFINE_DUST.Length];
        for (int i = 0; i < needNum.Length; i++)
        {
            needNum[i] = 0;
        }
        // needExp is the energy still missing. It can end below zero, because the second pass
        // stops only after it crosses zero.
        int needExp = bERefine.exp - data.energy;
        // work on copies of what the user currently has
        List<User_item> uis = DataPort.item.GetAllEquipRefineDust();
        List<User_item> copyUis = new List<User_item>();
        foreach (User_item ui in uis)
        {
            copyUis.Add(ui.Copy());
        }

        // sort by id descending
        copyUis.Sort((x, y) =>
        {
            return y.iid.CompareTo(x.iid);
        });

        // 优先取 高级品 
        for (int i = 0; i < copyUis.Count; i++)
        {
            User_item ui = copyUis[i];
            // Greedy pass: takes as many whole units as fit without going past needExp. With 700
            // needed, one dust of exp 500 and ten of exp 100, the first takes 1 unit and leaves
            // 200, the second takes 2, and needExp reaches 0.
            int idx = BaseIDSet.IndexOfID(BaseIDSet.ITEM_EQUIP_REFINE_DUST, ui.iid);
            if (ui.BaseItem.propertyData != null
                && ui.BaseItem.propertyData.Keys.Contains("exp"))
            {
                int exp = (int)(ui.BaseItem.propertyData["exp"]);
                int wantCount = needExp / exp;
                // A type with too few units is used up and removed from the copy list, so the
                // ascending pass never sees it. i steps back because the list shifted.
                if (wantCount > ui.num)
                {
                    wantCount = ui.num;
                    copyUis.RemoveAt(i);
                    i--;
                }
                needExp -= wantCount * exp;
                ui.num -= wantCount;
                if (wantCount > 0)
                {
                    needNum[idx] += wantCount;
                }
            }
        }

        // sort by id ascending
        copyUis.Sort((x, y) =>
        {
            return x.iid.CompareTo(y.iid);
        });
        // if not satisfied, fill up with the lower ones
        for (int i = 0; i < copyUis.Count && needExp > 0; i++)
        {
            User_item ui = copyUis[i];
            int idx = BaseIDSet.IndexOfID(BaseIDSet.ITEM_EQUIP_REFINE_DUST, ui.iid);
            if (ui.BaseItem.propertyData != null
                && ui.BaseItem.propertyData.Keys.Contains("exp"))
            {
                int exp = (int)(ui.BaseItem.propertyData["exp"]);

                while (needExp > 0 && ui.num > 0)
                {
                    needExp -= exp;
                    ui.num--;
                    needNum[idx]++;
                }
            }
        }
        // send
        string iids = string.Empty;
        // Builds "i_<id>:<count>" pairs joined by commas. Substring(1) drops the leading comma,
        // and with no pairs nothing is sent.
        for (int i = 0; i < needNum.Length; i++)
        {
            if (needNum[i] > 0)
            {
                iids += ",i_" + BaseIDSet.ITEM_EQUIP_REFINE_DUST[i] + ":" + needNum[i];
            }
        }
        iids = (iids.Length > 0) ? iids.Substring(1) : string.Empty;
        if (iids.Length > 0)
        {
            data2Send["iids"] = iids;
            // The old fill fraction is captured before the request so the animation can start
            // where the sliders were.
            float rankPerOri = 1.0f * data.energy / bERefine.exp;
            SocketController.api("Equip.GrownUpEquip", data2Send, (LitJson.JsonData j) =>
            {
                // The screen stays blocked until the refine coroutine finishes and calls
                // ViewUnblock.
                DataPort.tip.ViewBlock();
                //refine ui update
                UpdateUIBreakThroughNotReady();
                UpdateRedMessage();
                StartCoroutine(RoutineRefineProgress(rankPerOri));
            }, true);
        }
    }
    /// <summary>
    /// Sends the selected materials as a refine or break-through request, depending on the mode.
    /// Before sending it checks the top rank, then the gold cost in break-through mode or that some
    /// dust is picked in refine mode.
    /// </summary>
    public void OnEquipRefineClick()
    {
        if (bERefineNext == null)
        {
            DataPort.tip.ViewSys(Language.Get(12012), false);
            return;
        }
        if (isBreakThrough)
        {
            if (DataPort.user.data.gold < cost)
            {
                DataPort.tip.ViewSys(Language.Get(12013), false);
                return;
            }
        }
        else if (curRefineExp == data.energy)
        {
            // In refine mode an unchanged curRefineExp means no dust is selected.
            DataPort.tip.ViewSys(Language.Get(12014), false);
            return;
        }
        LitJson.JsonData data2Send = new LitJson.JsonData();
        data2Send.SetJsonType(LitJson.JsonType.Object);
        data2Send["eid"] = data.id;
        
        string note = string.Empty;
        string iids = string.Empty;
        if (isBreakThrough)
        {
            note = "Equip.BreakThroughEquip";
            for (int i = 0; i < sldNumMat.Length; i++)
            {
                if (sldNumMat[i] > 0)
                {
                    iids += ",i_" + BaseIDSet.ITEM_LUCKY_PAPER[i] + ":" + sldNumMat[i];
                }
            }
        }
        else
        {
            note = "Equip.GrownUpEquip";
            for (int i = 0; i < sldNumMat.Length; i++)
            {
                if (sldNumMat[i] > 0)
                {
                    iids += ",i_" + BaseIDSet.ITEM_EQUIP_REFINE_DUST[i] + ":" + sldNumMat[i];
                }
            }
        }
        iids = (iids.Length > 0) ? iids.Substring(1) : string.Empty;
        data2Send["iids"] = iids;
        // The fill fraction, rank, mode and a copy of the equipment are captured before the
        // request, because the callback compares them with data after the response.
        float rankPerOri = 1.0f * data.energy / bERefine.exp;

        int rankOri = data.rank;
        bool isBreakThroughOri = isBreakThrough;

        User_equip uEquipOri = data.Copy();

        // The title display stays closed for the whole request. It is reopened on failure, by the
        // success view's state listener, or at the end of the refine coroutine.
        DataPort.titleRecevie.Close();

        //strengthen master
        List<User_equip> oldUserEquip = new List<User_equip>();
        bool isMaster = false;
        int oldStrengthenLv = 0;
        int roleLv = DataPort.user.GetUser().lv;
        List<User_equip> oldList = DataPort.equip.GetUserEquipList(Data.position);
        // Master tracking applies only when six items are equipped at this position and the master
        // feature is open at the role's level. The level is the lowest refine rank divided by a
        // config value, and -1 turns tracking off.
        if (oldList.Count == 6 && DataPort.equipMaster.IsLvOpen(roleLv))
        {
            isMaster = true;
            oldStrengthenLv = DataPort.equipMaster.GetLowRefineEquipRank(oldList, roleLv) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 3);
            if (oldStrengthenLv == -1)
            {
                isMaster = false;
            }
            foreach (User_equip ue in oldList)
            {
                oldUserEquip.Add(ue.Copy());
            }
        }

        SocketController.api(note, data2Send, (LitJson.JsonData j) =>
        {
            // A break-through response counts as a failure when data.rank still equals rankOri.
            if (isBreakThroughOri)
            {
                // break
                if (rankOri == data.rank)
                {
                    // failed
                    BaseISingleton<Common.SoundManager>.I.PlayKeySound2D(audioClips[0]);
                    UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipUpRefineFailed", ViewState.Show);
                    DataPort.titleRecevie.Open();
                    DataPort.titleRecevie.NextStep();
                    EquipsRefineController.Instance.UpdateCurrentPosition();
                }
                else
                {
                    // succeeded
                    BaseISingleton<Common.SoundManager>.I.PlayKeySound2D(audioClips[1]);
                    for (int i = 0; i < slidsRefine.Length; i++)
                    {
                        ObjectPoolManager.Spawn(preEff[2], slidsRefine[i].transform, 3.0f);
                    }

                    //strengthen master
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    // A master level-up is passed to the success view only if the level worked out
                    // from the new list is higher than the old one.
                    if (isMaster)
                    {
                        List<User_equip> newList = DataPort.equip.GetUserEquipList(Data.position);
                        int newStrengthenLV = DataPort.equipMaster.GetLowRefineEquipRank(newList, roleLv) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 3);
                        if (newStrengthenLV - oldStrengthenLv > 0)
                        {
                            dict.Add("master_type", 1);
                            dict.Add("career", Data.BaseEquip.career);
                            dict.Add("equipMaster_oldLv", oldStrengthenLv);
                            dict.Add("equipMaster_newLv", newStrengthenLV);
                        }
                    }


                    // The success view gets the equipment as it was before the request and as it
                    // is after.
                    dict.Add("user_equip_pre", uEquipOri);// before
                    dict.Add("user_equip", data);//after
                    UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipUpRefineSucceed", ViewState.Show, dict,
                        callFunc: UIViewRefineSucceedAction);
                }
                EquipsRefineController.Instance.UpdateCurrentPosition();
            }
            else
            {
                //refine
                DataPort.tip.ViewBlock();
                //refine ui update
                UpdateUIBreakThroughNotReady();
                StartCoroutine(RoutineRefineProgress(rankPerOri));
            }
            UpdateRedMessage();
        }, true);
    }

    /// <summary>
    /// Refreshes the message entries for the strengthen, stone and refine paths, then their parents
    /// up to "role".
    /// </summary>
    void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("role/equip/strengthen");
        DataPort.redMessage.UpdateMessageByName("role/equip/stone");
        DataPort.redMessage.UpdateMessageByName("role/equip/refine");
        DataPort.redMessage.UpdateMessageByName("role/equip");
        DataPort.redMessage.UpdateMessageByName("role");
    }
    void UIViewRefineSucceedAction(GameObject o)
    {
        var uiview = o.GetComponent<UIView>();
        // After a success the title display is reopened only once the success view enters
        // stateTransform[1], because it was closed before the request.
        uiview.stateTransform[1].callAfterEnterState.AddListener(() =>
        {
            DataPort.titleRecevie.Open();
            DataPort.titleRecevie.NextStep();
        });
    }

    /// <summary>
    /// Animates the sliders from the old fill fraction to the one now stored in data, then rebuilds
    /// the panel. idxMin is the slider that held the old fill and idxMax the one holding the new
    /// fill. Both default to the last slider when the fraction passes every threshold, and then
    /// targetV stays 1.
    /// </summary>
    IEnumerator RoutineRefineProgress(float rankPerOri)
    {
        float rankPer = 1.0f * data.energy / bERefine.exp;
        float targetV = 1.0f;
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
                targetV = (rankPer - ((i == 0) ? 0 : GameConfig.EQUIP_REFINE_EXP_TOTAL[i - 1])) / GameConfig.EQUIP_REFINE_EXP_SPAN[i];
                idxMax = i;
                break;
            }
        }
        // Each slider between them fills by 0.02 per frame, about 50 frames from empty. Then it
        // gets an effect and a flying label that carries that slider's bonus text toward
        // flyTarget.
        for (int i = idxMin; i < idxMax; i++)
        {
            BaseISingleton<Common.SoundManager>.I.PlayKeySound2D(audioClips[2]);
            while (slidsRefine[i].value < 1)
            {
                slidsRefine[i].value += 0.02f;
                yield return null;
            }
            BaseISingleton<Common.SoundManager>.I.PlayKeySound2D(audioClips[3]);
            ObjectPoolManager.Spawn(preEff[1], slidsRefine[i].transform, 3.0f);
            var hfy = Instantiate(flyNumPre).GetComponent<HeroFlyNum>();
            hfy.transform.SetParent(slidsRefine[i].transform, false);
            hfy.OnMoveEnd = d =>
            {
                Destroy(d.gameObject);
            };
            hfy.FlyTo(txtBottleNum[i].text, flyTarget, 2.0f);
        }
        // The start sound plays only when the last slider actually has to move.
        if (slidsRefine[idxMax].value < targetV)
        {
            BaseISingleton<Common.SoundManager>.I.PlayKeySound2D(audioClips[2]);
        }
        while (slidsRefine[idxMax].value < targetV)
        {
            slidsRefine[idxMax].value += 0.02f;
            yield return null;
        }
        // A target of 1 means the last slider filled too, so it gets the same effect and flying
        // label.
        if (targetV >= 1f)
        {
            BaseISingleton<Common.SoundManager>.I.PlayKeySound2D(audioClips[3]);
            ObjectPoolManager.Spawn(preEff[1], slidsRefine[idxMax].transform, 3.0f);
            var hfy = Instantiate(flyNumPre).GetComponent<HeroFlyNum>();
            hfy.transform.SetParent(slidsRefine[idxMax].transform, false);
            hfy.OnMoveEnd = d =>
            {
                Destroy(d.gameObject);
            };
            hfy.FlyTo(txtBottleNum[idxMax].text, flyTarget, 2.0f);
        }
        
        // The rebuild switches to break-through mode if every slider is now full. ViewUnblock
        // pairs with the ViewBlock in the request callbacks.
        UpdateUI();
        DataPort.tip.ViewUnblock();
        if(EquipsRefineController.Instance != null)
        {
            EquipsRefineController.Instance.UpdateCurrentPosition();
        }
        DataPort.titleRecevie.Open();
        DataPort.titleRecevie.NextStep();
    }

    /// <summary>
    /// On destroy the teaching step is advanced with -1 for both arguments.
    /// </summary>
    void OnDestroy()
    {
        Teach.StepNext(-1, -1);
    }
}
