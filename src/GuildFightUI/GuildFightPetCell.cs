/*
 * Draws one pet slot with its level, star growth and a pet icon. The pet icon is created on first
 * use and reused afterwards. An optional HP bar appears only during the fight stage. The hp field
 * defaults to -1, which means no HP to show, and hp values are treated as percentages.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GuildFightUI
{
  public class GuildFightPetCell : MonoBehaviour
  {
    [SerializeField]
    private Transform cellParent;
    [SerializeField]
    private float starScale = 0.7f;
    [SerializeField]
    private Text txtLv;
    [SerializeField]
    private RiseStar star;
    [SerializeField]
    private SlideHPTip slideHp;

    private int hp = -1;//這個是特殊的
    private int pid;
    private int lv;
    private int grow;
    private CommonCell cell;

    /// <summary>
    /// Read at click time, so it can be set before or after the icon is created.
    /// </summary>
    public System.Action onClickCB;

    // Use this for initialization
    void Awake()
    {
      txtLv.text = string.Empty;
      star.transform.SetLocalScaleX(0f);
    }

    public void setData(GuildFightPetVO _data)
    {
      // This overload leaves hp untouched, so the HP bar follows whatever the last hp value was.
      pid = _data.pid;
      lv = _data.lv;
      grow = _data.grow;
      updataUI();
    }

    public void setData(int _pid, int _lv, int _grow, int _hp = -1)
    {
      hp = _hp;
      pid = _pid;
      lv = _lv;
      grow = _grow;
      updataUI();
    }

    private void updataUI()
    {
      cellParent.transform.SetLocalScaleX(1f);
      txtLv.text = "L" + lv;
      star.transform.SetLocalScaleX(starScale);
      star.Grow = grow;
      Base_pet basePet = DataPort.pet.SelectFirstBase(pid);

      if (cell == null)
      {
        // The icon is created lazily and reused, so its pointer callbacks are attached only once.
        cell = CommonCell.Create(cellParent);

        cell.onPointerDown = (p) => { };

        cell.onPointerClick = (p) =>
        {
          if (onClickCB != null)
          {
            onClickCB();
          }
        };
      }
      cell.Data = new CommonCellData(basePet, 0);
      cell.setStar(false);
      // The grey state is cleared before the HP checks, so a reused slot does not stay grey from a
      // pet that had died.
      Func.SetGrey(this.gameObject, false, true);

      if (slideHp == null)
      {
        return;
      }

      // The bar appears only when statusType is 2 and a real hp was given. For hp 0 the bar is
      // hidden and the slot turns grey. For hp 45 the bar is scaled to 0.45.
      if (DataPort.guildFight.statusType == 2 && hp != -1)
      {
        if (hp == 0)
        {
          slideHp.transform.SetLocalScaleX(0);
          Func.SetGrey(this.gameObject, true);
        }
        else
        {
          slideHp.transform.SetLocalScaleX(1);
          slideHp.SetScaleXOnly(hp / 100f);
        }
      }
      else
      {
        slideHp.transform.SetLocalScaleX(0);
      }
    }

    public void Clear()
    {
      txtLv.text = string.Empty;
      star.transform.SetLocalScaleX(0f);
      cellParent.transform.SetLocalScaleX(0f);
    }
  }
}
