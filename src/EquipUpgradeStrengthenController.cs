/*
 * Drives an equipment level-up panel where the player picks experience materials through an
 * EquipsSelectController. Each change to the selection recomputes a preview of the reachable
 * level, the experience bars, the gold cost and the property changes. BeforeAddEquip and
 * UpdateSliderExp both walk the same ListBaseEquipExp level table, capped by the max level of the
 * equipment's rise tier from ListBaseEquipRise. UpdateUI or UpdateUINull resets the selection.
 * OnEquipLvUpClick then sends the grouped materials to "Equip.UpdateLv", and its callback animates
 * the gain through EquipExpProg, refreshes the parent strengthen screen and may open follow-up
 * panels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using LitJson;

/// <summary>
/// Awake sets the static Instance and OnDestroy clears it, so other screens reach the live panel
/// through it; Data (also read as data) is the User_equip being levelled.
/// </summary>
public class EquipUpgradeStrengthenController : UIViewController<User_equip>
{
    /// <summary>
    /// Index 0 shows the current level, index 1 the previewed level.
    /// </summary>
    [SerializeField]
    private Text[] txtsLv;
    /// <summary>
    /// Index 0 lists the current properties, index 1 the previewed properties, one "key: value" per
    /// line.
    /// </summary>
    [SerializeField]
    private Text[] txtsPropertyLvUp;
    /// <summary>
    /// Shows goldCost, the gold the last preview computed for the upgrade.
    /// </summary>
    [SerializeField]
    private Text txtGoldLvUp;

    //升级的特效
    [SerializeField]
    private GameObject[] preEff;

    [SerializeField]
    private Image imgLvUpCritNum;
    [SerializeField]
    private Sprite[] spLvUpCritNum;

    /// <summary>
    /// Active only while the player owns some equipment or equip balls (see SetEquipNon).
    /// </summary>
    [SerializeField]
    private GameObject matrialObj;
    /// <summary>选择材料控制器</summary>
    public EquipsSelectController equipsSelectController;

    [SerializeField]
    private UnityEngine.UI.Text txt_strengthMaterialNum;
    [SerializeField]
    private UnityEngine.UI.Text txt_cost;    
    /// <summary>当前可选择的材料数量</summary>
    private int currentSelectNum = 0;   
    /// <summary>最大可选择的材料数量</summary>
    private int maxSelectNum = -1;
    /// <summary>现在经过的时间</summary>
    private int curTime = -1;

    /// <summary>
    /// Fraction of the current level's experience already owned; the server callback and
    /// EquipExpProg also drive it during the animation.
    /// </summary>
    [SerializeField]
    private Slider sliderExp;
    /// <summary>
    /// Fraction added by the selected materials, drawn alongside sliderExp.
    /// </summary>
    [SerializeField]
    private Slider sliderAddExp;
    [SerializeField]
    private Text txt_exp;

    /// <summary>上升按钮</summary>
    [SerializeField]
    private Button btnGoToRise;

    /// <summary>
    /// Turned on whenever the selected materials add more than zero experience; Awake moves it to
    /// layer 5 so it renders with the UI.
    /// </summary>
    [SerializeField]
    private GameObject fx_top;

    /// <summary>
    /// Plays the experience animation after the server answers, calling back through OnProgress,
    /// OnLevelUp and OnLevelComplete.
    /// </summary>
    [SerializeField]
    private EquipExpProg expProg;

    /// <summary>选中的装备</summary>
    private User_equip orgEquip;
    /// <summary>
    /// Result of the last UpdateSliderExp level walk; the upgrade call copies it into apiEquipCopy
    /// as the animation target.
    /// </summary>
    private User_equip ueCopy;
    /// <summary>经验材料</summary>
    private List<EquipMaterialCellVo> listMaterial = new List<EquipMaterialCellVo>();
    /// <summary>升级所需要的钱</summary>
    private int goldCost;

    /// <summary>
    /// Slot position of the shown equipment, -1 when none is shown; OnEquipListDidHide uses it to
    /// reload Data.
    /// </summary>
    private int oriPosition = -1;

    /// <summary>
    /// Set only when six pieces are equipped at that position and the master feature is open for
    /// the role level.
    /// </summary>
    private bool isMaster;
    /// <summary>
    /// Master level before the upgrade, the lowest strengthen level divided by EQUIP_MASTER_DATA.
    /// </summary>
    private int oldStrengthenLv;
    private int newStrengthenLV;
    /// <summary>
    /// Gems on equipment used as material, shown in a confirm panel once the animation ends.
    /// </summary>
    private List<User_gem> callBackGems;
    private bool callBackShowGems;
    /// <summary>
    /// The api* fields carry state into the EquipExpProg handlers, which are installed only once
    /// and so must read fields, not the locals of a later call.
    /// </summary>
    private User_equip apiOrgEquip;
    private User_equip apiEquipCopy;
    private User_equip apiEquipOri;
    private JsonData apiJsonData;
    private int apiRoleLv;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; points at the most recently awoken panel.
    /// </summary>
    public static EquipUpgradeStrengthenController Instance;    

    /// <summary>
    /// Wires the selection controller's callbacks before any interaction; beforeAddEquip lets this
    /// panel veto each added material.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        equipsSelectController.OnClickAddMaterial = OnClickAddMaterial;
        equipsSelectController.OnClickClearMaterial = OnClickClearMaterial;
        equipsSelectController.OnClickMaxMaterial = OnClickMaxMaterial;
        equipsSelectController.OnClickGoToLevel = OnClickGoToLevel;
        btnGoToRise.gameObject.SetActive(false);
        Func.SetGameObjectLayer(fx_top, 5);
        fx_top.SetActive(false);

        equipsSelectController.beforeAddEquip = BeforeAddEquip;
    }


    /// <summary>
    /// 添加装备前检测，如果加装备后装备上限，提示
    /// </summary>
    /// <param name="addUe"></param>
    /// <returns></returns>
    public bool BeforeAddEquip(EquipMaterialCell addUe)
    {
        // With no equipment selected every add is refused.
        if (Data == null)
        {
            return false;
        }


        // The candidate addUe does not enter the sum; an add is refused once the materials already
        // chosen reach the level cap.
        bool isMax = false;
        // 添加装备的总经验。
        float totalAddExp = 0;
        // 当前的装备（经验计算后，最后得分的装备）。
        User_equip ueCopyt = Data.Copy();

        // Same experience sum as UpdateSliderExp, run on a copy so Data is not changed.
        foreach (EquipMaterialCellVo v in listMaterial)
        {
            float exStrengthenPartPerc = 1;
            var stren = v.commonCellData.originData as IEquipStrengthenable;
            // The part bonus EquipStrengthenPartExpEx applies only when the material's part type
            // is COMMON or matches the target's part type; otherwise the multiplier stays 1.
            exStrengthenPartPerc = stren.EquipStrengthenPartType == EquipStrengthenableType.COMMON || stren.EquipStrengthenPartType == ueCopyt.EquipStrengthenPartType ? stren.EquipStrengthenPartExpEx : 1;
            // 按比例。
            if (stren.EquipStrengthenType == 0)
            {
                // Type 0 adds the material's own exp plus its base exp scaled by the bonus, e.g.
                // 50 + 100 × 1.5 = 200.
                totalAddExp += (stren.EquipStrengthenExp + 1f * stren.EquipStrengthenBaseExp * exStrengthenPartPerc);
            }
            // 按固定值。
            else if (stren.EquipStrengthenType == 1)
            {
                // Type 1 scales the whole exp, e.g. 1.5 × 100 = 150; any other type adds nothing.
                totalAddExp += (1f * exStrengthenPartPerc * stren.EquipStrengthenExp);
            }
        }

        // The rise tier's max level caps how far materials can level the equipment.
        var baseEquipRise = DataPort.equip.ListBaseEquipRise.Find(d => d.lv == ueCopyt.riselv);        
        int maxLv = baseEquipRise.max;       
        var equipExp = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == ueCopyt.lv);
        
        // 得到当前的最大值（包含突破的最大值限制）。
        if (ueCopyt.lv >= maxLv)
        {
            // Already at the tier cap, so any further material is refused.
            isMax = true;
        }
        else
        {
            // 当前经验值加总经验值超出现在的等级，需要计算增加等级与经验.
            int exp = (int)totalAddExp;
            // Spends the gain level by level, e.g. level 5 at 30/100 with 250 added: 70 finishes
            // level 5, 120 finishes level 6, and the last 60 stays as exp at level 7.
            while (true)
            {
                // Experience still needed to finish the current level.
                var gg = equipExp.exp - ueCopyt.exp;
                var newExp = exp - gg;
                if (newExp >= 0)
                {
                    var baseEquipRiseT = DataPort.equip.ListBaseEquipRise.Find(d => d.lv == ueCopyt.riselv);
                    // Reaching the cap from below counts as full, so the walk stops before the
                    // level is raised.
                    if (ueCopyt.lv + 1 >= baseEquipRiseT.max)
                    {
                        isMax = true;
                        break;
                    }

                    ueCopyt.lv++;
                    ueCopyt.exp = 0;
                    exp -= gg;
                    if (ueCopyt.lv > maxLv)
                    {
                        isMax = true;
                        break;
                    }

                    if (ueCopyt.lv == maxLv)
                    {
                        isMax = true;
                        break;
                    }
                    else
                    {
                        equipExp = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == ueCopyt.lv);
                    }
                }
                else
                {
                    // The leftover does not finish the level, so it stays as exp and the cap is
                    // not reached.
                    ueCopyt.exp += exp;
                    isMax = false;
                    break;
                }
            }
        }
        if (isMax)
        {
            // Shows the cap tip and rejects the material.
            DataPort.tip.ViewSys(Language.Get(12015), false);
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary> 点击前往等级按钮 </summary>
    private void OnClickGoToLevel()
    {
        // Acts only while the parent strengthen screen exists; it closes that screen and the hero
        // upgrade screen, then opens copy selection on the elite list when that function is open,
        // otherwise on the normal list.
        if (EquipsStrengthenController.Instance)
        {
            MainController.CloseUI("EquipsStrengthen");
            MainController.CloseUI("HeroUpgradeMainRole");
            if (OpenFunc.IsOpen(BtnFuncCellType.j精英副本))
            {
                MainController.OpenUI("CopySelect", null, MissionListController.getCopyLastVO("CopyElite", true));
            }
            else
            {
                MainController.OpenUI("CopySelect", null, MissionListController.getCopyLastVO("Copy", false));
            }
        }
    }

    /// <summary>
    /// The selection controller reports the material limit; only a tip is shown.
    /// </summary>
    private void OnClickMaxMaterial(EquipMaterialCell obj)
    {
        DataPort.tip.ViewSys(Language.Get(12016), false);
    }

    /// <summary>取消选择</summary>
    private void OnClickClearMaterial(EquipMaterialCellVo obj)
    {
        // RemoveAll drops every entry with this id while the counter drops by one, so the counter
        // relies on ids being unique in the list.
        currentSelectNum--;
        listMaterial.RemoveAll(d => d.id == obj.id);
        UpdateUISelectNum(currentSelectNum);
        UpdateSliderExp(Data, listMaterial);
    }

    /// <summary>选择材料提升经验</summary>
    private void OnClickAddMaterial(EquipMaterialCell obj)
    {
        // The selection controller decides admission; the counter, list and preview change only
        // when it accepts.
        if (equipsSelectController.AddMaterialNum(obj))
        {
            currentSelectNum++;
            listMaterial.Add(obj.Data);
            UpdateUISelectNum(currentSelectNum);
            UpdateSliderExp(Data, listMaterial);
        }        
    }
    /// <summary>
    /// Advances the weak-tip guide to its next step.
    /// </summary>
    public void onClickEquipUp()
    {
        WeakTip.NextStep("TEquipUp");
    }

    public void onClickEquipStrong()
    {
        WeakTip.NextStep("XXOOa");
    }

    /// <summary>
    /// Called when new equipment is shown; the snapshot and reset below must run before the preview
    /// is drawn.
    /// </summary>
    public override void UpdateUI()
    {
        WeakTip.NextStep("EquipUpgrade");
        base.UpdateUI();


        // Remembers the slot so OnEquipListDidHide can reload the same equipment.
        oriPosition = data.position;
        // Pre-upgrade snapshot; the upgrade call uses it as the animation's starting level and
        // exp.
        orgEquip = Data.Copy();        
        // A new piece starts with an empty selection, so the counter and material list are cleared
        // together.
        listMaterial.Clear();
        currentSelectNum = 0;
        UpdateSliderExp(Data, listMaterial);
        UpdateUISelectNum(currentSelectNum);

        
        // SetEquipNon runs before UpdateSelectUI so the selection controller knows whether to show
        // its empty state.
        SetEquipNon();
        UpdateSelectUI();
    }

    private void SetEquipNon()
    {
        // Without any equipment or equip balls, the material area and rise button are hidden and
        // the selector shows its empty state.
        if (IsEquipNon())
        {
            btnGoToRise.gameObject.SetActive(false);
            matrialObj.SetActive(false);
            equipsSelectController.SetUIStatus(true);
        }
        else
        {
            matrialObj.SetActive(true);
            equipsSelectController.SetUIStatus(false);
        }
    }

    private bool IsEquipNon()
    {
        // True only when equipment list 0 and the equip-ball list are both empty.
        return DataPort.equip.GetUserEquipList(0).Count == 0 && DataPort.item.GetAllEquipBalls().Count == 0;
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
    }

    /// <summary>
    /// Same reset as UpdateUI without equipment; UpdateSliderExp zeroes the bars for null Data, and
    /// orgEquip keeps its last value, so the selector still filters by that piece's type.
    /// </summary>
    public override void UpdateUINull()
    {
        base.UpdateUINull();
        oriPosition = -1;
        listMaterial.Clear();
        currentSelectNum = 0;
        UpdateSliderExp(Data, listMaterial);
        UpdateUISelectNum(currentSelectNum);
        SetEquipNon();
        UpdateSelectUI();
    }

    /// <summary>
    /// Recomputes the whole preview from the current equipment and materials; it sets ueCopy and
    /// goldCost, which the upgrade call later uses.
    /// </summary>
    private void UpdateSliderExp(User_equip ue, List<EquipMaterialCellVo> listCommonData)
    {
        // No equipment: empty bars and a 0/0 counter, with level and property texts left
        // unchanged.
        if (ue == null)
        {
            sliderExp.value = 0;
            sliderAddExp.value = 0;
            txt_exp.text = "E:0/0";
            return;
        }

        txtsLv[0].text = "L" + data.lv;

        // 添加装备的总经验。
        float totalAddExp = 0;

        int currentLv = ue.lv;
        // 当前的装备。
        ueCopy = ue.Copy();

        // 添加材料的个数。
        int addCommonCellNum = 0;

        // Same weighting as BeforeAddEquip: type 0 adds own exp plus bonus-scaled base exp, type 1
        // scales own exp.
        foreach (EquipMaterialCellVo v in listCommonData)
        {
            float exStrengthenPartPerc = 1;
            var stren = v.commonCellData.originData as IEquipStrengthenable;
            exStrengthenPartPerc = stren.EquipStrengthenPartType == EquipStrengthenableType.COMMON || stren.EquipStrengthenPartType == ue.EquipStrengthenPartType ? stren.EquipStrengthenPartExpEx : 1;
            // 按比例。
            if (stren.EquipStrengthenType == 0)
            {
                totalAddExp += (stren.EquipStrengthenExp + 1f * stren.EquipStrengthenBaseExp * exStrengthenPartPerc);
            }
            // 按固定值。
            else if (stren.EquipStrengthenType == 1)
            {
                totalAddExp += (1f * exStrengthenPartPerc * stren.EquipStrengthenExp);
            }
        }

        if (totalAddExp > 0)
        {
            fx_top.gameObject.SetActive(true);
        }
        else
        {
            fx_top.gameObject.SetActive(false);
        }


        // 突破等级。
        var baseEquipRise = DataPort.equip.ListBaseEquipRise.Find(d => d.lv == ue.riselv);
        // Cap from the rise tier; the level walk below never goes past it.
        int maxLv = baseEquipRise.max;
        // 是否增加。
        bool isMax = false;

        // 现有的经验值。
        var equipExp = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == ue.lv);
        // 升了多少级。
        int addLv = 0;
        // 得到当前的最大值（包含突破的最大值限制）。
        #region 得到现在的最大经验，等级和添加的经验.
        if (ueCopy.lv >= maxLv)
        {
            // Already at the cap: bars keep their values and the text block at the end is skipped.
            isMax = true;
        }
        else
        {
            // 当前经验值加总经验值超出现在的等级，需要计算增加等级与经验.
            int exp = (int)totalAddExp;
            // Same level walk as BeforeAddEquip, here applied to ueCopy and also driving the bars.
            while (true)
            {
                var gg = equipExp.exp - ueCopy.exp;
                var newExp = exp - gg;
                if (newExp >= 0)
                {
                    var baseEquipRiseT = DataPort.equip.ListBaseEquipRise.Find(d => d.lv == ueCopy.riselv);
                    // The next level would reach the tier cap, so the preview is pinned to the cap
                    // with the exp of the starting level's requirement and the "m" label.
                    if (ueCopy.lv + 1 >= baseEquipRiseT.max)
                    {
                        ueCopy.exp = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == ue.lv).exp;
                        ueCopy.lv = baseEquipRiseT.max;
                        txt_exp.text = "m";
                        // 显示最大。
                        if (addCommonCellNum >= 1)
                        {
                            sliderAddExp.value = 1;
                            sliderExp.value = 0;
                        }
                        else
                        {
                            sliderAddExp.value = 1 - sliderExp.value;
                        }
                        isMax = true;
                        break;
                    }

                    ueCopy.lv++;
                    // One more level gained; the bar logic above and below depends on this count.
                    addCommonCellNum++;
                    ueCopy.exp = 0;
                    exp -= gg;
                    // Clamps the preview to the cap with that level's full experience requirement.
                    if (ueCopy.lv > maxLv)
                    {
                        equipExp = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == maxLv);
                        ueCopy.lv = maxLv;
                        ueCopy.exp = equipExp.exp;
                        break;
                    }

                    if (ueCopy.lv == maxLv)
                    {
                        ueCopy.lv = maxLv;
                    }
                    else
                    {
                        equipExp = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == ueCopy.lv);
                    }
                }
                else
                {
                    // Leftover experience stays at the reached level.
                    ueCopy.exp += exp;                    
                    break;
                }
            }
            #endregion
        }

        // 当前的装备属性（现在的装备属性）。
        Property extra = Data.BaseProperty;
        // 字典。
        Dictionary<string, string> dicE_property = extra.ToDictionary();

        // 达到最大等级。
        if (ueCopy.lv >= DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_LV_MAX, 0))
        {
            // Preview at or beyond the configured global max level.
            txtsLv[1].text = "L" + ueCopy.lv;

            // Uses the table row for the preview level; if there is none, the row for the
            // configured max level is used.
            var equipExp1 = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == ueCopy.lv);
            // 如果等级为99按照习惯策划表不再增加99级。（习惯导致的）。
            if (equipExp1 == null)
            {
                equipExp1 = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_LV_MAX, 0));
            }            
            // goldCost is taken from that row and later multiplied by the upgrade count.
            goldCost = equipExp1.gold;
            txtGoldLvUp.text = goldCost.ToString("N0");

            
            Dictionary<string, string> dicUeCopyProperty = ueCopy.BaseProperty.ToDictionary();

            // Arrays are sized from their own dictionaries but filled using ueCopy's keys, reading
            // the current value by the same key, so both property sets need matching keys.
            string[] str0 = new string[dicE_property.Keys.Count];
            string[] str1 = new string[dicUeCopyProperty.Keys.Count];

            int i = 0;
            foreach (var k in dicUeCopyProperty.Keys)
            {
                str0[i] = k + ": " + dicE_property[k];
                str1[i] = k + ": " + dicUeCopyProperty[k];
                i++;
            }

            txtsPropertyLvUp[0].text = string.Join("\n", str0);
            txtsPropertyLvUp[1].text = string.Join("\n", str1);
        }
        else
        {
            // With no materials the panel previews one level ahead, e.g. level 5 shows 6, and the
            // gold text reads 0.
            User_equip ueNext = ueCopy.Copy();

            if (listCommonData.Count == 0)
            {
                ueNext.lv += 1;
            }

            txtsLv[1].text = "L" + ueNext.lv;                        

            Base_equip_lv eew = data.BaseEquipLv;
            var ggnExp = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == ueNext.lv);
            // goldCost comes from the displayed preview level's row, e.g. with materials reaching
            // level 7 the level-7 gold is used.
            goldCost = ggnExp.gold;

            if (listCommonData.Count != 0)
            {
                txtGoldLvUp.text = goldCost.ToString("N0");
            }
            else
            {
                txtGoldLvUp.text = "0";
            }            

            extra = ueNext.BaseProperty;
            Dictionary<string, string> dic = extra.ToDictionary();
            
            
            // Current-property keys index the preview dictionary, so both must hold the same keys.
            string[] str0 = new string[dicE_property.Keys.Count];
            string[] str1 = new string[dicE_property.Keys.Count];

            int i = 0;
            foreach (var k in dicE_property.Keys)
            {
                str0[i] = k + ": " + dicE_property[k];
                str1[i] = k + ": " + dic[k];
                i++;
            }
            txtsPropertyLvUp[0].text = string.Join("\n", str0);
            txtsPropertyLvUp[1].text = string.Join("\n", str1);
        }

        // Not capped: if levels were gained the base bar empties and the added bar shows progress
        // into the new level; otherwise level 5 at 30/100 with 40 added gives bars 0.3 and 0.4 and
        // the text "E:70/100".
        if (!isMax)
        {
            equipExp = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == ueCopy.lv);
            if (ueCopy.lv > Data.lv)
            {
                sliderExp.value = 0;
                sliderAddExp.value = 1f * ueCopy.exp / equipExp.exp;
            }
            else
            {
                sliderExp.value = 1f * Data.exp / equipExp.exp;
                sliderAddExp.value = totalAddExp / equipExp.exp;
            }
            txt_exp.text = "E:" + ueCopy.exp + "/" + equipExp.exp;
        }
    }

    /// <summary>
    /// Used during the animation to refresh the preview level and the right-hand property column
    /// for a level; at or past EQUIP_LV_MAX nothing changes.
    /// </summary>
    private void SetNextEquipProperty(User_equip nextEquip)
    {
        // 当前的装备属性（现在的装备属性）。
        Property extra = Data.BaseProperty;
        // 字典。
        Dictionary<string, string> dicE_property = extra.ToDictionary();

        // 达到最大等级。
        if (nextEquip.lv >= DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_LV_MAX, 0))
        {
        }
        else
        {
            // Only index 1 of the level and property texts is written here; the current column
            // keeps what UpdateSliderExp set.
            txtsLv[1].text = "L" + nextEquip.lv;

            // 属性进阶。

            Base_equip_lv eew = data.BaseEquipLv;

            extra = nextEquip.BaseProperty;
            
            Dictionary<string, string> dicNextEquipP = nextEquip.BaseProperty.ToDictionary();

            string[] str0 = new string[dicE_property.Keys.Count];
            string[] str1 = new string[dicE_property.Keys.Count];

            int i = 0;
            foreach (var k in dicE_property.Keys)
            {
                str0[i] = k + ": " + dicE_property[k];
                str1[i] = k + ": " + dicNextEquipP[k];
                i++;
            }
            txtsPropertyLvUp[1].text = string.Join("\n", str1);
        }
    }

    /// <summary>
    /// 更新选择材料的数量
    /// </summary>
    /// <param name="currentSelectNum"></param>
    private void UpdateUISelectNum(int currentSelectNum)
    {
        // While maxSelectNum stays at its initial -1, the counter text is left as it is.
        if (maxSelectNum != -1)
        {
            txt_strengthMaterialNum.text = Language.Get(12017) + "：" + currentSelectNum + "/" + maxSelectNum;
        }
    }

    /// <summary>
    /// 更新选择界面的UI
    /// </summary>
    private void UpdateSelectUI()
    {


        // Filters the material list by the snapshot's equipment type, or -1 when no piece has been
        // shown.
        if (orgEquip != null)
        {
            // 更新装备类型。
            equipsSelectController.ClearAndUpdate(orgEquip.BaseEquip.type);
        }
        else
        {
            equipsSelectController.ClearAndUpdate(-1);
        }
        // Hands the same limit to the selector that the counter text shows.
        equipsSelectController.limitNum = maxSelectNum;
    }

    private void OnEquipListDidHide()
    {
        // Reloads the equipment at the remembered slot with the same career and type.
        Data = DataPort.equip.GetUserEquipList(oriPosition, data.BaseEquip.career, data.BaseEquip.type);
    }

    /// <summary>
    /// Server time of the last accepted click on OnEquipLvUpClick, used as a throttle.
    /// </summary>
    private int currTime = 0;

    /// <summary>v1.升级接口. 强化装备（由于是集成型，可能出现把达到最大某阶段的装备扔进去的情况，做一个判定）</summary>
    public void OnEquipLvUpClick(int time)
    {
        // Clicks less than one server-time unit after the last accepted one are ignored.
        if ((Singleton.Instance.curServerTime - currTime) < 1)
            return;

        currTime = Singleton.Instance.curServerTime;

        // Any equipment material of quality 3 or higher needs confirmation first; item materials
        // never prompt.
        bool isDialærShow = false;
        foreach (EquipMaterialCellVo i in listMaterial)
        {
            User_equip ue = i.commonCellData.originData as User_equip;
            if (ue != null)
            {
                if (ue.BaseEquip.quality >= 3)
                {
                    isDialærShow = true;
                    break;
                }
            }
        }
        if (isDialærShow)
        {
            TipDialogVo td = new TipDialogVo();
            td.content = Language.Get(12018);
            td.enterContent = Language.Get(12019);
            td.isAnswer = true;
            // The upgrade runs only if the player confirms the dialog.
            td.onEnter = delegate ()
            {
                EquipLvUpClickCallForApply(time);
            };
            DataPort.tip.ViewDialog(td);
            return;
        }
        EquipLvUpClickCallForApply(time);
    }
    /// <summary>
    /// Second throttle on curTime, where -1 means it has never run; it is stamped before the checks
    /// below, so a rejected attempt also starts the window.
    /// </summary>
    private void EquipLvUpClickCallForApply(int time = 1)
    {
        if (curTime != -1)
        {
            if ((Singleton.Instance.curServerTime - curTime) < 1)
                return;
        }
        curTime = Singleton.Instance.curServerTime;

        int cashSys = DataPort.user.Role.lv * 2;

        // Nothing is sent without equipment.
        if (data == null)
        {
            DataPort.tip.ViewSys(Language.Get(12020), false);
            return;
        }

        // Price is the preview's goldCost times the upgrade count, e.g. 1,200 × 1 needs at least
        // 1,200 gold.
        Decimal coin = DataPort.user.data.gold;
        int price = goldCost * time;
        if (coin < price)
        {
            DataPort.tip.ViewSys(Language.Get(12013), false);
            return;
        }

        // An upgrade with no materials is refused.
        if (listMaterial.Count == 0)
        {
            DataPort.tip.ViewSys(Language.Get(12022), false);
            return;
        }
        int oldLv = data.lv;
        // Snapshot before the server changes the equipment; the success panel shows it as the
        // previous state.
        User_equip uEquipOri = data.Copy();

        // 送给后台的json信息。
        JsonData json = new JsonData();
        // The request body must be a JSON object before its keys are assigned.
        json.SetJsonType(JsonType.Object);
        json["id"] = data.id;
        json["num"] = time;// // 升级的次数，默认1次

        List<User_equip> uEquipsOri = new List<User_equip>();
        List<User_equip> uEquips = DataPort.equip.GetUserEquipList(Data.position);
        int roleLv = DataPort.user.GetUser().lv;
        // Master tracking needs all six slots filled and the feature open at the role level; e.g.
        // lowest strengthen level 23 with EQUIP_MASTER_DATA 10 gives old level 2.
        if (uEquips.Count == 6 &&
            DataPort.equipMaster.IsLvOpen(roleLv))
        {
            isMaster = true;
            oldStrengthenLv = DataPort.equipMaster.GetLowStrengthenEquipLv(uEquips, roleLv) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 1);
            if (oldStrengthenLv == -1)
            {
                // A result of -1 turns the master check off.
                isMaster = false;
            }

            foreach (User_equip u in uEquips)
            {
                uEquipsOri.Add(u.Copy());
            }
        }


        List<string> selectMaterialIdList = new List<string>();

        List<User_equip> ues = new List<User_equip>();

        Dictionary<string, int> dicItem = new Dictionary<string, int>();
        Dictionary<string, int> dicEquip = new Dictionary<string, int>();

        // Groups materials by count: equipment by its own id, items by their base item id, so
        // repeats raise the count.
        listMaterial.ForEach(
            delegate (EquipMaterialCellVo d)
            {
                object oo = d.commonCellData.originData;
                if (oo is User_equip)
                {
                    User_equip ue1 = (User_equip)oo;
                    string k1 = ue1.id.ToString();
                    if (!dicEquip.ContainsKey(k1))
                    {
                        dicEquip.Add(k1, 1);
                    }
                    else
                    {
                        int vvv = dicEquip[k1];
                        vvv++;
                        dicEquip[k1] = vvv;
                    }
                    ues.Add(ue1);
                }
                else if (oo is User_item)
                {
                    User_item ui1 = (User_item)oo;
                    string k1 = ui1.BaseItem.id.ToString();
                    if (!dicItem.ContainsKey(k1))
                    {
                        dicItem.Add(k1, 1);
                    }
                    else
                    {
                        int vvv = dicItem[k1];
                        vvv++;
                        dicItem[k1] = vvv;
                    }
                }
            }
        );

        // Gems on equipment being used as material are kept for the confirm panel after the
        // animation.
        callBackGems = DataPort.gem.GetUserGemByEquips(ues);
        callBackShowGems = false;
        if (callBackGems.Count > 0)
        {
            callBackShowGems = true;
        }
        // Builds "id:count" pairs joined by commas and drops the trailing comma, e.g.
        // "101:1,102:1".
        if (dicEquip.Count > 0)
        {
            string addGoods = string.Empty;
            foreach (string k in dicEquip.Keys)
            {
                addGoods += k + ":" + dicEquip[k].ToString() + ",";
            }
            addGoods = addGoods.Substring(0, addGoods.Length - 1);
            json["stuffid"] = addGoods;// //材料装备序列id
        }
        // Item entries carry an "i_" prefix, e.g. three of item 500 give "i_500:3".
        if (dicItem.Count > 0)
        {
            string addGoodsNum = string.Empty;
            foreach (string k in dicItem.Keys)
            {
                addGoodsNum += ("i_" + k + ":" + dicItem[k].ToString()) + ",";
            }
            addGoodsNum = addGoodsNum.Substring(0, addGoodsNum.Length - 1);
            json["useid"] = addGoodsNum;// //材料道具id
        }

        // 调用接口。
        
        apiOrgEquip = orgEquip.Copy();
        // apiOrgEquip is the start state and apiEquipCopy the previewed target for the animation;
        // both are copies so later previews cannot change them mid-animation.
        apiEquipCopy = ueCopy.Copy();
        SocketController.api("Equip.UpdateLv", json,
            delegate (JsonData jsonData)
            {
                // Requirement rows for the start level and the target level.
                Base_equip_exp equipExp = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == apiOrgEquip.lv);
                Base_equip_exp equipExpNext = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == apiEquipCopy.lv);
                // Resets the bars to the pre-upgrade fraction before the animation plays.
                sliderExp.value = 1f * apiOrgEquip.exp / equipExp.exp;
                sliderAddExp.value = 0f;

                User_equip expUe = apiOrgEquip.Copy();
                SetNextEquipProperty(expUe);

                // Animates from the start level and exp toward the preview's level and exp.
                expProg.SetData(apiOrgEquip.lv, apiOrgEquip.exp, equipExp.exp, apiEquipCopy.exp, apiEquipCopy.lv);
                // Handlers are set only once; they read the api* fields, so every later upgrade
                // animates its own values.
                if (expProg.OnLevelUp == null)
                {
                    // On each level reached, the animation's total becomes that level's
                    // requirement and the property preview moves to that level.
                    expProg.OnLevelUp = delegate (int lvc)
                    {
                        User_equip uec = apiEquipCopy.Copy();
                        uec.lv = lvc;
                        equipExpNext = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == lvc);
                        expProg._curExpTotal = equipExpNext.exp;
                        SetNextEquipProperty(uec);

                    };
                }
                if (expProg.OnProgress == null)
                {
                    // Updates only for levels at or above the start; the bar and text are clamped,
                    // e.g. 130 of 120 shows a full bar and "E:120/120".
                    expProg.OnProgress = delegate (int lvp, int exp, int expNet)
                    {
                        if (apiOrgEquip.lv <= lvp)
                        {
                            float v = 1f * exp / expNet;
                            if (v >= 1f)
                            {
                                v = 1f;
                            }
                            sliderExp.value = v;
                            txt_exp.text = "E:" + (exp >= expNet ? expNet : exp) + "/" + expNet;
                        }
                    };
                }

                // Input stays blocked during the animation and is unblocked in OnLevelComplete.
                DataPort.tip.ViewBlock();
                apiEquipOri = uEquipOri;
                apiJsonData = jsonData;
                apiRoleLv = roleLv;
                if (expProg.OnLevelComplete == null)
                {
                    // Runs once the animation finishes; willRise is false only when IsCanRiseEquip
                    // holds for the start state.
                    expProg.OnLevelComplete = delegate ()
                    {
                        DataPort.tip.ViewUnblock();
                        var willRise = true;
                        if (DataPort.equip.IsCanRiseEquip(apiOrgEquip))
                        {
                            willRise = false;
                        }
                        if (EquipsStrengthenController.Instance)
                        {
                            EquipsStrengthenController.Instance.UpdateCurrentPosition(willRise);
                        }
                        WeakTip.NextStep("XXOOa");
                        // 升级引导。
                        Teach.StepNext(TeachFuncTypeT.升级, -1);

                        // Shows the gems that were attached to the consumed equipment.
                        if (callBackShowGems)
                        {
                            TipStoneConfirmVo callBackVo = new TipStoneConfirmVo();
                            callBackVo.gemData = callBackGems;
                            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipStoneConfirm", ViewState.Show,callBackVo);
                        }


                        // Recomputes the master level from the equipment now in the slot; the
                        // success panel opens only if it rose.
                        if (isMaster)
                        {
                            Dictionary<string, object> dic = new Dictionary<string, object>();
                            List<User_equip> uEquips2 = DataPort.equip.GetUserEquipList(Data.position);                            
                            int nowStrengthenLv = DataPort.equipMaster.GetLowStrengthenEquipLv(uEquips2, apiRoleLv) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, 1);
                            newStrengthenLV = nowStrengthenLv;

                            if (newStrengthenLV - oldStrengthenLv > 0)
                            {
                                dic["master_type"] = 0;// 强化界面进入。
                                dic["career"] = Data.BaseEquip.career;
                                dic["equipMaster_oldLv"] = oldStrengthenLv;
                                dic["equipMaster_newLv"] = newStrengthenLV;
                                dic["user_equip_pre"] = apiEquipOri;
                                dic["user_equip"] = data;
                                dic["json"] = apiJsonData;
                                UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipUpLvSucceed", ViewState.Show, dic);
                            }
                        }
                    };
                }
                // Resets the counter text to 0, while listMaterial and currentSelectNum keep their
                // values here.
                UpdateUISelectNum(0);
                // Plays only after all handlers and the block are in place.
                expProg.Play();
                DarkTonic.MasterAudio.MasterAudio.PlaySound("EquipUpgrade");
                Teach.StepNext(-1, -1);
            }, true);
    }

    /// <summary>点击进阶回到强化的主要判断</summary>
    public void OnClickSwitchToRiseUpgrade()
    {
        // Asks the parent strengthen screen to switch with the rise flag set.
        if (EquipsStrengthenController.Instance != null)
        {
            EquipsStrengthenController.Instance.UpdateCurrentPosition(true);
        }
    }

    private void ImageLvUpCritNumHide()
    {
        // Hides the parent of the crit-number image, taking the whole crit display with it.
        imgLvUpCritNum.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Drops list and equipment references and clears the static Instance so it no longer points at
    /// a destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        if (listMaterial != null)
        {
            listMaterial.Clear();
            listMaterial = null;
        }
        orgEquip = null;
        ueCopy = null;
        apiOrgEquip = null;
        apiEquipCopy = null;
        Instance = null;
    }

}
