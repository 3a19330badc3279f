/*
 * The forge compose page lets the player fill up to HERO_STONE_LIMIT slots with hero stones and
 * send them to the server to be composed into an item of the next quality. The chosen stones are
 * CommonCell objects held in comCellsAddMat in slot order, each a child of the matching
 * consComCell container, with the matching btnsClearMat button shown. Stones are added through the
 * material picker or the one-key path and removed per slot, and each of these ends in
 * UpdateUIMatNumAndCoin. That method reads the first cell's quality to set the visible slot count,
 * coin cost, count text, reminder and target preview. A material quality q maps to index q+1 in
 * the GameConfig compose tables, capped at FORGE_COMPOSE_QUALITY_NUM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// 锻造-合成控制(此类管理锻造页-合成的内容)
public class ForgeComposeController : UIViewController
{
    /// <summary>
    /// Selected material cells in slot order: entry i must sit under consComCell[i] and pair with
    /// btnsClearMat[i], so any removal has to re-parent the cells that follow. The quality of entry
    /// 0 is read as the quality of the whole selection.
    /// </summary>
    private List<CommonCell> comCellsAddMat = new List<CommonCell>();
    [SerializeField]
    private Transform[] consComCell;
    [SerializeField]
    private Transform conTarComCell;
    [SerializeField]
    private GameObject[] btnsClearMat;
    [SerializeField]
    private Text txtMatNum;
    /// <summary>
    /// Preview cell for the composed result under conTarComCell. It is null when nothing is
    /// selected and is thrown away and rebuilt on every update.
    /// </summary>
    private CommonCell comCellTarget;
    [SerializeField]
    private Text txtCoin;
    [SerializeField]
    private Text txtReminder;
    /// <summary>
    /// Slot count shown when nothing is selected, and the upper index used when resetting the clear
    /// buttons and slot buttons.
    /// </summary>
    private const int HERO_STONE_LIMIT = 4;

    /// <summary>
    /// Each time the page is shown it returns to the empty state: default slot count, no materials,
    /// no preview.
    /// </summary>
    protected override void OnBeforeShow()
    {
        WeakTip.NextStep("ForgeCompose");
        base.OnBeforeShow();
        SetCommonCellNum(-1);
        UpdateUIClearAddMaterialCommonCell();
    }

    /// <summary>
    /// 清空材料信息内容
    /// </summary>
    private void UpdateUIClearAddMaterialCommonCell()
    {
        // Every cell is cleared before the list drops its references further down, so no placed
        // cell is left behind in a slot.
        foreach (CommonCell cc in comCellsAddMat)
        {
            cc.Clear();
        }

        // 去除 点击清除材料的图片
        foreach (var btnClear in btnsClearMat)
        {
            btnClear.SetActive(false);
        }

        // 设置点击框可用
        foreach (var containerCom in consComCell)
        {
            containerCom.GetComponent<Button>().enabled = true;
        }
        comCellsAddMat.Clear();

        if (comCellTarget != null)
        {
            comCellTarget.Clear();
        }
        comCellTarget = null;

        txtReminder.text = Language.Get(32001);
        txtCoin.text = 0.ToString();
        // With nothing selected the count reads a red zero against the default limit.
        txtMatNum.text = Language.Get(32002) + ":" + " <color='#FF0000FF'>0</color>/" + HERO_STONE_LIMIT;
    }

    /// <summary>
    /// 设置消耗图标数量
    /// </summary>
    /// <param name="quality">材料品质</param>
    private void SetCommonCellNum(int quality)
    {
        // Example: material quality 1 maps to index 2, so FORGE_COMPOSE_QUALITY_MAT_NUM[2] slots
        // are shown. Quality -1 marks the empty state and bypasses the table in favour of
        // HERO_STONE_LIMIT.
        int targetQulity = GetTargetQualityCount(quality);
        //根据目标品质确定合成材料数量
        int CanComNumWithQuquty = quality == -1 ? HERO_STONE_LIMIT : GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[targetQulity];

        // Slots below the count are shown and the rest hidden; with a count of 3 and four
        // containers, slots 0 to 2 show and slot 3 hides.
        for (int i = 0; i < consComCell.Length; i++)
        {
            if (i < CanComNumWithQuquty)
            {
                consComCell[i].gameObject.SetActive(true);
            }
            else
            {
                consComCell[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 设置当前所需英雄石数量，金贝消耗
    /// </summary>
    private void UpdateUIMatNumAndCoin()
    {
        #region 设置数量图标
        // Slot visibility follows the first selected material's quality, or the default count when
        // the selection is empty.
        if (comCellsAddMat.Count > 0)
        {
            int matQuality = (comCellsAddMat[0].Data.originData as User_pet).BasePet.quality;
            SetCommonCellNum(matQuality);
        }
        else
        {
            SetCommonCellNum(-1);
        }
        #endregion

        #region 设置金贝、材料数、目标预览
        int matCount = comCellsAddMat.Count;
        if (comCellsAddMat.Count > 0)
        {
            int quality = (comCellsAddMat[0].Data.originData as User_pet).BasePet.quality;
            this.txtCoin.text = GameConfig.FORGE_COMPOSE_COIN_COST[GetTargetQualityCount(quality)].ToString("N0");

            //所允许的英雄品质（比当前所选英雄品质高即可）
            int qualityIndex = GetTargetQualityCount(quality);

            //当前品质合成所需硕石数量
            int needCount = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[qualityIndex];

            // The current count turns red while it is below the amount needed. For example, 2 of 3
            // shows a red 2 and then "/3", while 3 of 3 shows plain text.
            string strTargetCount = matCount >= needCount ? matCount.ToString() : "<color='#FF0000FF'>" + matCount.ToString() + "</color>";
            txtMatNum.text = Language.Get(32002) + ": " + strTargetCount + "/";
            txtMatNum.text += needCount.ToString();

            // The reminder names the target quality, whose index is clamped by dquality so it
            // stays within the quality names.
            txtReminder.text = Language.Get(32003, new string[] { Number2String.QUALITY[dquality(qualityIndex)] });

            // The preview is rebuilt from scratch on each update, so a change of material quality
            // is always reflected.
            if (comCellTarget != null)
            {
                comCellTarget.Clear();
            }
            comCellTarget = null;
            CommonCellData vo = new CommonCellData();

            //预览区不出现梦幻级别，直接填入目标品质即可
            vo.quality = dquality(qualityIndex);
            vo.fragment = true;
            comCellTarget = CommonCell.Create(conTarComCell);
            comCellTarget.Data = vo;
            // The preview is display-only: its component is disabled and the default background is
            // turned off.
            comCellTarget.enabled = false;
            comCellTarget.setDefaultBg(false);
        }
        else
        {
            this.txtCoin.text = "0";
            txtReminder.text = Language.Get(32001);
            string strTargetCount = "<color='#FF0000FF'>" + matCount.ToString() + "</color>";
            txtMatNum.text = Language.Get(32002) + ": " + strTargetCount + "/";

            txtMatNum.text += HERO_STONE_LIMIT.ToString();

            if (comCellTarget != null)
            {
                comCellTarget.Clear();
            }
            comCellTarget = null;
        }
        #endregion
    }
    /// <summary>
    /// Clamps a target index to FORGE_COMPOSE_QUALITY_NUM - 1. If that constant were 6, an index of
    /// 6 would become 5, while 3 would stay 3.
    /// </summary>
    int dquality(int q) {
        if (q >= GameConfig.FORGE_COMPOSE_QUALITY_NUM - 1)
        {
            q = GameConfig.FORGE_COMPOSE_QUALITY_NUM - 1;
        }
        return q;
    }

    /// <summary>
    /// 清除合成材料，第idx个材料格子置空
    /// </summary>
    /// <param name="idx"></param>
    public void OnClickClearMat(int idx)
    {
        // Removes the cell at idx, then moves each remaining cell back under the container of its
        // new index. For example, removing slot 1 of three moves the former slot-2 cell into
        // container 1; sibling index 2 matches the layer used when cells are created.
        this.comCellsAddMat[idx].Clear();
        this.comCellsAddMat.RemoveAt(idx);

        int count = 0;
        for (int i = 0; i < comCellsAddMat.Count; i++)
        {
            this.comCellsAddMat[i].transform.parent = this.consComCell[i];
            this.comCellsAddMat[i].transform.localPosition = Vector3.zero;
            // 设置对象序列中的位置	
            this.comCellsAddMat[i].transform.SetSiblingIndex(2);
            count++;
        }

        // Every slot from the new count up to HERO_STONE_LIMIT hides its clear button and
        // re-enables its button, so freed slots can be clicked again to add material.
        for (; count < HERO_STONE_LIMIT; count++)
        {
            this.btnsClearMat[count].SetActive(false);
            this.consComCell[count].GetComponent<Button>().enabled = true;
        }

        this.UpdateUIMatNumAndCoin();
    }

    /// <summary>
    /// 获取能够被合成的品质的个数
    /// </summary>
    /// <returns></returns>
    private int GetCanComQualityCount()
    {
        // Counts the qualities whose compose material count in the table is above zero.
        int count = 0;
        foreach (int num in GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM)
        {
            if (num > 0)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 当前品质
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    private int GetTargetQualityCount(int quality)
    {
        // Maps a material quality to its target table index: quality + 1, capped at
        // FORGE_COMPOSE_QUALITY_NUM. If that constant were 6, quality 2 would give 3, and quality
        // 6 or 9 would give 6. Callers index the compose tables with this value.
        int count = 0;
        if (quality >= GameConfig.FORGE_COMPOSE_QUALITY_NUM)
        {
            count = GameConfig.FORGE_COMPOSE_QUALITY_NUM;
        }
        else
        {
            count = quality + 1;
        }
        return count;
    }

    /// <summary>
    /// 添加锻造所需英雄石素材
    /// </summary>
    public void OnClickAddMat()
    {
        List<User_pet> userPetList;

        //图鉴卡片数  
        int hero_stone_limit = HERO_STONE_LIMIT;
        // When material is already placed, the limit becomes the needed count for the next
        // quality, and a full selection is rejected with a tip.
        if (comCellsAddMat.Count > 0)
        {
            int quality = comCellsAddMat[0].Data.quality;
            int targetCount = GetTargetQualityCount(quality);
            hero_stone_limit = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[targetCount];

            if (comCellsAddMat.Count >= hero_stone_limit)
            {
                DataPort.tip.ViewSys(Language.Get(32004));
                return;
            }

            userPetList = DataPort.pet.GetUserPetsWithQuality(comCellsAddMat[0].Data.quality);

            // Sums, across pets of this quality, the cards left after subtracting the copies
            // already placed in slots. A sum of zero means nothing more of this quality can be
            // added.
            int count = 0;
            List<User_pet> tList = new List<User_pet>();
            foreach (User_pet pet in userPetList)
            {
                int num = pet.card - this.GetNumInMat(pet.pid);
                if (num > 0)
                {
                    User_pet tpet = pet.Copy();
                    tpet.card = num;
                    count += tpet.card;
                    tList.Add(tpet);
                }
            }

            if (count <= 0)
            {
                DataPort.tip.ViewSys(Language.Get(32005));
                return;
            }
        }
        else
        {
            userPetList = DataPort.pet.GetAllUserPet();
            // With nothing placed, only pets whose own quality has a positive material count in
            // the table are offered.
            userPetList = userPetList.FindAll(x => GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[x.BasePet.quality] > 0);
        }

        // Sorted by ascending quality, so the picker lists lower qualities first.
        userPetList.Sort(delegate(User_pet x, User_pet y)
        {
            return x.BasePet.quality.CompareTo(y.BasePet.quality);
        });

        // 转为CommonCellData
        List<CommonCellData> allMatList = new List<CommonCellData>();
        for (int i = 0; i < userPetList.Count; ++i)
        {
            // Role entries, quality 5 and pets with no cards are left out. Each offered entry
            // carries the pet in originData, and that reference later identifies the chosen stone.
            if(userPetList[i].IsRole() || userPetList[i].BasePet.quality == 5)
            {
                continue;
            }
            if (userPetList[i].card > 0)
            {
                CommonCellData cc = new CommonCellData(userPetList[i].BasePet, userPetList[i].card);
                cc.fragment = true;
                cc.originData = userPetList[i];
                allMatList.Add(cc);
            }
        }
        // Every placed cell lowers by one the num of the entry with the same originData reference,
        // so the picker shows how many of each are still free.
        for (int i = 0; i < comCellsAddMat.Count; ++i)
        {
            CommonCell vo = comCellsAddMat[i];
            CommonCellData cellData = allMatList.Find(x => vo.Data.originData == x.originData);
            if (cellData != null)
            {
                cellData.num -= 1;
            }
        }

        // Thai and English use a wider column of 150 and a vertical list; other languages use 120.
        var col = 120;
        bool listVertical = false;
        if (LanguageConfig.ID == LanguageType.Thai)
        {
            col = 150;
            listVertical = true;
        }
        else if (LanguageConfig.ID == LanguageType.English)
        {
            col = 150;
            listVertical = true;
        }
        TipMaterialData tmd = new TipMaterialData(Language.Get(32006), allMatList, null, 120, col, listVertical);
        // After one material is clicked, the picker only lets materials of that same quality
        // through, which keeps a single quality per composition.
        tmd.OnMaterialClickFilter = (d) =>
        {
            int quality = d.quality;
            return delegate(CommonCellData x)
            {
                return x.quality == quality;
            };
        };
        // Example: the clicked quality's target needs 4 and 1 is already placed, so at most 3 more
        // can be picked.
        tmd.OnMaterialClickSelectedLimitNum = (d) =>
        {
            int targetCount = GetTargetQualityCount(d.quality);
            //向所打开的tip传入当前已经所选品质英雄的数量，以便修改限制数量
            return GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[targetCount] - comCellsAddMat.Count;
        };

        // Picked cells are appended starting at the current count; with two already placed, the
        // first pick goes into slot 2. The picker limit passed in is hero_stone_limit minus the
        // number placed.
        DataPort.tip.ViewMaterial((List<CommonCellData> ls) =>
        {
            int startIdx = comCellsAddMat.Count;
            for (int i = 0; i < ls.Count; ++i)
            {
                btnsClearMat[startIdx + i].SetActive(true);
                CommonCell cell = CommonCell.Create(consComCell[startIdx + i]);
                consComCell[startIdx + i].GetComponent<Button>().enabled = false;
                cell.transform.SetSiblingIndex(2);
                cell.Data = ls[i];
                comCellsAddMat.Add(cell);
            }
            this.UpdateUIMatNumAndCoin();
        }, hero_stone_limit - comCellsAddMat.Count, tmd);
    }

    /// <summary>
    /// Counts the placed cells whose pet pid equals pid, meaning how many of that pet's cards are
    /// already in slots.
    /// </summary>
    private int GetNumInMat(int pid)
    {
        int num = 0;
        this.comCellsAddMat.ForEach(delegate(CommonCell d)
        {
            int tpid = (d.Data.originData as User_pet).pid;
            if (tpid == pid)
            {
                num++;
            }
        }
        );
        return num;
    }

    private List<User_pet> GetChooseListUserPet(int qulity)
    {
        List<User_pet> userPetList = DataPort.pet.GetAllUserPet();
        userPetList = userPetList.FindAll(x => x.card > 0 && GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[x.BasePet.quality] > 0);
        userPetList.Sort(delegate(User_pet x, User_pet y)
        {
            return x.BasePet.quality.CompareTo(y.BasePet.quality);
        });

        int hero_stone_limit = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[qulity + 1];

        int totalCard = 0;

        userPetList.ForEach(delegate(User_pet d)
        {
            totalCard += d.card;
        }
        );

        if (totalCard < hero_stone_limit - comCellsAddMat.Count)
        {

        }

        return null;
    }

    /// <summary>
    /// 一键添加锻造所需英雄石
    /// </summary>
    public void OnClickOneKeyAddMat()
    {
        //图鉴卡片数
        int hero_stone_limit;
        User_pet delUserPet = null;
        int id = 0;
        List<User_pet> all_user_pet = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole()|| d.BasePet.quality == 5);
        // Keeps pets that have cards and whose quality has a positive material count, sorted
        // lowest quality first.
        all_user_pet = all_user_pet.FindAll(x => x.card > 0 && GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[x.BasePet.quality] > 0);
        all_user_pet.Sort(delegate(User_pet x, User_pet y)
        {
            return x.BasePet.quality.CompareTo(y.BasePet.quality);
        });
        // With a partial selection, one-key only fills the free slots, using same-quality stones
        // that are not yet placed.
        if (comCellsAddMat.Count > 0)
        {
            int findQuality = (comCellsAddMat[0].Data.originData as User_pet).BasePet.quality;

            List<User_pet> tList = new List<User_pet>();
            all_user_pet.ForEach(delegate(User_pet d)
            {
                int num = d.card - GetNumInMat(d.pid);
                if (num > 0)
                {
                    // The reduced count is written into a copy, so the stored entry keeps its real count.
                    User_pet tpet = d.Copy();
                    tpet.card = num;
                    tList.Add(tpet);
                }
            });

            // The limit here is read at findQuality + 1 directly, without the cap applied by
            // GetTargetQualityCount.
            hero_stone_limit = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[findQuality + 1];

            all_user_pet = tList.FindAll(x => !x.IsRole() && x.BasePet.quality == findQuality && x.card > 0);

            int totalCard = 0;
            all_user_pet.ForEach(delegate(User_pet d)
            {
                totalCard += d.card;
            }
            );
            // If the spare cards cannot fill every free slot, nothing is added. For example,
            // needing 4 with 1 placed and only 2 spare cards shows the tip and stops.
            if (totalCard < hero_stone_limit - comCellsAddMat.Count)
            {
                DataPort.tip.ViewSys(Language.Get(32007));
                return;
            }
            id = comCellsAddMat.Count;
            // id starts at the current count, so new cells fill the next free slots. Each card
            // copy becomes its own cell with num 1 until the limit is reached, and the scan stops
            // at the first pet of a different quality.
            for (int i = 0; i < all_user_pet.Count && (id < hero_stone_limit); i++)
            {
                delUserPet = all_user_pet[i];
                if (delUserPet.IsRole())
                {
                }
                else if (delUserPet.BasePet.quality == findQuality)
                {
                    for (int j = 0; (j < delUserPet.card) && (id < hero_stone_limit); id++, j++)
                    {
                        CommonCellData celldata = new CommonCellData(delUserPet.BasePet, 0);
                        celldata.num = 1;
                        celldata.fragment = true;
                        celldata.originData = delUserPet;
                        celldata.hideNum = true;

                        CommonCell vo = CommonCell.Create(consComCell[id]);
                        vo.Data = celldata;
                        vo.transform.SetSiblingIndex(2);
                        consComCell[id].GetComponent<Button>().enabled = false;
                        this.comCellsAddMat.Add(vo);
                        this.btnsClearMat[id].SetActive(true);
                    }
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            // With nothing placed, the slots are reset, then the code searches upward from the
            // lowest owned quality for the first quality whose total cards reach the needed count.
            if (all_user_pet.Count > 0)
            {
                this.UpdateUIClearAddMaterialCommonCell();
                id = 0;
                int findQuality = all_user_pet[0].BasePet.quality;
                List<User_pet> tpluserpet = null;
                hero_stone_limit = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[findQuality + 1];
                int tstart = findQuality;
                // The search stops before the last two table entries. For example, if quality 1
                // has 3 cards but needs 4, it moves on; if quality 2 then has 5 cards against a
                // need of 4, it picks quality 2.
                while (tstart < GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM.Length - 2)
                {
                    int totalNum = 0;
                    int tneedNum = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[GetTargetQualityCount(tstart)];
                    all_user_pet.ForEach(delegate(User_pet d)
                    {
                        if (d.BasePet.quality == tstart)
                        {
                            totalNum += d.card;
                        }
                    });
                    if (totalNum >= tneedNum)
                    {
                        tpluserpet = all_user_pet.FindAll(d => d.BasePet.quality == tstart);
                        break;
                    }
                    tstart++;
                }
                // If no quality has enough cards, a tip is shown, and the slots stay in the reset
                // state.
                if (tpluserpet == null)
                {
                    DataPort.tip.ViewSys(Language.Get(32007));
                    return;
                }
                all_user_pet = tpluserpet;
                findQuality = tstart;
                hero_stone_limit = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[findQuality + 1];
                // Fills the slots from 0 in the same way as the partial path, one cell per card
                // copy.
                for (int i = 0; i < all_user_pet.Count && (id < hero_stone_limit); i++)
                {
                    delUserPet = all_user_pet[i];
                    if (delUserPet.IsRole())
                    {
                    }
                    else if (delUserPet.BasePet.quality == findQuality)
                    {
                        for (int j = 0; (j < delUserPet.card) && (id < hero_stone_limit); id++, j++)
                        {
                            CommonCellData celldata = new CommonCellData(delUserPet.BasePet, 0);
                            celldata.num = 1;
                            celldata.fragment = true;
                            celldata.originData = delUserPet;

                            CommonCell vo = CommonCell.Create(consComCell[id]);
                            vo.Data = celldata;
                            vo.transform.SetSiblingIndex(2);
                            consComCell[id].GetComponent<Button>().enabled = false;
                            this.comCellsAddMat.Add(vo);
                            this.btnsClearMat[id].SetActive(true);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        // Both paths end here so the count, cost and preview match the new slots.
        this.UpdateUIMatNumAndCoin();
    }

    public bool IsCostEnough()
    {
        // Gold must be strictly greater than the cost; equal gold counts as not enough.
        return this.Cost() < DataPort.user.GetUser().gold;
    }

    /// <summary>
    /// Reads slot 0, so at least one material has to be selected; OnClickCompose checks this first.
    /// </summary>
    public int Cost()
    {
        int matQuality = (comCellsAddMat[0].Data.originData as User_pet).BasePet.quality;
        int qualityIndex = GetTargetQualityCount(matQuality);
        return GameConfig.FORGE_COMPOSE_COIN_COST[qualityIndex];
    }

    /// <summary>
    /// 点击执行合成
    /// </summary>
    public void OnClickCompose()
    {
        // Checks run in order: empty selection, then gold, then whether the selected count reaches
        // the needed count.
        if (comCellsAddMat.Count == 0)
        {
            DataPort.tip.ViewSys(Language.Get(32008));
            return;
        }
        if (!IsCostEnough())
        {
            DataPort.tip.ViewSys(Language.Get(65));
            return;
        }

        int quality = (comCellsAddMat[0].Data.originData as User_pet).BasePet.quality;
        //所允许的英雄品质（比当前所选英雄品质高即可）
        int qualityIndex = GetTargetQualityCount(quality);
        int needCount = GameConfig.FORGE_COMPOSE_QUALITY_MAT_NUM[qualityIndex];
        if (comCellsAddMat.Count < needCount)
        {
            // The message shows the needed count together with the material's own quality name.
            DataPort.tip.ViewSys(Language.Get(32009, new string[] { needCount.ToString(), Number2String.QUALITY[quality] }));
            return;
        }
        // The ids of the first needCount selected pets are joined with commas into the "sub"
        // field.
        string[] userpets = new string[this.comCellsAddMat.Count];
        for (int i = 0; i < needCount; i++)
        {
            userpets[i] = (this.comCellsAddMat[i].Data.originData as User_pet).id.ToString();
        }

        LitJson.JsonData data = new LitJson.JsonData();
        data["sub"] = userpets.ToString(",");
        // On the server reply, the slots are reset, the rewards are shown and the UI is redrawn in
        // the empty state.
        SocketController.api("Composite.CompositeRes", data, delegate(LitJson.JsonData j)
        {
            this.UpdateUIClearAddMaterialCommonCell();

            DataPort.tip.ViewAwardList((string)j["addWards"]);

            this.UpdateUIMatNumAndCoin();
        }, true);
    }
}
