/*
 * Fills one row of the guild ranking. It picks a background sprite for the top three places and
 * otherwise uses the last sprite in the array. It shows the guild's name, level, server and
 * record, or placeholder text and zero counts when the row has no guild data.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GuildFightUI
{
  public class GuildFightRankCell : MonoBehaviour
  {
    [SerializeField]
    private Text txtRank;
    [SerializeField]
    private Sprite[] rankBGs;
    [SerializeField]
    private Image imgBG;
    [SerializeField]
    private Guild_IconCell iconCell;
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Text txtLvAndServer;
    [SerializeField]
    private Text txtWin;
    [SerializeField]
    private Text txtLose;
    [SerializeField]
    private Text txtWin2;

    RankCellVo data;
    int rank;

    // Use this for initialization
    void Start()
    {

    }

    public void setData(RankCellVo _data)
    {
      rank = _data.rank;
      data = _data;
      updateUI();
    }

    void updateUI()
    {
      // Ranks 1 to 3 map to indexes 0 to 2, and any other rank, including -1, uses the last
      // sprite. The array therefore needs at least four entries for every rank to get its own
      // background.
      if (rank > 0 && rank <= 3)
      {
        imgBG.sprite = rankBGs[rank - 1];
      }
      else
      {
        imgBG.sprite = rankBGs[rankBGs.Length - 1];
      }

      if (rank == -1)
      {
        // A rank of -1 is shown as "0".
        txtRank.text = "0";
      }
      else
      {
        txtRank.text = rank.ToString();
      }

      if (data.data != null)
      {
        txtName.text = data.data.name;
        txtLvAndServer.text = Language.Get(23235, new string[] { data.data.lv.ToString() }) + " " + data.data.sname;
        txtWin.text = data.data.win.ToString();
        txtLose.text = data.data.fail.ToString();
        txtWin2.text = data.data.allwin.ToString();
        iconCell.setData(data.data.iconid);
      }
      else
      {
        txtName.text = Language.Get(23236);
        txtLvAndServer.text = string.Empty;
        txtWin.text = "0";
        txtLose.text = "0";
        txtWin2.text = "0";
        // With no guild data, icon id 1 is shown.
        iconCell.setData(1);
      }
    }
  }
}
