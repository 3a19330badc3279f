using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TowerUI;

/// <summary>
/// Tower ranking tip: one TowerRankingCell per ranked player, the boxes each rank earns, and the
/// time left until the weekly award.
/// </summary>
public class TipTowerRanking : MonoBehaviour
{
    [SerializeField]
    private TowerRankingCell prefCell;
    [SerializeField]
    private Transform container;
    [SerializeField]
    private Text txt_time;

    public static TipTowerRanking instance;

    private List<TowerRankingCell> cells = new List<TowerRankingCell>();
    private List<Base_towerRanking> listRank;

    void Awake()
    {
        instance = this;
    }

    public void OnBeforeEnter()
    {
        TowerRankVO vo = UIViewPipeline.Get("TipTowerRanking") as TowerRankVO;
        if (vo != null)
        {
            setData(vo);
        }
    }

    public void setData(TowerRankVO vo)
    {
        for (int i = 0; i < vo.list.Count; i++)
        {
            if (i >= cells.Count)
            {
                TowerRankingCell cell = Object.Instantiate(prefCell);
                cell.transform.SetParent(container, false);
                cells.Add(cell);
            }
            cells[i].SetData(vo.list[i]);
        }
        for (int i = vo.list.Count; i < cells.Count; i++)
        {
            cells[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Seconds left until the weekly award.
    /// </summary>
    public void updataTime(int remainTime)
    {
        if (remainTime >= 0)
        {
            txt_time.text = Language.Get(27015) + Func.dateFormat("d/h/m/s", remainTime);
        }
    }

    /// <summary>
    /// The award row of a rank: the first row whose id (the last rank it covers) is at or past it.
    /// </summary>
    public Base_towerRanking getLayerBuyRankVO(int rank)
    {
        if (listRank == null)
        {
            listRank = Singleton.Instance.DBH.SelectDB<Base_towerRanking>("base_tower_ranking", string.Empty, "id");
        }
        if (listRank == null)
        {
            return null;
        }
        return listRank.Find(d => d.id >= rank);
    }

    public void OnClose()
    {
        MainController.CloseUI("TipTowerRanking", true);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
