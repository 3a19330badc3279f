/*
 * Shows the guild fight reward table in a scrolling TableView. Awake hides the row template and
 * wires the table's callbacks. Reload loads the reward rows from the database the first time and
 * then redraws the table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GuildFightUI
{
  public class GuildFightPanelAward : MonoBehaviour
  {
    [SerializeField]
    private GameObject cellRes;
    [SerializeField]
    private TableView tbView;
    private List<Base_guild_fight_award> listRankBase;

    void Awake()
    {
      // The template is hidden by scaling its width to zero, not by deactivating it, so new copies
      // start invisible and must be scaled back to 1.
      cellRes.transform.SetLocalScaleX(0f);
      tbView.delegateNumberOfCells = (TableView t) =>
      {
        // listRankBase stays null until Reload fills it, so the table should not be asked to draw
        // before Reload is called.
        return listRankBase.Count;
      };

      tbView.delegateSizeOfIndex = (t, i) =>
      {
        return 200;
      };

      tbView.delegateTransformOfIndex = (t, i) =>
      {
        // A recycled row already carries its cell component, so only a new copy of the template
        // needs its scale restored.
        RectTransform cell = t.DequeueReusabelCell(i);
        GuildFightAwardCell cc;
        if (cell == null)
        {
          cc = GameObject.Instantiate(cellRes).gameObject.GetComponent<GuildFightAwardCell>();
          cc.transform.SetLocalScaleX(1f);
          cell = cc.GetComponent<RectTransform>();
        }
        else
        {
          cc = cell.GetComponent<GuildFightAwardCell>();
        }
        cc.setData(listRankBase[i]);
        return cell;
      };
    }

    // Use this for initialization
    void Start()
    {

    }

    void updataUI()
    {
      if (listRankBase == null)
      {
        // The table is queried only once; later reloads redraw the same cached list.
        listRankBase = Singleton.Instance.DBH.SelectDB<Base_guild_fight_award>("base_guild_fight_award", "1");
      }

      tbView.ReloadData();
    }

    public void Reload()
    {
      updataUI();
    }
  }
}
