/*
 * Drives the monster exchange screen: a TableView listing a title row and a monster row for each
 * chapter, plus a label with the player's count from userInfo. Awake hides the row templates,
 * wires the TableView delegates and subscribes to the info-change event. Start loads the base
 * tables from the local database, groups monsters by chapter, and reloads the table at the title
 * row of the chapter value, which OnBeforeShow can set from the view pipeline. The static
 * instances field lets child cells reach the tip panel.
 */
using LitJson;
using SimpleSQL;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MonsterChange : UIViewController<System.Object>
{
    [SerializeField]
    private Text txt_num;
    [SerializeField]
    private TableView tableView;
    [SerializeField]
    private Transform prefabTitle;
    [SerializeField]
    private Transform prefabEmpty;
    [SerializeField]
    private Transform prefabInfo;
    /// <summary>
    /// 怪物置换制空层类
    /// </summary>
    [SerializeField]
    private MonsterChangeTip m_changeTip;
    /// <summary>
    /// 怪物置换制空层类
    /// </summary>
    public MonsterChangeTip changeTip { get { return m_changeTip; } }

    public static MonsterChange instances;

    private List<MonsterCard.MonsterChangeView_VO> listViewVo;
    private List<Base_monster_copy> listCopy;//基础组
    private List<Base_monster> listMonster;//基础组

    private int currNum = 1;
    private int chapter = 1;

    protected override void Awake()
    {
        base.Awake();
        changeTip.gameObject.SetActive(false);
        instances = this;
        DataPort.monsterC.onValueChangedInfo += ChangeValue;
        // The templates stay hidden; transformOfIndex activates each clone it makes.
        prefabTitle.gameObject.SetActive(false);
        prefabEmpty.gameObject.SetActive(false);
        prefabInfo.gameObject.SetActive(false);

        tableView.delegateNumberOfCells = numberOfCells;
        tableView.delegateSizeOfIndex = sizeOfIndex;
        tableView.delegateIdentifierOfIndex = identifierOfIndex;
        tableView.delegateTransformOfIndex = transformOfIndex;
    }

    private void Start()
    {
        listViewVo = new List<MonsterCard.MonsterChangeView_VO>();
        if (listCopy == null)
        {
            // The tables are loaded only once per view; only copies matching type=1 and pass=1
            // supply the chapter names.
            listCopy = Singleton.Instance.DBH.SelectDB<Base_monster_copy>("base_monster_copy", "type=1 and pass=1");
        }
        if (listMonster == null)
        {
            listMonster = Singleton.Instance.DBH.SelectDB<Base_monster>("base_monster", "1");
        }
        // Groups monsters by chapter and then sorts by key; for example, chapters 2, 1, 2 become
        // {1:[b], 2:[a, c]}.
        Dictionary<int, List<Base_monster>> tt = new Dictionary<int, List<Base_monster>>();
        for (int i = 0; i < listMonster.Count; i++)
        {
            if (tt.ContainsKey(listMonster[i].chapter))
            {
                tt[listMonster[i].chapter].Add(listMonster[i]);
            }
            else
            {
                List<Base_monster> ee = new List<Base_monster>();
                ee.Add(listMonster[i]);
                tt.Add(listMonster[i].chapter, ee);
            }
        }
        tt = tt.OrderBy(p => p.Key).ToDictionary(p => p.Key, o => o.Value);
        foreach (int tempKey in tt.Keys)
        {
            // Each chapter adds a type 1 title row and then a type 3 monster row, both using the
            // chapter name of the copy whose part equals that chapter.
            Base_monster_copy bmc = listCopy.Find(p => { return p.part == tempKey; });
            listViewVo.Add(new MonsterCard.MonsterChangeView_VO(1, null, bmc.chapterName));
            listViewVo.Add(new MonsterCard.MonsterChangeView_VO(3, tt[tempKey], bmc.chapterName));
        }
        // With two rows per chapter starting from chapter 1, chapter n's title is at index 2n-2;
        // for example, chapter 3 gives index 4.
        tableView.ReloadData(chapter * 2 - 2, false);
        // Fills the count label once now; later changes arrive through onValueChangedInfo.
        ChangeValue(null);
    }

    protected override void OnBeforeShow()
    {
        object tempObj = UIViewPipeline.Get("MonsterChange", false);
        // Only an int stored under the MonsterChange key replaces the default chapter of 1.
        if (tempObj != null && tempObj.GetType() == typeof(int))
        {
            chapter = (int)tempObj;
        }
    }

    private void ChangeValue(User_monster_info obj)
    {
        // Shows 0 while userInfo has not been set.
        txt_num.text = Func.NumAddUint(DataPort.monsterC.userInfo != null ? DataPort.monsterC.userInfo.num : 0,true);
    }

    public void onClickClose()
    {
        MainController.CloseUIToView("MonsterChange");
    }

    /// <summary>
    /// 销毁
    /// </summary>
    private void OnDestroy()
    {
        instances = null;
        // Without this, the event would keep calling ChangeValue on a destroyed view.
        DataPort.monsterC.onValueChangedInfo -= ChangeValue;
    }

    private int numberOfCells(TableView t)
    {
        return listViewVo.Count;
    }

    private float sizeOfIndex(TableView t, int i)
    {
        return listViewVo[i].height;
    }

    private string identifierOfIndex(TableView t, int i)
    {
        // Identifiers include the row type, so recycled cells are pooled separately for each type.
        return "M_Cell" + listViewVo[i].typeOf;
    }

    private RectTransform transformOfIndex(TableView t, int i)
    {
        // A recycled cell is used when one is available; otherwise a clone of the template for
        // this row's type is created and activated.
        RectTransform cellRect = t.DequeueReusabelCell(i);
        int typeOf = listViewVo[i].typeOf;
        if (cellRect == null)
        {
            if (typeOf == 1)
            {
                cellRect = Instantiate<Transform>(prefabTitle) as RectTransform;
            }
            else if (typeOf == 2)
            {
                cellRect = Instantiate<Transform>(prefabEmpty) as RectTransform;
            }
            else if (typeOf == 3)
            {
                cellRect = Instantiate<Transform>(prefabInfo) as RectTransform;
            }
            cellRect.gameObject.SetActive(true);
        }
        // Cells without a MonsterChangeCell component are returned without data being set.
        MonsterCard.MonsterChangeCell changeCell = cellRect.GetComponent<MonsterCard.MonsterChangeCell>();
        if (changeCell)
        {
            changeCell.setData(listViewVo[i]);
        }
        return cellRect;
    }
}
