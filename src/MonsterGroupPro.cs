/*
 * Shows the monster group bonus screen: a TableView with a title row and an info row for each
 * chapter of base_monster_copy_pro entries, and eight labels holding the two Property totals from
 * PropertyMonster. updataUI rebuilds the row list, reloads the table and refills the labels; it is
 * public, and the static instances field exposes this view. Awake hides the templates and wires
 * the TableView delegates that read listViewVo.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonsterGroupPro : UIViewController<System.Object>
{
    [SerializeField]
    private Text[] languageLabel;
    [SerializeField]
    private TableView tableView;
    [SerializeField]
    private Transform prefabTitle;
    [SerializeField]
    private Transform prefabInfo;

    public static MonsterGroupPro instances;

    private List<MonsterCard.MonsterGroupProtView_VO> listViewVo;
    private List<Base_monster_copy_pro> listCopyPro;//怪物分组

    private int currNum = 1;

    protected override void Awake()
    {
        instances = this;

        prefabTitle.gameObject.SetActive(false);
        prefabInfo.gameObject.SetActive(false);

        tableView.delegateNumberOfCells = numberOfCells;
        tableView.delegateSizeOfIndex = sizeOfIndex;
        tableView.delegateIdentifierOfIndex = identifierOfIndex;
        tableView.delegateTransformOfIndex = transformOfIndex;
    }

    private void Start()
    {
        updataUI();
    }


    public void updataUI()
    {
        listViewVo = new List<MonsterCard.MonsterGroupProtView_VO>();
        // The table is read once per view; later updataUI calls rebuild only the rows and the
        // labels.
        if (listCopyPro == null)
        {
            listCopyPro = Singleton.Instance.DBH.SelectDB<Base_monster_copy_pro>("base_monster_copy_pro", "1");
        }
        // Groups entries by chapter; no sort is applied before the rows are built.
        Dictionary<int, List<Base_monster_copy_pro>> tt = new Dictionary<int, List<Base_monster_copy_pro>>();
        Base_monster_copy currCopy = null;
        for (int i = 0; i < listCopyPro.Count; i++)
        {
            if (tt.ContainsKey(listCopyPro[i].chapter))
            {
                tt[listCopyPro[i].chapter].Add(listCopyPro[i]);
            }
            else
            {
                List<Base_monster_copy_pro> ee = new List<Base_monster_copy_pro>();
                ee.Add(listCopyPro[i]);
                tt.Add(listCopyPro[i].chapter, ee);
            }
        }
        foreach (int tempKey in tt.Keys)
        {
            // Dictionary keys are distinct chapters, so the lookup runs for each group. currCopy
            // becomes that chapter's copy with pass 1, or null if there is none.
            if (currCopy == null || (currCopy != null && currCopy.part != tt[tempKey][0].chapter))
            {
                List<Base_monster_copy> listBaseCopy = DataPort.monsterC.GetBaseCopyBuyChapter(tt[tempKey][0].chapter);
                currCopy = listBaseCopy.Find(p => { return p.pass == 1; });
            }
            // Each chapter adds a type 1 row and a type 2 row that hold the same entry list and
            // copy.
            listViewVo.Add(new MonsterCard.MonsterGroupProtView_VO(1, tt[tempKey], currCopy));
            listViewVo.Add(new MonsterCard.MonsterGroupProtView_VO(2, tt[tempKey], currCopy));
        }
        tableView.ReloadData(-1, false);
        setProperty();
    }

    /// <summary>
    /// 属性计算
    /// </summary>
    private void setProperty()
    {
        // Index 0 fills labels 0 to 3 and index 1 fills labels 4 to 7, each in the order hp, pDef,
        // attack, mDef, formatted with no decimals (for example, 12.6 becomes "13").
        Property[] _pp = DataPort.monsterC.PropertyMonster(DataPort.monsterC.GetCopyAll(), true);
        Property _p1 = _pp[0];
        Property _p2 = _pp[1];
        languageLabel[0].text = _p1.hp.ToString("f0");
        languageLabel[1].text = _p1.pDef.ToString("f0");
        languageLabel[2].text = _p1.attack.ToString("f0");
        languageLabel[3].text = _p1.mDef.ToString("f0");
        languageLabel[4].text = _p2.hp.ToString("f0");
        languageLabel[5].text = _p2.pDef.ToString("f0");
        languageLabel[6].text = _p2.attack.ToString("f0");
        languageLabel[7].text = _p2.mDef.ToString("f0");
    }

    public void onClickClose()
    {
        MainController.CloseUIToView("MonsterGroupPro");
    }

    /// <summary>
    /// 销毁
    /// </summary>
    private void OnDestroy()
    {
        instances = null;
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
        return "M_Cell" + listViewVo[i].typeOf;
    }

    private RectTransform transformOfIndex(TableView t, int i)
    {
        // A recycled cell of the same type identifier is used when available; otherwise type 1
        // clones the title template and type 2 the info template.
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
                cellRect = Instantiate<Transform>(prefabInfo) as RectTransform;
            }
            cellRect.gameObject.SetActive(true);
        }
        // Cells without a MonsterGroupProCell component are returned without data being set.
        MonsterCard.MonsterGroupProCell proCell = cellRect.GetComponent<MonsterCard.MonsterGroupProCell>();
        if (proCell)
        {
            proCell.setData(listViewVo[i]);
        }
        return cellRect;
    }
}
