using System.Collections.Generic;
using UnityEngine;

namespace GuildFightUI
{
  /// <summary>
  /// Ready and fighting phases: both guilds' teams side by side, blue for the player's guild and red
  /// for the enemy, ranked by their order in the lists.
  /// </summary>
  public class GuildFightPanelReady : MonoBehaviour
  {
    [SerializeField]
    private GameObject cellRes;
    [SerializeField]
    private TableView tabViewBlue;
    [SerializeField]
    private TableView tabViewRed;

    private List<User_guild_fight_team> listDataMy = new List<User_guild_fight_team>();
    private List<User_guild_fight_team> listDataEnemy = new List<User_guild_fight_team>();
    /// <summary>
    /// Data set before Start is only stored; Start draws it once.
    /// </summary>
    private bool isAwake = true;

    void Awake()
    {
      cellRes.transform.SetLocalScaleX(0f);
      setViewBlue();
      setViewRed();
    }

    void Start()
    {
      isAwake = false;
      action();
    }

    public void setData(List<User_guild_fight_team> _listDataMy, List<User_guild_fight_team> _listDataEnemy)
    {
      listDataMy = _listDataMy ?? new List<User_guild_fight_team>();
      listDataEnemy = _listDataEnemy ?? new List<User_guild_fight_team>();
      if (!isAwake)
      {
        action();
      }
    }

    void action()
    {
      tabViewBlue.ReloadData();
      tabViewRed.ReloadData();
    }

    private void setViewBlue()
    {
      tabViewBlue.delegateNumberOfCells = (TableView t) =>
      {
        return listDataMy.Count;
      };

      tabViewBlue.delegateSizeOfIndex = (t, i) =>
      {
        return 130;
      };

      tabViewBlue.delegateTransformOfIndex = (t, i) =>
      {
        return newCell(t, i, listDataMy[i], true);
      };
    }

    private void setViewRed()
    {
      tabViewRed.delegateNumberOfCells = (TableView t) =>
      {
        return listDataEnemy.Count;
      };

      tabViewRed.delegateSizeOfIndex = (t, i) =>
      {
        return 130;
      };

      tabViewRed.delegateTransformOfIndex = (t, i) =>
      {
        return newCell(t, i, listDataEnemy[i], false);
      };
    }

    private RectTransform newCell(TableView t, int i, User_guild_fight_team data, bool isMy)
    {
      RectTransform cell = t.DequeueReusabelCell(i);
      if (cell == null)
      {
        cell = GameObject.Instantiate(cellRes).gameObject.GetComponent<RectTransform>();
        cell.SetLocalScaleX(1f);
      }
      GuildFightMenberCell cc = cell.gameObject.GetComponent<GuildFightMenberCell>();
      cc.setData(data, isMy, i + 1);
      return cell;
    }

    /// <summary>
    /// Empties the tables; the caller's lists are left as they are.
    /// </summary>
    public void Clear()
    {
      listDataMy = new List<User_guild_fight_team>();
      listDataEnemy = new List<User_guild_fight_team>();
      tabViewBlue.ReloadData();
      tabViewRed.ReloadData();
    }
  }
}
