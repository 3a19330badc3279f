/*
 * Previews what resetting a hero gives back and what the reset costs, then sends the reset
 * request. A hero comes in through OnBeforeShow2 or updataPetModle. UpdateUI then gathers
 * comma-joined key:amount strings from god grades, skill levels and runes, merges them by key,
 * scales them by the chosen discount, splits large amounts and adds exp items. The result fills
 * the grid, and setMoney prices it. The two toggles change the discount and rerun UpdateUI.
 * onClickReset checks the request, asks for confirmation and calls Revive.petRevive, and toJavaCB
 * empties the view when the response carries rewards.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Reset hero.
/// 
/// 重置属性
/// </summary>
public class ResetHero : GridDataListController<CommonCellData>
{
    /// <summary>
    /// 英雄模型
    /// </summary>
    [SerializeField]
    private HeroModel model;

    /// <summary>
    /// 没有英雄时显示的提示
    /// </summary>
    [SerializeField]
    private GameObject addTip;

    /// <summary>
    /// 3折选项
    /// </summary>
    [SerializeField]
    private Toggle togoo1;

    /// <summary>
    /// 6折选项
    /// </summary>
    [SerializeField]
    private Toggle togoo2;

    /// <summary>
    /// 3折消耗文本
    /// </summary>
    [SerializeField]
    private Text txtTogoo1;

    /// <summary>
    /// 6折消耗文本
    /// </summary>
    [SerializeField]
    private Text txtTogoo2;

    /// <summary>
    /// 消耗金额
    /// </summary>
    [SerializeField]
    private Text txtMoney;

    /// <summary>
    /// One stand effect per pet quality, indexed by quality - 1. Index 1 is shown while no hero is
    /// loaded.
    /// </summary>
    [SerializeField]
    private GameObject[] effStands;

    /// <summary>
    /// Static handle to the live view. Awake sets it and OnDestroy sets it back to null.
    /// </summary>
    public static ResetHero Instance = null;

    /// <summary>
    /// 0 when togoo1 is on, 1 otherwise. It indexes paramArr of base_revive rows 1 and 4.
    /// </summary>
    private int currSaleIndex = 0;

    /// <summary>
    /// 当前选中折扣
    /// </summary>
    private float currSale = 0.3f;

    /// <summary>
    /// 总共需要花费的钱
    /// </summary>
    private float money;

    /// <summary>
    /// All base_revive rows, loaded in Awake. Row 1 gives the discounts, and setMoney looks up rows
    /// 2 and 4 here, so Awake must have run before any UpdateUI.
    /// </summary>
    private List<Base_revive> listRevive;

    private Base_revive baseReviveSale;
    private List<CommonCell> cellList = new List<CommonCell>();

    /// <summary>
    /// curServerTime of the last accepted reset click, used to throttle onClickReset.
    /// </summary>
    public int currTime;

    private Base_revive basere;

    /// <summary>
    /// 可以重置伙伴需要最小等级
    /// </summary>
    int reLv = 10;
    /// <summary>
    /// base.Awake runs first. The tables are then read before any hero can arrive, because the
    /// toggles, OnBeforeShow2 and UpdateUI all depend on reLv, listRevive and baseReviveSale.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Row id 5's param is parsed as the minimum hero level. int.Parse throws if it is not an
        // integer.
        basere = Singleton.Instance.DBH.SelectFirstDB<Base_revive>("base_revive", "id=" + 5);
        reLv =int.Parse( basere.param);

        // With isHide true every stand effect is turned off. addTip is shown because no hero is
        // set yet.
        setStandEff(true);
        this.prefabCell.gameObject.SetActive(false);

        Instance = this;

        txtMoney.text = "X0";
        togoo1.onValueChanged.AddListener(this.onClickTogoo);
        togoo2.onValueChanged.AddListener(this.onClickTogoo);

        listRevive = Singleton.Instance.DBH.SelectDB<Base_revive>("base_revive", "1");
        baseReviveSale = listRevive.Find(p => p.id == 1);
        // currSaleIndex is still 0 here, so the starting discount is row 1's paramArr[0], which
        // matches togoo1.
        currSale = float.Parse(baseReviveSale.paramArr[currSaleIndex]);

        // Each label shows its multiplier as a percent. For example, 0.3 becomes 30 and is passed
        // to text 13046.
        float temp = float.Parse(baseReviveSale.paramArr[0]) * 100;
        txtTogoo1.text = Language.Get(13046, new string[] { temp.ToString() });

        temp = float.Parse(baseReviveSale.paramArr[1]) * 100;
        txtTogoo2.text = Language.Get(13046, new string[] { temp.ToString() });
    }

    /// <summary>
    /// Reads the value handed to this view under "ResetHero". If nothing was passed, only the stand
    /// effects are reset. A value of any other type than User_pet is ignored.
    /// </summary>
    public void OnBeforeShow2()
    {
        object temp = UIViewPipeline.Get("ResetHero");
        if (temp == null)
        {
            setStandEff(false);
            return;
        }

        /// 未使用传递对象时调用
        if (temp.GetType() != typeof(User_pet))
            return;

        // Heroes below reLv are ignored, so the current model and list stay unchanged.
        if(((User_pet)temp).lv < reLv){
            return;
        }

            model.Data = (User_pet)temp;

        setStandEff(false);
        this.UpdateUI();
    }


    /// <summary>
    /// Both toggles share this handler. It ignores its argument and only checks togoo1.isOn, then
    /// reprices the list if a hero is loaded.
    /// </summary>
    private void onClickTogoo(bool arg0)
    {
        if (togoo1.isOn)
        {
            // 3折
            currSaleIndex = 0;
            currSale = float.Parse(baseReviveSale.paramArr[currSaleIndex]);
        }
        else
        {
            // 6折
            currSaleIndex = 1;
            currSale = float.Parse(baseReviveSale.paramArr[currSaleIndex]);
        }

        if (model == null || model.Data == null)
            return;

        UpdateUI();
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public void UpdateUI()
    {
        // Every source adds to reStr as "key:amount" entries joined by commas. An empty reStr
        // takes the first entry without a leading comma.
        string reStr = string.Empty;
        int num = 0;
        User_pet up = model.Data;
        num = DataPort.pet.ListGodGrade.Count;
        for (int i = 0; i < up.god.Length; i++)
        {
            for (int j = 0; j < num; j++)
            {
                // ListGodGrade lv is compared as a string with each up.god entry. Every matching
                // row appends its reviveOp.
                if (DataPort.pet.ListGodGrade[j].lv.ToString() == up.god[i])
                {
                    if ((reStr == null) || reStr.Equals(string.Empty))
                        reStr = DataPort.pet.ListGodGrade[j].reviveOp;
                    else
                        reStr += "," + DataPort.pet.ListGodGrade[j].reviveOp;
                }
            }
        }

        num = DataPort.pet.ListBaseSkillLvUp.Count;
        string[] skills = up.skill.ToArray();
        string[] skillCost = null;
        for (int i = 0; i < skills.Length; i++)
        {
            for (int j = 0; j < num; j++)
            {
                // For the skill at index i, every ListBaseSkillLvUp row whose lv is below that
                // skill's level adds "gold:" plus that row's skillCost[i]. It also adds the row's
                // reviveOp when that is not empty.
                if (DataPort.pet.ListBaseSkillLvUp[j].lv < int.Parse(skills[i]))
                {
                    skillCost = DataPort.pet.ListBaseSkillLvUp[j].skillCost.ToArray();
                    if ((reStr == null) || reStr.Equals(string.Empty))
                        reStr = "gold:" + skillCost[i];
                    else
                        reStr += ",gold:" + skillCost[i];

                    if (DataPort.pet.ListBaseSkillLvUp[j].reviveOp != null && !DataPort.pet.ListBaseSkillLvUp[j].reviveOp.Equals(string.Empty))
                        reStr += "," + DataPort.pet.ListBaseSkillLvUp[j].reviveOp;
                }
            }
        }

        // runeMth covers every rune upgrade grade the hero has passed. runeMthCurr covers the
        // runes set at the next grade.
        string tempStr = runeMth(up);
        if (!tempStr.Equals(string.Empty))
        {
            if ((reStr == null) || reStr.Equals(string.Empty))
                reStr = tempStr;
            else
                reStr += "," + tempStr;
        }

        tempStr = runeMthCurr(up);
        if (!tempStr.Equals(string.Empty))
        {
            if ((reStr == null) || reStr.Equals(string.Empty))
                reStr = tempStr;
            else
                reStr += "," + tempStr;
        }

        // 整理金额
        string sendStr = string.Empty;
        string[] results = null;
        // Entries with the same key are summed. For example, "gold:100,gold:50,r:3" becomes
        // gold=150 and r=3. int.Parse throws on an entry without a numeric amount.
        if (reStr != null && !reStr.Equals(string.Empty))
        {
            Dictionary<string, int> dices = new Dictionary<string, int>();
            results = reStr.ToArray();
            num = results.Length;
            for (int i = 0; i < num; i++)
            {
                string[] temps = results[i].ToArray(':');
                if (dices.ContainsKey(temps[0]))
                {
                    dices[temps[0]] = dices[temps[0]] + int.Parse(temps[1]);
                }
                else
                    dices.Add(temps[0], int.Parse(temps[1]));
            }

            float num1 = 0;
            foreach (string key in dices.Keys)
            {
                // Each total is scaled by currSale and truncated, and totals below 1 are dropped.
                // With currSale 0.3, gold 150 gives 45, while r 3 gives 0.9 and is left out.
                num1 = dices[key] * currSale;
                if (num1 >= 1)
                {
                    if (sendStr.Equals(string.Empty))
                        sendStr = setNumAward(key, (int)num1);
                    else
                        sendStr += "," + setNumAward(key, (int)num1);
                }
            }
        }

        // 计算
        if (dataList == null)
        {
            // dataList is cleared and reused rather than replaced.
            dataList = new List<CommonCellData>();
        }
        else
        {
            dataList.Clear();
        }

        // 重新添加经验丹
        string expItem = setExpAward();
        // Exp items are added after the discount step, because setExpAward applies currSale
        // itself.
        if (!expItem.Equals(string.Empty))
        {
            if (sendStr.Equals(string.Empty))
                sendStr = expItem;
            else
                sendStr += "," + expItem;
        }

        // Each remaining entry becomes one grid cell with 0 passed as CommonCellData's second
        // argument.
        results = sendStr.ToArray();
        for (int i = 0; i < results.Length; i++)
        {
            dataList.Add(new CommonCellData(results[i], 0));
        }

        // 计算总价
        setMoney();

        // 置顶
        dataList.Sort(sort);
        // 刷新
        Reload();
    }

    /// <summary>
    /// 符文
    /// </summary>
    /// <returns>The mth.</returns>
    /// <param name="up">Up.</param>
    private string runeMth(User_pet up)
    {
        // Returns empty for a hero with upgrade 0. Otherwise it takes every ListBaseRuneUpgrade
        // row of the pet's type whose grow is at most up.upgrade, and pairs each gradeRune entry
        // with an amount.
        if (up.upgrade == 0)
            return string.Empty;

        int type = up.BasePet.type;
        string runeChane = up.BasePet.runeChane;

        List<Base_runeUpgrade> listcurr = new List<Base_runeUpgrade>();
        int num1 = DataPort.rune.ListBaseRuneUpgrade.Count;
        for (int i = 0; i < num1; i++)
        {
            if (DataPort.rune.ListBaseRuneUpgrade[i].grow <= up.upgrade && DataPort.rune.ListBaseRuneUpgrade[i].type == type)
            {
                listcurr.Add(DataPort.rune.ListBaseRuneUpgrade[i]);
            }
        }

        string reStr = string.Empty;
        string[] runeMuls = up.BasePet.runeChane.ToArray();
        int total = 0;
        num1 = listcurr.Count;
        string[] gGrade = null;
        for (int i = 0; i < num1; i++)
        {
            gGrade = listcurr[i].gradeRune.ToArray();
            for (int j = 0; j < gGrade.Length; j++)
            {
                string[] gNumStr = listcurr[i].runeNum.ToArray();

                total = 0;
                // Slots 0–3 split runeNum[0] by the runeChane multipliers. Slot 0 gets what is
                // left after slots 1–3 each take their truncated share, with a minimum of 1. For
                // example, with runeNum[0] = 100 and multipliers 0.2, 0.1, 0.005 at indices 1–3,
                // the shares are 20, 10 and 1, so slot 0 gets 69.
                if (j < 4)
                {
                    int tempExp = int.Parse(gNumStr[0]);
                    if (j == 0)
                    {   // 处理浮点数
                        float t = float.Parse(runeMuls[3]) * tempExp;
                        float k = float.Parse(runeMuls[2]) * tempExp;
                        float m = float.Parse(runeMuls[1]) * tempExp;
                        int temp1 = (int)(t >= 1 ? t : 1);
                        int temp2 = (int)(k >= 1 ? k : 1);
                        int temp3 = (int)(m >= 1 ? m : 1);
                        total = tempExp - temp1 - temp2 - temp3;
                    }
                    else
                    {
                        float n = float.Parse(runeMuls[j]) * tempExp;
                        total = (int)(n >= 1 ? n : 1);
                    }
                }
                else
                {
                    // Slots 4 and up split runeNum[1]. Slot 4 gets runeNum[1] minus the truncated
                    // index 5 share, with no minimum of 1. Slots 5 and above get their own
                    // truncated share, with a minimum of 1.
                    int tempNum = int.Parse(gNumStr[1]);
                    if (j == 4)
                    {
                        int temp = (int)(float.Parse(runeMuls[5]) * tempNum);
                        total = tempNum - temp;
                    }
                    else
                    {
                        float numf = float.Parse(runeMuls[j]) * tempNum;
                        total = (int)(numf >= 1 ? numf : 1);
                    }
                }

                if ((reStr == null) || reStr.Equals(string.Empty))
                    reStr = gGrade[j] + ":" + total;
                else
                    reStr += "," + gGrade[j] + ":" + total;
            }
        }

        return reStr;
    }

    /// <summary>
    /// 从1级开始所得符文
    /// </summary>
    /// <returns>The mth curr.</returns>
    /// <param name="up">Up.</param>
    private string runeMthCurr(User_pet up)
    {
        // Returns empty when every up.rune slot is "0", or when there are no slots. Otherwise it
        // prices only the filled slots, using the upgrade row one grade above the hero's.
        string reStr = string.Empty;

        string[] runeArr = up.rune;

        bool bol = false;
        for (int i = 0; i < up.rune.Length; i++)
        {
            if (!up.rune[i].Equals("0"))
            {
                bol = true;
                break;
            }
        }

        if (!bol)
            return string.Empty;

        Base_runeUpgrade baseObj = null;
        int num1 = DataPort.rune.ListBaseRuneUpgrade.Count;
        // The first row of the pet's type with grow equal to upgrade + 1 is used.
        int grow = up.upgrade + 1;
        for (int i = 0; i < num1; i++)
        {
            if (DataPort.rune.ListBaseRuneUpgrade[i].grow == grow && DataPort.rune.ListBaseRuneUpgrade[i].type == up.BasePet.type)
            {
                baseObj = DataPort.rune.ListBaseRuneUpgrade[i];
                break;
            }
        }
        int total = 0;
        string[] runeMuls = up.BasePet.runeChane.ToArray();
        string gGrade = baseObj.gradeRune;
        string gNum = baseObj.runeNum;

        string[] _gGrade = gGrade.ToArray();
        string[] gNumStr = gNum.ToArray();

        // Uses the same split as runeMth, but skips slots whose rune is "0". It reads gradeRune
        // and runeNum from the single row found above.
        for (int j = 0; j < runeArr.Length; j++)
        {
            if (runeArr[j].Equals("0"))
                continue;

            if (j < 4)
            {
                int tempExp = int.Parse(gNumStr[0]);
                if (j == 0)
                {   // 处理浮点数
                    float t = float.Parse(runeMuls[3]) * tempExp;
                    float k = float.Parse(runeMuls[2]) * tempExp;
                    float m = float.Parse(runeMuls[1]) * tempExp;
                    int temp1 = (int)(t >= 1 ? t : 1);
                    int temp2 = (int)(k >= 1 ? k : 1);
                    int temp3 = (int)(m >= 1 ? m : 1);
                    total = tempExp - temp1 - temp2 - temp3;
                }
                else
                {
                    float n = float.Parse(runeMuls[j]) * tempExp;
                    total = (int)(n >= 1 ? n : 1);
                }
            }
            else
            {
                int tempNum = int.Parse(gNumStr[1]);
                if (j == 4)
                {
                    int temp = (int)(float.Parse(runeMuls[5]) * tempNum);
                    total = tempNum - temp;
                }
                else
                {
                    float numf = float.Parse(runeMuls[j]) * tempNum;
                    total = (int)(numf >= 1 ? numf : 1);
                }
            }

            if ((reStr == null) || reStr.Equals(string.Empty))
                reStr = _gGrade[j] + ":" + total;
            else
                reStr += "," + _gGrade[j] + ":" + total;
        }

        return reStr;
    }

    #region 珠子显示
    /// <summary>
    /// 设置界面显示
    /// </summary>
    /// <param name="isHide"></param>
    private void setStandEff(bool isHide = false){
        
        //加号显示
        addTip.gameObject.SetActive(model.Data == null);
        
        // isHide turns every stand effect off whether or not a hero is loaded.
        if (isHide)
        {
            for (int i = 0; i < effStands.Length; i++)
            {
                effStands[i].gameObject.SetActive(false);
            }
            return;
        }

        if (model.Data == null)
        {
            for (int i = 0; i < effStands.Length; i++)
            {
                effStands[i].gameObject.SetActive(false);
            }

            // With no hero, only the effect at index 1 is shown.
            effStands[1].gameObject.SetActive(true);
        }
        else
        {
            for (int i = 0; i < effStands.Length; i++)
            {
                // With a hero, only the effect at quality - 1 is on. If that index is out of
                // range, every effect is off.
                if (i == (model.Data.BasePet.quality - 1))
                    effStands[i].gameObject.SetActive(true);
                else
                    effStands[i].gameObject.SetActive(false);
            }
        }
    }

    #endregion

    /// <summary>
    /// Splits an amount into entries no larger than a cap: 999, or 9990000 for gold. For example,
    /// gold 20000000 gives two entries of 9990000 plus one of 20000. For any other key, 2500 gives
    /// 999, 999 and 502. An amount at or below the cap stays as one entry.
    /// </summary>
    private string setNumAward(string key, int num)
    {
        string reStr = string.Empty;

        int temp = 999;
        if(key.Equals("gold"))
            temp = 9990000;

        if (num > temp)
        {
            int temp1 = num / temp;
            for (int i = 0; i < temp1; i++)
            {
                if (i == 0)
                    reStr += key + ":" + temp;
                else
                    reStr += "," + key + ":" + temp;
            }

            temp1 = num % temp;
            if (temp1 > 0)
            {
                if (reStr.Equals(string.Empty))
                    reStr += key + ":" + temp1;
                else
                    reStr += "," + key + ":" + temp1;
            }
        }
        else
            reStr = key + ":" + num;

        return reStr;
    }


    /// <summary>
    /// Turns the hero level's pexp2, scaled by currSale, into counts of items 1000–1004, read from
    /// each item's propertyData "pexp". Exp left below every item's pexp is dropped.
    /// </summary>
    private string setExpAward()
    {
        string reStr = string.Empty;
        Base_exp baseExp = Singleton.Instance.DBH.SelectFirstDB<Base_exp>("base_exp", "lv=" + model.Data.lv);

        int allExp = (int)(baseExp.pexp2 * currSale);

        List<Base_item> listItem = Singleton.Instance.DBH.SelectDB<Base_item>("base_item", "id>=1000 and id<=1004 ORDER BY id");
        Base_item temp = null;
        // Walks from the highest id down. Each item takes as many whole units as fit, and passes
        // the remainder on. For example, with pexp values 1000 and 100 and 2500 exp, that gives 2
        // and 5.
        for (int i = listItem.Count - 1; i >= 0; i--)
        {
            temp = listItem[i];
            int tempExp = int.Parse(temp.propertyData["pexp"].ToString());

            if (allExp >= tempExp)
            {
                if (allExp >= tempExp)
                {
                    int temp1 = allExp / tempExp;
                    if (temp1 > 0)
                    {
                        if (reStr.Equals(string.Empty))
                            reStr = "i_" + temp.id + ":" + temp1;
                        else
                            reStr += "," + "i_" + temp.id + ":" + temp1;
                    }

                    allExp = allExp % tempExp;
                }

                continue;
            }
            else
            {
                continue;
            }
        }

        return reStr;
    }

    /// <summary>
    /// 计算总价
    /// </summary>
    private void setMoney()
    {
        // An empty list shows "X0" and keeps money at 0.
        money = 0;
        if (dataList.Count == 0)
        {
            txtMoney.text = "X0";
            return;
        }

        // Only Base_item and Base_rune cells add cost, each as num × reviveCost.
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].originData.GetType() == typeof(Base_item))
            {
                money += dataList[i].num * ((Base_item)(dataList[i].originData)).reviveCost;
            }
            else if (dataList[i].originData.GetType() == typeof(Base_rune))
            {
                money += dataList[i].num * ((Base_rune)(dataList[i].originData)).reviveCost;
            }
        }

        Base_revive base_reviveTimes = listRevive.Find(p => p.id == 4);
        Base_revive base_reviveQuality = listRevive.Find(p => p.id == 2);

        float _times = float.Parse(base_reviveTimes.paramArr[currSaleIndex]);
        float _qualitytimes = float.Parse(base_reviveQuality.paramArr[model.Data.BasePet.quality - 1]);

        // The base cost is multiplied by row 4 at the discount index and by row 2 at quality - 1,
        // then raised to at least 1. For example, 200 × 0.5 × 1.2 = 120.
        money = (money * _times * _qualitytimes);
        if (money < 1)
            money = 1;

        txtMoney.text = ((int)money).ToString();
    }

    /// <summary>
    /// Items come before everything else. Among items, one whose type is 0 is placed after the
    /// other, and the rest sort by ascending id.
    /// </summary>
    private int sort(CommonCellData a, CommonCellData b)
    {
        bool _a = a.originData.GetType() == typeof(Base_item);
        bool _b = b.originData.GetType() == typeof(Base_item);

        if (_a && !_b)
        {
            return -1;
        }
        else if (_a && _b)
        {
            if (((Base_item)a.originData).type == 0)
            {
                return 1;
            }
            else if (((Base_item)b.originData).type == 0)
            {
                return -1;
            }
            else
            {
                if (((Base_item)a.originData).id < ((Base_item)b.originData).id)
                    return -1;
                else if (((Base_item)a.originData).id > ((Base_item)b.originData).id)
                    return 1;
                return 0;
            }
        }
        else if (!_a && _b)
        {
            return 1;
        }
        else if (!_a && !_b)
        {
            // Runes sort by descending quality, then ascending type. Any other pair compares as
            // equal.
            if (a.originData.GetType() == typeof(Base_rune) && b.originData.GetType() == typeof(Base_rune))
            {
                if (((Base_rune)a.originData).quality > ((Base_rune)b.originData).quality)
                    return -1;
                else if (((Base_rune)a.originData).quality < ((Base_rune)b.originData).quality)
                    return 1;
                else
                {
                    if (((Base_rune)a.originData).type < ((Base_rune)b.originData).type)
                        return -1;
                    else if (((Base_rune)a.originData).type > ((Base_rune)b.originData).type)
                        return 1;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// 更新格子物品数据
    /// </summary>
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        // 查找cell下的cont对象
        Transform cont = cell.FindChild("cont");
        // A CommonCell is created under "cont" only when the row has none yet. New cells are kept
        // in cellList so OnDestroy can clear them. A row without "cont" gets no data.
        CommonCell pcell = null;
        if (cont != null)
        {
            pcell = cell.GetComponentInChildren<CommonCell>();
            if (pcell == null)
            {
                pcell = CommonCell.Create(cont);
                pcell.onPointerClick = ClickItem;
                cellList.Add(pcell);
            }
        }

        if (pcell != null)
            pcell.Data = dataList[i];
    }

    /// <summary>
    /// Hides the model and stand effects, then opens the tip for the clicked cell's source data.
    /// </summary>
    private void ClickItem(CommonCell obj)
    {
        showHideModel(false);
        DataPort.tip.ViewData(obj.Data.originData);
    }

    // 更新模型
    public void updataPetModle(User_pet up)
    {
        model.Data = up;
        setStandEff(false);
        UpdateUI();
    }

    /// <summary>
    /// Hiding the model hides every stand effect. Showing it lets setStandEff choose by quality
    /// again.
    /// </summary>
    public void showHideModel(bool isShow)
    {
        this.setStandEff(!isShow);
        if (this.model)
        {
            this.model.gameObject.SetActive(isShow);
        }
    }

    #region 按鈕点击事件
    /// <summary>
    /// 点击英雄
    /// </summary>
    public void onClickHero()
    {
        showHideModel(false);
        MainController.OpenUI("TipSelectHero", UIController.instance.canvasFront.gameObject);
    }

    /// <summary>
    /// 点击重置
    /// </summary>
    public void onClickReset()
    {
        // A click within 2 curServerTime units of the last accepted one is ignored. Only accepted
        // clicks update currTime.
        if((Singleton.Instance.curServerTime - currTime) < 2)
            return;
        currTime = Singleton.Instance.curServerTime;

        if ((model.Data == null)||model.Data.lv < reLv)
        {
            DataPort.tip.ViewSys(Language.Get(13047));
            return;
        }

        // Spar is compared with the truncated money, which is the same number setMoney displays.
        if (DataPort.user.data.spar < (int)money)
        {
            DataPort.tip.ViewSys(Language.Get(14));
            return;
        }

        showHideModel(false);
        // The model stays hidden while the confirmation is open and comes back on either answer.
        DataPort.tip.ViewAnswer(
            Language.Get(13048, new string[] { ((int)money).ToString() }),

            delegate()
        {
            showHideModel(true);

            JsonData tempJson = new JsonData();
            tempJson["pid"] = model.Data.BasePet.id;
            // Sends 0 for a discount below 0.5 and 1 otherwise, in line with the toggle chosen.
            tempJson["type"] = currSale < 0.5f ? 0:1;
            

            SocketController.api("Revive.petRevive", tempJson, toJavaCB);
        },
            delegate()
        {
            showHideModel(true);
        }
            );
    }

    /// <summary>
    /// 反回
    /// </summary>
    /// <param name="obj">Object.</param>
    private void toJavaCB(JsonData obj)
    {
        // Only a response with "addWards" changes anything. The rewards are shown, the hero is
        // removed, and the stand, money text and grid are refreshed from an empty list.
        if (obj.Keys.Contains("addWards"))
        {
			DataPort.tip.ViewAwardList(obj["addWards"].ToString());

            model.DestroyHero();

            dataList.Clear();

            setStandEff(false);
            setMoney();

            Reload();
        }
    }

    /// <summary>
    /// 帮助界面
    /// </summary>
    public void OnClickHelp()
    {
        showHideModel(false);

        DataPort.tip.ViewExplain(14);
    }

    public void onClickClose()
    {
        MainController.CloseUIToView("ResetHero");
    }
    #endregion
    /// <summary>
    /// Removes the toggle listeners and clears every CommonCell created in OnUpdateCell before
    /// dropping Instance.
    /// </summary>
    private void OnDestroy()
    {
        togoo1.onValueChanged.RemoveListener(this.onClickTogoo);
        togoo2.onValueChanged.RemoveListener(this.onClickTogoo);

        //kill cell
        for (int i = 0; i < cellList.Count; i++)
        {
            cellList[i].Clear();
        }
        cellList = null;

        Instance = null;
    }
}
