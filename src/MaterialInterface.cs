/*
 * Runs the material picker: a grid of candidate cells (Furnace_Material, pooled in materialList)
 * above a row of selected slots (selectList) that mirror topMaterialDataList. That list is the
 * caller's own instance, so every pick or removal changes the caller's selection directly, and
 * Back only has to hide the panel and run the caller's callback. Moving a candidate up (ItemUp)
 * appends it and lowers the candidate's count; clicking a slot (ItemDown) removes it and raises
 * the count back. For soul stones and bibles the first selection fixes _bComposite, whose
 * materialNum caps the slots and drives the greying of mismatched candidates; equipment uses
 * MaxNum and shows a luck total instead.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MaterialInterface : MonoBehaviour
{
    /// <summary>
    /// Selection cap for Equip; soul stones and bibles use _bComposite.materialNum instead.
    /// </summary>
    const int MaxNum = 4;
    [SerializeField]
    Furnace_Material perfab;
    [SerializeField]
    Transform vessel;
    [SerializeField]
    Text btntxt;
    [SerializeField]
    Image btnFont;

    /// <summary>
    /// Slot i shows topMaterialDataList[i], or null when the list is shorter; clicking a filled
    /// slot removes it.
    /// </summary>
    [SerializeField]
    List<ItemLayer> selectList = new List<ItemLayer>();

    /// <summary>
    /// Grows to the number of candidates during displayMaterials and is emptied in Back, so each
    /// opening builds fresh cells.
    /// </summary>
    List<Furnace_Material> materialList = new List<Furnace_Material>();

    [SerializeField]
    Text Txt_instructions;
    EnumType.DisplayType currentDisplayType;

    List<ItemData> topMaterialDataList;
    Action closeCall;

    /// <summary>
    /// Recipe looked up from a selected item's color; null means nothing is selected, which leaves
    /// every slot visible and the counter blank.
    /// </summary>
    Base_composite _bComposite;

    Coroutine coroutine;
    

    [SerializeField]
    Transform slowMovingTrans;
    CanvasGroup canvasGroup;

    /// <summary>
    /// Index of the next candidate to fill; it carries across the frames the fill coroutine spans
    /// and is reset to 0 only when displayTypeList stops an earlier run.
    /// </summary>
    int currentInitNum = 0;

    /// <summary>
    /// Only a value of 0 has an effect: it hides the panel, and only when a CanvasGroup component
    /// is present; any other value just caches that component.
    /// </summary>
    void alpha(float val)
    {
		if (canvasGroup == null)
		{
			canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
		}
		if (canvasGroup != null && val == 0)
        {
            gameObject.SetActive(false);
        }
    }

    public void displayTypeList(EnumType.DisplayType type, List<ItemData> lists,Action cb)
    {
        alpha(1);
        // Stopping the previous fill and resetting the index makes the new fill start at candidate
        // 0 rather than continue where the old one stopped.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
            currentInitNum = 0;
        }
        currentDisplayType = type;
        if (type == EnumType.DisplayType.Bible)
        {

        }
        else if (type == EnumType.DisplayType.SoulStone)
        {
        }
        else if (type == EnumType.DisplayType.Equip)
        {
            // Items come before equipment in the candidate order, and each becomes its own
            // ItemData.
            List<ItemData> idataAll = new List<ItemData>();
            List<User_equip> equipList = new List<User_equip>();
            List<User_item> itemList = new List<User_item>();

            int i = 0;
            for (; i < itemList.Count; i++)
            {
                idataAll.Add(ItemData.CreateItemData(itemList[i]));
            }
            for (i = 0; i < equipList.Count; i++)
            {
                idataAll.Add(ItemData.CreateItemData(equipList[i]));
            }
            coroutine = StartCoroutine(displayMaterials(idataAll, lists, cb));
        }
    }
    /// <summary>
    /// Fills the caller's list without opening the grid, then runs cb. Several early returns skip
    /// cb: an Equip selection already full or still empty, no recipe for the first soul stone, a
    /// soul-stone selection already full, or an automatic soul-stone fill that completes no group.
    /// </summary>
    public void OneKeyAddMaterial(EnumType.DisplayType type, List<ItemData> lists, Action cb)
    {
        currentDisplayType = type;
        topMaterialDataList = lists;
        int i;
        if (type == EnumType.DisplayType.Equip)
        {
            if (topMaterialDataList.Count >= MaxNum)
            {
                return;
            }
            List<User_item> itemList = new List<User_item>();
            if (topMaterialDataList.Count < MaxNum)
            {

                for (int j = 0; j < itemList.Count; j++)
                {
                    ItemData idata = ItemData.CreateItemData(itemList[j]);
                    idata.amount = itemList[j].num;
                    // Each already-selected entry matching this item uses up one unit, so stock 3
                    // with one selected leaves 2 to add.
                    for (i = 0; i < topMaterialDataList.Count; i++)
                    {
                        if (topMaterialDataList[i].Compare(idata))
                        {
                            idata.amount--;
                        }
                    }
                    // The same ItemData object is appended once per remaining unit until stock or
                    // the cap of four runs out; with 1 selected and 2 left, the list grows to 3
                    // entries, two of which share one instance.
                    while (idata.amount > 0 && topMaterialDataList.Count < MaxNum)
                    {
                        topMaterialDataList.Add(idata);
                        idata.amount--;
                    }
                    if (topMaterialDataList.Count >= MaxNum)
                    {
                        break;
                    }
                }
            }
            if (topMaterialDataList.Count == 0)
            {
                return;
            }
        }
        else if (type == EnumType.DisplayType.Bible)
        {
        }
        else if (type == EnumType.DisplayType.SoulStone)
        {
            if (topMaterialDataList.Count == 0)
            {
                List<User_pet> pList = new List<User_pet>();
                // Pets are grouped by the string form of their base quality; the recipe for each
                // group is then looked up from its first pet's color.
                Dictionary<string, List<User_pet>> dicBccQuality = new Dictionary<string, List<User_pet>>();
                for (i = 0; i < pList.Count; i++)
                {
                    string quality = pList[i].BasePet.quality.ToString();
                    if (dicBccQuality.ContainsKey(quality))
                    {
                        dicBccQuality[quality].Add(pList[i]);
                    }
                    else
                    {
                        dicBccQuality.Add(quality, new List<User_pet>());
                        dicBccQuality[quality].Add(pList[i]);
                    }
                }
                foreach (var item in dicBccQuality)
                {
                    List<ItemData> temp = new List<ItemData>();
                    ItemData idata = ItemData.CreateItemData(item.Value[0]);
                    //取色
                    if (setBaseComposite(idata))
                    {
                        // One entry per card copy, pet by pet, stopping at materialNum; with
                        // materialNum 3 and pets holding 2 and 1 cards, the group gives three
                        // entries.
                        for (i = 0; i < item.Value.Count; i++)
                        {
                            for (int j = 0; j < item.Value[i].card; j++)
                            {
                                if (temp.Count < _bComposite.materialNum)
                                {
                                    ItemData ippet = ItemData.CreateItemData(item.Value[i]);
                                    ippet.clip = true;
                                    temp.Add(ippet);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            if (temp.Count >= _bComposite.materialNum)
                            {
                                break;
                            }
                        }
                        // Only a group that fills the whole recipe is copied into the list, and
                        // the first such group ends the search; partial groups add nothing.
                        if (temp.Count >= _bComposite.materialNum)
                        {
                            for (i = 0; i < temp.Count; i++)
                            {
                                topMaterialDataList.Add(temp[i]);
                            }
                            break;
                        }
                    }
                }
                if (_bComposite == null || topMaterialDataList.Count < _bComposite.materialNum)
                {
                    return;
                }
            }
            else
            {
                // With a selection present, the first entry's recipe sets the limit, and only pets
                // of the same color and phase are considered.
                ItemData idata = topMaterialDataList[0];
                if (!setBaseComposite(idata))
                {
                    return;
                }
                if (topMaterialDataList.Count >= _bComposite.materialNum)
                {
                    return;
                }
                List<User_pet> pList = new List<User_pet>();
                int num = pList.Count;
                bool isLimit = false;
                for (i = 0; i < num; i++)
                {
                    ItemData idata2 = ItemData.CreateItemData(pList[i]);
                    idata2.clip = true;
                    idata2.amount = pList[i].card;
                    if (idata2.color == idata.color && idata2.phase == idata.phase)
                    {
                        for (int j = 0; j < topMaterialDataList.Count; j++)
                        {
                            if (topMaterialDataList[j].Compare(idata2))
                            {
                                idata2.amount--;
                            }
                        }
                        while (idata2.amount > 0 && topMaterialDataList.Count < _bComposite.materialNum)
                        {
                            topMaterialDataList.Add(idata2);
                            idata2.amount--;
                        }
                    }
                }
            }
        }
        if (cb != null)
        {
            cb();
        }
    }

    /// <summary>
    /// Passes each selected entry's originData to LuckTotal and shows the result in the
    /// instructions text.
    /// </summary>
    void setLuckValue()
    {
        List<object> gongXList = new List<object>();
        for (int i = 0; i < topMaterialDataList.Count; i++)
        {
            gongXList.Add(topMaterialDataList[i].originData);
        }
        Txt_instructions.text = "幸运值:"+DataPort.composite.LuckTotal(gongXList);
    }

    
    /// <summary>
    /// T is unconstrained, so setContent resolves to Furnace_Material's object overload, which
    /// dispatches on each element's runtime type.
    /// </summary>
    IEnumerator displayMaterials<T>(List<T> data, List<ItemData> topMaterialDataList, Action cb)
    {
        closeCall = cb;
        this.topMaterialDataList = topMaterialDataList;
        // An existing selection sets the recipe and slot count before candidates are drawn; an
        // empty one clears the recipe and shows every slot.
        if (this.topMaterialDataList != null && this.topMaterialDataList.Count > 0)
        {
            setBaseComposite(this.topMaterialDataList[0]);
            setTopMaterialList();
        }
        else
        {
            _bComposite = null;
            setTopMaterialList();
        }
        setBtnTxt();
        if (currentDisplayType == EnumType.DisplayType.Equip)
        {
            setLuckValue();
        }
        else
        {
            Txt_instructions.text = "*相同品质的材料才可进行合成";
        }
        int dataNum = data.Count;
        int selectNum = selectList.Count;
        while (currentInitNum < dataNum)
        {
            if (currentInitNum < dataNum)
            {
                // One new cell per iteration while the pool is smaller than the candidate count;
                // cells are parented without keeping their world position.
                if (materialList.Count < dataNum)
                {
                    Furnace_Material newObj = Instantiate(perfab);
                    newObj.transform.SetParent(vessel, false);
                    materialList.Add(newObj);
                    newObj.gameObject.SetActive(true);
                }
                materialList[currentInitNum].setContent(data[currentInitNum], materialClick);
                // Every slot is rewritten for each candidate, and the candidate loses one count
                // per matching slot, so amount 3 with two matching slots shows 1; a count reaching
                // 0 hides the cell.
                for (int j = 0; j < selectNum; j++)
                {
                    selectList[j].HiddenTxtAmount();
                    selectList[j].SetTip(false, true);
                    selectList[j].delegateOnClick = (ItemCell _item) => { ItemDown(_item); };
                    if (j >= topMaterialDataList.Count)
                    {
                        selectList[j].Data = null;
                    }
                    else
                    {
                        selectList[j].Data = topMaterialDataList[j];
                    }

                    if (materialList[currentInitNum].itemLayer.Data.Compare(selectList[j].Data))
                    {
                        MaterialListSub(materialList[currentInitNum]);
                    }
                    // For soul stones and bibles the candidate is greyed unless its color and
                    // phase match the slot's data, or the first selection when the slot is empty.
                    if(currentDisplayType!=EnumType.DisplayType.Equip)
                    {
                        setSameQuailty(materialList[currentInitNum], selectList[j].Data);
                    }
                }
            }
            else
            {
                  materialList[currentInitNum].isHidden(true);
            }
            currentInitNum++;
            // After index 30 the loop yields every second candidate: indices 0 to 31 fill in the
            // first frame, then two per frame.
            if (currentInitNum > 30 && currentInitNum % 2 == 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        // With no candidates the loop never runs, so the slots are cleared here instead.
        if (dataNum == 0)
        {
            for (int i = 0; i < selectNum; i++)
            {
                selectList[i].HiddenTxtAmount();
                selectList[i].SetTip(false, true);
                selectList[i].Data = null;
            }

        }
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Soul stones look up recipes with type 0 and bibles with type 1, both keyed by color, leaving
    /// _bComposite null when none is found. Equip returns true without touching _bComposite; any
    /// other type returns false.
    /// </summary>
    public bool setBaseComposite(ItemData data)
    {
        if (currentDisplayType == EnumType.DisplayType.Bible)
        {
            _bComposite = DataPort.composite.getBaseByQualityAndType(1, data.color);
            if (_bComposite != null)
            {
                return true;
            }
            return false;
        }
        else if (currentDisplayType == EnumType.DisplayType.SoulStone)
        {
            _bComposite = DataPort.composite.getBaseByQualityAndType(0, data.color);
            if (_bComposite != null)
            {
                return true;
            }
            return false;
        }
        else if (currentDisplayType == EnumType.DisplayType.Equip)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// With a recipe of materialNum 3 and four slots, slots 0 to 2 are shown and slot 3 hidden;
    /// without a recipe all slots are shown.
    /// </summary>
    void setTopMaterialList()
    {
        if (_bComposite == null)
        {
            for (int i = 0; i < selectList.Count; i++)
            {
                if (!selectList[i].gameObject.activeSelf)
                {
                    selectList[i].gameObject.SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < selectList.Count; i++)
            {
                if (i < _bComposite.materialNum)
                {
                    if (!selectList[i].gameObject.activeSelf)
                    {
                        selectList[i].gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (selectList[i].gameObject.activeSelf)
                    {
                        selectList[i].gameObject.SetActive(false);
                    }
                }
            }
        }
        
    }

    void materialClick(ItemCell item)
    {
        // Clicks on greyed candidates, or while the recipe is full, are ignored.
        if (item.IsGrey || (_bComposite != null && topMaterialDataList.Count >= _bComposite.materialNum))
        {
            return;
        }

        // After a successful move up, the first selection of a soul stone or bible greys every
        // candidate that does not share its color and phase; Equip refreshes the luck total
        // instead.
        Action ac = () => {
            int dataNum = materialList.Count;
            if (ItemUp(item))
            {
                if (currentDisplayType != EnumType.DisplayType.Equip)
                {
                    if (topMaterialDataList.Count == 1)
                    {
                        for (int i = 0; i < dataNum; i++)
                        {
                            setSameQuailty(materialList[i], item.Data);
                        }
                    }
                }
                if(currentDisplayType==EnumType.DisplayType.Equip)
                {
                    setLuckValue();
                }
            }
        };
        if (currentDisplayType == EnumType.DisplayType.Equip && item.EquipSign)
        {
        }
        else
        {
            ac();
        }
    }

    /// <summary>
    /// Falls back to the first selected entry when no reference is given; with nothing selected the
    /// cell is left as it is.
    /// </summary>
    void setSameQuailty(Furnace_Material fm,ItemData itemData=null)
    {
        if (itemData == null)
        {
            if (topMaterialDataList.Count > 0)
            {
                itemData= topMaterialDataList[0];
            }
            else
            {
                return;
            }
        }
        if (fm.itemLayer.Data.color == itemData.color && fm.itemLayer.Data.phase == itemData.phase)
        {
            if (fm.itemLayer.IsGrey)
            {
                fm.setGrey(false);
            }                        
        }
        else
        {
            if (!fm.itemLayer.IsGrey)
            {
                fm.setGrey(true);
            }
        }
    }

    /// <summary>
    /// Returns false without changes when the recipe is full or the clicked item has no recipe
    /// (soul stone, bible), or when four are selected (Equip). Otherwise it appends the data,
    /// lowers the first matching candidate by one, redraws slots and counter, and resizes the slot
    /// row after the first pick.
    /// </summary>
    bool ItemUp(ItemCell item)
    {
        int num = topMaterialDataList.Count;
        if (currentDisplayType != EnumType.DisplayType.Equip)
        {
            if (_bComposite != null && topMaterialDataList.Count >= _bComposite.materialNum)
            {
                return false;
            }
            // Each pick looks the recipe up again from the clicked item, so _bComposite follows
            // the latest selection's color.
            if (!setBaseComposite(item.Data))
            {
                return false;
            }
        }
        else
        {
            if (topMaterialDataList.Count >= MaxNum)
            {
                return false;
            }
        }
        topMaterialDataList.Add(item.Data);
        num = materialList.Count;
        for (int i = 0; i < num; i++)
        {            
            if (materialList[i].itemLayer.Data.Compare(item.Data))
            {
                MaterialListSub(materialList[i]);
                break;
            }
        }

        num = selectList.Count;
        for (int i = 0; i < num; i++)
        {
            if (i >= topMaterialDataList.Count)
            {
                selectList[i].Data = null;
            }
            else
            {
                selectList[i].Data = topMaterialDataList[i];
            }
        }
        setBtnTxt();
        if (topMaterialDataList.Count == 1)
        {
            setTopMaterialList();
        }
        return true;
    }

    void ItemDown(ItemCell item)
    {
        int num = topMaterialDataList.Count;
        // Only the first matching entry is removed, so among duplicates the earliest one goes.
        for (int i = 0; i < topMaterialDataList.Count; i++)
        {
            if (topMaterialDataList[i].Compare(item.Data))
            {
                topMaterialDataList.RemoveAt(i);
                break;
            }
        }
        // When the last entry goes, every candidate is un-greyed and every matching candidate
        // regains one; otherwise only the first matching candidate does.
        if (topMaterialDataList.Count == 0)
        {
            num = materialList.Count;
            for (int i = 0; i < num; i++)
            {
                materialList[i].setGrey(false);
                if(materialList[i].itemLayer.Data.Compare(item.Data))
                {
                    MaterialListAdd(materialList[i]);
                }
            }
        }
        else
        {
            num = materialList.Count;
            for (int i = 0; i < num; i++)
            {
                if (materialList[i].itemLayer.Data.Compare(item.Data))
                {
                    MaterialListAdd(materialList[i]);
                    break;
                }
            }
        }
        num = selectList.Count;
        for (int i = 0; i < num; i++)
        {
            if (i >= topMaterialDataList.Count)
            {
                selectList[i].Data = null;
            }
            else
            {
                selectList[i].Data = topMaterialDataList[i];
            }
        }
        setBtnTxt();
        // An empty selection drops the recipe so the next pick may be any quality, and all slots
        // are shown again.
        if (topMaterialDataList.Count == 0)
        {
            _bComposite = null;
            setTopMaterialList();
        }
        if (currentDisplayType == EnumType.DisplayType.Equip)
        {
            setLuckValue();
        }
    }

    /// <summary>
    /// A cell hidden when its count hit zero is shown again here.
    /// </summary>
    void MaterialListAdd(Furnace_Material fm)
    {
        fm.itemLayer.Data.amount++;
        fm.itemLayer.Data = fm.itemLayer.Data;
        if (!fm.gameObject.activeSelf)
        {
            fm.gameObject.SetActive(true);
        }
    }

    void MaterialListSub(Furnace_Material fm)
    {
        // The check runs before the decrement, so a cell at amount 1 is hidden and ends at 0.
        if (fm.itemLayer.Data.amount - 1 <= 0)
        {
            fm.gameObject.SetActive(false);
        }
        fm.itemLayer.Data.amount--;
        fm.itemLayer.Data = fm.itemLayer.Data;
    }

    void setBtnTxt()
    {
        string txt = string.Empty;
        if (_bComposite == null)
        {
            txt = string.Empty;
            btnFont.rectTransform.anchoredPosition = new Vector2(0f, 0f);
        }
        else
        {
            // With two of three materials the button reads "(2/3)" and its label moves 30 units
            // left to make room.
            txt = "(" + topMaterialDataList.Count + "/" + _bComposite.materialNum + ")";
            btnFont.rectTransform.anchoredPosition = new Vector2(-30f, 0f);
        }
        btntxt.text = txt;
    }

    /// <summary>
    /// Stops the fill, destroys every pooled cell and hides the panel before running closeCall,
    /// which lets the caller redraw from the shared list.
    /// </summary>
    public void Back()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        int num = materialList.Count;
        for (int i = 0; i < num; i++)
        {
            Destroy(materialList[i].gameObject);
            materialList[i] = null;
        }
        materialList.Clear();
        alpha(0f);
        if (closeCall != null)
        {
            closeCall();
        }
    }
    /// <summary>
    /// Confirming needs no copy because the picks were already made in the caller's list.
    /// </summary>
    public void MakeSure()
    {
        Back();
    }
}
