/*
 * Turns one award string into a reward row: a header with the run number, then one text-and-icon
 * entry for each currency part and one CommonCell for each item part. Show splits the string on
 * commas and passes each part to GetAwardsInfo, which reads its type, id and num. Currency parts
 * are instantiated at once by CreateGoldExp, while item parts are queued in otherList and built by
 * CreateItem after every part has been read. Entries are instantiated as active clones of
 * serialized template objects under their serialized parents.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


public class RaidsInfoCell : MonoBehaviour
{
    [SerializeField]
    Text numText;
    [SerializeField]
    Transform goldExpPrefab;
    [SerializeField]
    Transform goldExpPrefabParent;
    [SerializeField]
    RectTransform itemParent;
    [SerializeField]
    Transform itemPrefabParent;

    Dictionary<int, Base_item> goldExpList = new Dictionary<int, Base_item>();
    List<string> otherList = new List<string>();

    /// <summary>
    /// Created on first use in CreateItem and appended to on every item cell; Show does not clear
    /// it.
    /// </summary>
    List<CommonCell> listCell;

    /// <summary>
    /// Builds one reward row: currency-like awards become text+icon entries, the rest become item
    /// cells. index is the 1-based run number.
    /// </summary>
    public void Show(int index, string award)
    {
        numText.text = Language.Get(43058, new string[] { index.ToString() })
        +"     " + Language.Get(146) + ":";

        // Resets the parse buffers so a second Show call does not rebuild the previous award's
        // items; objects already instantiated under the parents stay in place.
        goldExpList.Clear();
        otherList.Clear();

        // Each comma-separated part is one award; parts missing type, id or num are skipped.
        string[] tempArray = award.ToArray(',',true);
        for (int i = 0; i < tempArray.Length; ++i)
        {
            GetAwardsInfo(tempArray[i]);
        }
        foreach (KeyValuePair<int, Base_item> kvp in goldExpList)
        {
            CreateGoldExp(kvp.Key, kvp.Value);
        }
        // Runs after the parse loop, so item cells are built in award order and only after every
        // currency entry exists.
        for (int k = 0; k < otherList.Count; ++k)
        {
            CreateItem(otherList[k]);
        }
    }

    void CreateGoldExp(int num, Base_item item)
    {
        Transform tran = Instantiate(goldExpPrefab) as Transform;
        // SetParent keeps the world position by default, so the next two lines reset the clone to
        // the parent's origin at unit scale.
        tran.SetParent(goldExpPrefabParent);
        tran.localPosition = Vector3.zero;
        tran.localScale = Vector3.one;
        // A num of 500 gives the label "x500".
        tran.GetComponent<Text>().text = "x" + num;
        // The clone must have a child named "Image"; if it does not, Find returns null and this
        // line throws.
        tran.Find("Image").GetComponent<Image>().sprite = DataPort.func.MoneyIcon(item.urlPic);
        tran.gameObject.SetActive(true);
    }

    void CreateItem(string award)
    {

        if (listCell == null)
        {
            listCell = new List<CommonCell>();
        }
        // itemParent serves as a template row; it gets the same position and scale reset as the
        // currency entries.
        RectTransform newRect = Instantiate(itemParent) as RectTransform;
        newRect.SetParent(itemPrefabParent);
        newRect.localPosition = Vector3.zero;
        newRect.localScale = Vector3.one;
        
        CommonCell _CommonCell = CommonCell.Create(newRect.transform);
        CommonCellData _CommonCellData = new CommonCellData(award, 0);
        _CommonCell.Data = _CommonCellData;
        listCell.Add(_CommonCell);
        newRect.gameObject.SetActive(true);
    }

    void GetAwardsInfo(string _prize)
    {

        Dictionary<string, string> m_Gift = Singleton.Instance.func.SpliteStr(_prize);

        // A part without all three keys is dropped without notice.
        if (m_Gift.ContainsKey("type") && m_Gift.ContainsKey("id") && m_Gift.ContainsKey("num"))
        {
            string typeStr = m_Gift["type"].ToString();
            // int.Parse throws on a non-numeric id or num, which stops Show partway, with earlier
            // entries already created.
            int id = int.Parse(m_Gift["id"].ToString());
            int num = int.Parse(m_Gift["num"].ToString());

            switch (typeStr)
            {
                case "gold":								//金币
                case "spar":								//钻石
                case "honor":								//荣誉
                case "exp":									//经验
                case "action":								//体力
                case "badge":								//徽章
                case "consCoin":							//符玉
                case "devote":								//功勋
                case "cristal":								//法晶
                case "gift":								//友情点
                case "food":								//食物
                case "flower":                              //鲜花
                case "social":                              //交际
                case "lively":                              //活力
                case "gexp":                                //团队经验
                case "strength":							//体力
                case "love":                                //爱心
                case "mof":                                 //魔晶
                case "point":                               //乱序竞技场积分
                    // The currency's icon comes from the urlPic of this Base_item, looked up by
                    // id.
                    Base_item data = Singleton.Instance.DBH.GetBaseData<Base_item>(id);
                    // Created directly in award order, so currencies sharing the same amount all show.
                    CreateGoldExp(num, data);
                    break;
                case "item":								//材料
                case "i":
                case "equip":								//装备
                case "ue":
                case "e":
                case "smallPet":                            //宠物
                case "p":
                case "pp":
                case "pf":
                case "f":
                case "mo":                                  //魔魄
                case "ei":
                    // Rebuilt as "type_id:num" for CommonCellData.
                    otherList.Add(typeStr + "_" + id + ":" + num);
                    break;
                // Types not listed above produce no entry.
                default:
                    break;
            }
        }
    }
}
