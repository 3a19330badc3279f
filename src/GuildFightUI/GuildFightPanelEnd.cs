/*
 * Shows the end-of-fight result for both guilds side by side. Blue is our members and red is the
 * enemy's, each in its own TableView sorted by score. setData supplies the member lists, the win
 * flag and the icon JSON. If setData runs before Start, the data is only stored and Start draws
 * it; after Start, each setData call redraws at once. The same panel shows the win marker, the
 * thumbs-up text, and buttons that open the rank view or request the thumbs-up list from the
 * server.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace GuildFightUI
{
  public class GuildFightPanelEnd : MonoBehaviour
  {
    [SerializeField]
    private GameObject cellRes;
    [SerializeField]
    private TableView tabViewBlue;
    [SerializeField]
    private TableView tabViewRed;
    [SerializeField]
    private Transform winTipL;
    [SerializeField]
    private Transform winTipR;
    [SerializeField]
    private Text txtGoodNum;
    [SerializeField]
    private Text txtGoodTip;
    /// <summary>
    /// Each entry is a JSON object with a "uid" field, used to match an icon to a member row.
    /// </summary>
    private List<JsonData> listIconMy;
    private List<JsonData> listIconEnemy;

    private List<User_guild_member> listDataMy = new List<User_guild_member>();
    private List<User_guild_member> listDataEnemy = new List<User_guild_member>();
    /// <summary>
    /// This flag stays true until Start runs. setData checks it so the panel is not drawn before
    /// Start has run.
    /// </summary>
    private bool isAwake = true;
    private bool isMyWin = true;
    void Awake()
    {
      cellRes.transform.SetLocalScaleX(0f);
    }

    // Use this for initialization
    void Start()
    {
      isAwake = false;
      action();
    }

    public void setData(List<User_guild_member> _listDataMy, List<User_guild_member> _listDataEnemy, bool _isMyWin, List<JsonData> _listIconMy, List<JsonData> _listIconEnemy)
    {
      isMyWin = _isMyWin;
      listDataMy = _listDataMy;
      listDataEnemy = _listDataEnemy;
      listIconMy = _listIconMy;
      listIconEnemy = _listIconEnemy;
      if (!isAwake)
      {
        action();
      }
    }

    void action()
    {
      // Sorting happens in place on the caller's lists, so their order changes too.
      listDataMy.Sort(sortFight);
      listDataEnemy.Sort(sortFight);

      // The delegates are set again on every redraw, but they capture the fields rather than the
      // lists themselves, so they always read the current data.
      setViewBlue();
      setViewRed();
      tabViewBlue.ReloadData();
      tabViewRed.ReloadData();
      UpdataUI();
    }

    /// <summary>
    /// Sorts members from highest scoreShow to lowest. For scores 10, 30, 20 the order becomes 30,
    /// 20, 10, and the row numbers passed as i+1 become 1, 2, 3. Members with equal scores compare
    /// as 0, and List.Sort gives no fixed order between them.
    /// </summary>
    int sortFight(User_guild_member a, User_guild_member b)
    {
      if (a.scoreShow > b.scoreShow)
      {
        return -1;
      }
      else if(a.scoreShow < b.scoreShow)
      {
        return 1;
      }

      return 0;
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
        RectTransform cell = t.DequeueReusabelCell(i);
        GuildFightMenberShowCell cc;
        if (cell == null)
        {
          // Like the red table, new blue rows are widened back from the hidden template here.
          cell = GameObject.Instantiate(cellRes).gameObject.GetComponent<RectTransform>();
          cell.SetLocalScaleX(1f);
          cc = cell.gameObject.GetComponent<GuildFightMenberShowCell>();
        }
        else
        {
          cc = cell.gameObject.GetComponent<GuildFightMenberShowCell>();
        }

        // The uid in the JSON is parsed from text and compared with the member's uid. Find returns
        // null when no icon entry matches.
        JsonData thisIconData = listIconMy.Find(p => int.Parse(p["uid"].ToString()) == listDataMy[i].uid);
        // The true flag marks this row as our side. The win flag is passed as it is here and
        // inverted for the red table.
        cc.setData(listDataMy[i], true, i + 1, isMyWin, thisIconData);
        return cell;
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
        RectTransform cell = t.DequeueReusabelCell(i);
        GuildFightMenberShowCell cc;
        if (cell == null)
        {
          cell = GameObject.Instantiate(cellRes).gameObject.GetComponent<RectTransform>();
          cell.SetLocalScaleX(1f);
          cc = cell.gameObject.GetComponent<GuildFightMenberShowCell>();
        }
        else
        {
          cc = cell.gameObject.GetComponent<GuildFightMenberShowCell>();
        }
        JsonData thisIconData = listIconEnemy.Find(p => int.Parse(p["uid"].ToString()) == listDataEnemy[i].uid);
        cc.setData(listDataEnemy[i], false, i + 1, !isMyWin, thisIconData);
        return cell;
      };
    }

    public void UpdataUI()
    {
      // addthum is split on ':' and its second segment is shown in the text.
      txtGoodNum.text = Language.Get(23271, new string[] { StringExtensions.ToArray(DataPort.BaseInit.addthum, ':')[1] });
      winTipL.transform.SetLocalScaleX(isMyWin ? 1f : 0f);
      // Exactly one of the two win markers is visible: the left one when we won, the right one
      // otherwise.
      winTipR.transform.SetLocalScaleX(isMyWin ? 0f : 1f);

      Base_vip vipBase = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);

      // Shows remaining thumbs-ups over the VIP allowance. For example, an allowance of 5 with 2
      // used shows "3/5".
      txtGoodTip.text = Language.Get(23265, new string[] { ((vipBase.thumbs - DataPort.guild.GetMyMember().num) + "/" + vipBase.thumbs).ToString() });
    }

    public void Clear()
    {
      listDataEnemy.Clear();
      // The icon lists may never have been set, so they are null-checked, while the member lists
      // always start out as empty lists.
      listDataMy.Clear();

      if (listIconMy != null)
        listIconMy.Clear();

      if (listIconEnemy != null)
        listIconEnemy.Clear();


      tabViewBlue.ReloadData();
      tabViewRed.ReloadData();
    }

    public void onClickRank()
    {
      GuildFightRank.Show();
    }

    public void onClickMyGood()
    {
      LitJson.JsonData jd = new JsonData();
      SocketController.api("GuildFight.getThumb", jd, (p) =>
      {
        // The response is ignored unless it has "userlist". Its "totalNum" is optional and, when
        // present, is stored in a static field before the screen opens.
        if (p.Contains("userlist"))
        {
          JsonData userlist = p["userlist"];
          List<GuildFightPetVO> userTeam = new List<GuildFightPetVO>();
          for (int i = 0; i < userlist.Count; i++)
          {
            userTeam.Add(new GuildFightPetVO(userlist[i]));
          }

          if (p.Contains("totalNum"))
          {
            GuildFightGood.goodNum = int.Parse(p["totalNum"].ToString());
          }
          //去玩家详细界面看点赞信息
          GuildMain.OpenUI("GuildFightGood", null, userTeam);

        }
      }, true);

    }
  }
}
