/*
 * Shows the bag as a table whose rows each hold up to four objects, rebuilt per category. funcBag
 * collects one category's objects from DataPort, sorts them, chunks them into listArr and reloads
 * tbView. The table delegates set in Awake read listArr for the row count and bind each row to a
 * reused or new Cell_BagCount. BeforEnterState opens the first tab and subscribes onChang so the
 * current page rebuilds when items change; CallAfterLeaveState and OnDestroy unsubscribe it.
 * Enabling, entering and leaving also refresh red-message entries under "role/bag".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
/// <summary>
/// 背包
/// </summary>
public class Panel_Bag : MonoBehaviour
{
    //-------------类本身-----------
    public static Panel_Bag instance;

    [SerializeField] public TableView tbView;
    [SerializeField] GameObject containue;
    [SerializeField] GameObject cellResources;
    [SerializeField] TabController tabCont;
    List<List<object>> listArr;

    void Awake()
    {
        instance = this;

        #region 创建表格控制器
        // The row count comes from listArr, which only funcBag creates, so the table must not
        // query it before the first funcBag call. Every row is 147 high.
        tbView.delegateNumberOfCells = delegate (TableView t)
        {
            return listArr.Count;
        };

        tbView.delegateSizeOfIndex = delegate (TableView t, int i)
        {
            return 147;
        };

        tbView.delegateTransformOfIndex = delegate (TableView t, int i)
        {
            // Uses a cell handed back by the table when one exists and otherwise instantiates
            // cellResources. Either way, the row's list of up to four objects and the click
            // callback are passed to init.
            RectTransform rectTf = t.DequeueReusabelCell(i);
            Cell_BagCount item = null;

            if (rectTf == null)
            {
                item = Instantiate(cellResources).gameObject.GetComponent<Cell_BagCount>();
                rectTf = item.GetComponent<RectTransform>();
            }
            else
            {
                item = rectTf.GetComponent<Cell_BagCount>();
            }
            item.init(listArr[i], IcoClickCallBack);

            return rectTf;
        };
        #endregion
    }

    void OnEnable()
    {
        DataPort.redMessage.UpdateMessageByName("role/bag/material", null);
        DataPort.redMessage.UpdateMessageByName("role/bag/card", null);
        DataPort.redMessage.UpdateMessageByName("role/bag", null);
    }

    void Start()
    {
    }

    #region 进入状态时调用相应函数
    /// <summary>
    /// Category of the page last built (1 equipment, 2 items, 3 stones, 4 materials). onChang uses
    /// it to rebuild the same page when item data changes.
    /// </summary>
    private int currPage = 1;
    //-------------------点击页签-------------------
    public void BeforEnterState()
    {
        tabCont.OnSwitchTab(0);
        OnClickEquip();
        // Each call adds one more handler, which is removed in CallAfterLeaveState or OnDestroy.
        // Unpaired entries would rebuild the page once per extra subscription.
        DataPort.item.onValueChanged += onChang;
    }

    void onChang(User_item item)
    {
        funcBag(currPage, true);
    }


    /// <summary>
    /// 装备
    /// </summary>
    public void OnClickEquip()
    {
        funcBag(1, true);
    }

    /// <summary>
    /// 道具
    /// </summary>
    public void OnClickItem()
    {
        funcBag(2, true);
    }

    /// <summary>
    /// 宝石
    /// </summary>
    public void OnClickStone()
    {
        funcBag(3, true);
    }

    /// <summary>
    /// 材料
    /// </summary>
    public void OnClickMaterial()
    {
        funcBag(4, true);
    }

    public int firstPetID = -1;
    private bool isAwake = true;
    /// <summary>
    /// type selects the category. After the first build, listArr is cleared and refilled in place,
    /// so the list the table delegates read stays the same object.
    /// </summary>
    void funcBag(int type, bool isResetY = true)
    {
        currPage = type;

        ArrayList listData = new ArrayList();
        if (type == 0)
        {
            // 所有
            ArrayList listUserItem = new ArrayList(DataPort.item.GetAllUserBag());
            listData.AddRange(listUserItem);
            ArrayList listUserEquip = new ArrayList(DataPort.equip.GetAllUserEquip());
            listData.AddRange(listUserEquip);
        }
        else if (type == 1)
        {
            //装备
            List<User_equip> listUserEquip = new List<User_equip>();
            listUserEquip.AddRange(DataPort.equip.GetAllUserEquip());
            softEquip(listUserEquip);
            // Equipment is filtered and sorted by softEquip before it is copied into the flat
            // list.
            listData = new ArrayList(listUserEquip as ICollection);
        }
        else if (type == 2)
        {
            //道具
            listData = new ArrayList(DataPort.item.GetAllUserByType(new int[] { 0, 1 }));
            User_item item = null;
            // Leaves out items whose base id is 1218 or 1219. Stepping i back after RemoveAt keeps
            // the element that shifted into slot i from being skipped.
            for (int i = 0; i < listData.Count; i++)
            {
                item = listData[i] as User_item;
                if (item.BaseItem.id == 1218 || item.BaseItem.id == 1219)
                {
                    listData.RemoveAt(i);
                    i--;
                }
            }
        }
        else if (type == 3)
        {
            // The stone page lists pet data, sorted by SortStone.
            List<User_pet> listUserPet = DataPort.pet.GetUserPetStone();
            SortStone(listUserPet);
            listData = new ArrayList(listUserPet as ICollection);
            //宝石
        }
        else if (type == 4)
        {
            List<User_item> listUserItem = new List<User_item>();
            //材料
            listUserItem.AddRange(DataPort.item.GetAllUserByType(new int[] { 2, 3, 4, 5, 6 }));
            SortMaterial(listUserItem);

            List<User_rune> listUserRune = DataPort.rune.GetAll();
            listData = new ArrayList(listUserItem);
            listData.AddRange(listUserRune.ToArray());
        }
        if (listArr == null)
        {
            listArr = new List<List<object>>();
        }
        else
        {
            listArr.Clear();
        }

        // Splits the list into rows of four. With 10 objects, i = 0, 4 and 8 each open a new row,
        // giving rows of 4, 4 and 2; an empty list gives zero rows.
        for (int i = 0; i < listData.Count; i++)
        {
            if (i % 4 == 0)
            {
                listArr.Add(new List<object>());
            }
            if (listArr.Count > 0)
            {
                listArr[listArr.Count - 1].Add(listData[i]);
            }
        }
        setView(listArr.Count);
    }

    void setView(int count)
    {
        SetFingerView();

        // Only the first reload after this component is created passes -2; every later one passes
        // -1.
        if (isAwake)
        {
            isAwake = false;
            tbView.ReloadData(-2);
        }
        else
        {
            tbView.ReloadData(-1);
        }
    }

    [SerializeField] GameObject[] finger;

    void SetFingerView()
    {
    }
    #endregion

    #region 排序
    #region 装备
    /// <summary>
    /// 装备排序
    /// </summary>
    void softEquip(List<User_equip> tl)
    {
        // Removes entries whose position is above zero. Stepping i back keeps the element moved
        // into slot i from being skipped.
        for (int i = 0; i < tl.Count; i++)
        {
            if (tl[i].position > 0)
            {
                tl.RemoveAt(i);
                i--;
            }
        }
        tl.Sort(delegate (User_equip left, User_equip right)
        {
            // Builds a weighted sum. For example, quality 2, lv 5, rank 0 and grade 3 give
            // 20200000 + 5000 + 9 + 3 = 20205012. Quality dominates as long as lv * 1000 stays
            // below 10100000, and a larger sum sorts first.
            var priorLeft = PriorQuality(left.BaseEquip.quality * 10100000, left.lv * 1000, (left.rank + 1) * 9, left.BaseEquip.grade);
            var priorRight = PriorQuality(right.BaseEquip.quality * 10100000, right.lv * 1000, (right.rank + 1) * 9, right.BaseEquip.grade);
            if (priorLeft > priorRight)
                return -1;
            else if (priorLeft < priorRight)
                return 1;

            // Equal sums fall back to the higher base id first.
            if (left.BaseEquip.id > right.BaseEquip.id)
                return -1;
            else if (left.BaseEquip.id < right.BaseEquip.id)
                return 1;
            return 0;
        });
    }
    #endregion

    int PriorQuality(int _quality, int _strong, int _rank, int _grade)
    {
        var priorResult = _quality + _strong + _rank + _grade;

        return priorResult;
    }
    #region 宝石
    /// <summary>
    ///卡片排序
    /// </summary>
    /// <param name="listUserPet"></param>
    protected void SortStone(List<User_pet> listUserPet)
    {
        listUserPet.Sort(delegate (User_pet left, User_pet right)
        {
            // Each field difference is reduced to -1, 0 or 1 and weighted 100, 10 and 1, so
            // quality decides first, then card count, then id. For example, equal quality with
            // left having more cards and a higher id gives 0 - 10 + 1 = -9, so left sorts first.
            int qualityCompareResult = left.BasePet.quality - right.BasePet.quality;
            int cardCompareResult = left.card - right.card;
            int idCompareResult = left.BasePet.id - right.BasePet.id;
            //品质从大到小
            int intquality = qualityCompareResult < 0 ? 1 : qualityCompareResult == 0 ? 0 : -1;
            //卡片数量从大到小
            int intcard = cardCompareResult > 0 ? -1 : cardCompareResult == 0 ? 0 : 1;
            //按照id从小到大
            int intid = idCompareResult < 0 ? -1 : idCompareResult == 0 ? 0 : 1;
            int result = intquality * 100 + intcard * 10 + intid * 1;

            return result < 0 ? -1 : result == 0 ? 0 : 1;
        });

        // FindAll keeps the sorted order, so pets with card >= need and lv 0 move to the front,
        // and each group stays sorted.
        List<User_pet> listOpenCanUpgrade = listUserPet.FindAll(d => d.card >= d.BasePet.need && d.lv == 0);
        List<User_pet> listOpenCanNotUpgrade = listUserPet.FindAll(d => !(d.card >= d.BasePet.need && d.lv == 0));
        listUserPet.Clear();
        listUserPet.AddRange(listOpenCanUpgrade);
        listUserPet.AddRange(listOpenCanNotUpgrade);
    }
    #endregion
    #region 材料

    protected void SortMaterial(List<User_item> listUserItem)
    {
        // sortID maps a base type to its rank and swaps 3 and 4, so type 4 items come before type
        // 3. Base types must lie within 0 to 6 to index the array.
        int[] sortID = new int[] { 0, 1, 2, 4, 3, 5, 6 };
        listUserItem.Sort(delegate (User_item left, User_item right)
        {
            int typeCompareResult = sortID[left.BaseItem.type] - sortID[right.BaseItem.type];
            int cardCompareResult = left.num - right.num;
            int qualityCompareResult = left.BaseItem.quality - right.BaseItem.quality;
            int idCompareResult = left.BaseItem.id - right.BaseItem.id;

            int inttype = typeCompareResult > 0 ? 1 : (typeCompareResult == 0 ? 0 : -1);
            //品质从大到小
            int intquality = qualityCompareResult < 0 ? 1 : qualityCompareResult == 0 ? 0 : -1;
            //卡片数量从大到小
            int intcard = cardCompareResult > 0 ? -1 : cardCompareResult == 0 ? 0 : 1;
            //按照id从小到大
            int intid = idCompareResult < 0 ? -1 : idCompareResult == 0 ? 0 : 1;
            // Uses the same sign weighting as SortStone with type placed first: rank ascending,
            // then quality descending, count descending and id ascending.
            int result = inttype * 1000 + intquality * 100 + intcard * 10 + intid * 1;
            return result < 0 ? -1 : result == 0 ? 0 : 1;
        });
        // For type 3, the "num" field of the item's property JSON is a threshold. Items holding at
        // least that many go to the front group, and all others follow; each group keeps its
        // sorted order. Every type 3 item's JSON is parsed in both FindAll passes.
        List<User_item> listOpenCanUpgrade = listUserItem.FindAll(delegate (User_item d)
        {
            bool tb = false;
            if (d.BaseItem.type == 3)
            {
                JsonData property = JsonMapper.ToObject(d.BaseItem.property);
                int num = (int)property["num"];
                if (d.num >= num)
                {
                    tb = true;
                }
            }
            return tb;
        });
        List<User_item> listOpenCanNotUpgrade = listUserItem.FindAll(delegate (User_item d)
        {
            bool tb = false;
            if (d.BaseItem.type != 3)
            {
                return true;
            }
            JsonData property = JsonMapper.ToObject(d.BaseItem.property);
            int num = (int)property["num"];
            if (d.num < num)
            {
                return true;
            }
            return tb;
        });
        listUserItem.Clear();
        listUserItem.AddRange(listOpenCanUpgrade);
        listUserItem.AddRange(listOpenCanNotUpgrade);
    }
    #endregion

    public void IcoClickCallBack(object data)
    {
        if (data != null)
        {
        }
    }
    #endregion

    public void OnClickClose()
    {
        MainController.CloseUI("Bag", false);
    }

    #region 进入时接口-调用
    public void CallAfterEnterState()
    {
        // Unlike OnEnable, entering and leaving also refresh the "role" entry.
        DataPort.redMessage.UpdateMessageByName("role/bag/material", null);
        DataPort.redMessage.UpdateMessageByName("role/bag/card", null);
        DataPort.redMessage.UpdateMessageByName("role/bag", null);
        DataPort.redMessage.UpdateMessageByName("role", null);
    }
    #endregion
    #region 离开面板-调用
    public void CallAfterLeaveState()
    {
        DataPort.redMessage.UpdateMessageByName("role/bag/material", null);
        DataPort.redMessage.UpdateMessageByName("role/bag/card", null);
        DataPort.redMessage.UpdateMessageByName("role/bag", null);
        DataPort.redMessage.UpdateMessageByName("role", null);
        // Removes the handler added in BeforEnterState.
        DataPort.item.onValueChanged -= onChang;
    }
    #endregion

    #region 清理资源
    void OnDestroy()
    {
        instance = null;
        DataPort.item.onValueChanged -= onChang;
        listArr = null;
    }
    #endregion
}
