/*
 * Draws one team row on the attack screen and starts a fight against the enemy team linked to it.
 * A row without a fight button only shows information: its number, power, pets and fight state. A
 * row with a button enables it first, then disables it for each blocking case: a level lock, an
 * empty team, a team that is all dead or already fighting, or an enemy that is all dead or empty.
 * onClickFight checks the enemy and our team again, then asks the server to start the fight and
 * hands the returned players to the guild fight data.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace GuildFightUI
{
  public class GuildFightToFightCell : MonoBehaviour
  {
    [SerializeField]
    private Text txtNum;
    [SerializeField]
    private Text txtFight;
    [SerializeField]
    private Text txtFightTip;
    [SerializeField]
    private GuildFightTeamIconCell[] iconS;
    [SerializeField]
    private Button btnFight;
    [SerializeField]
    private GameObject fightEff;

    User_guild_fight_team data;
    public User_guild_fight_team enemyData;
    int index;
    /// <summary>
    /// These cache the split formation and blood arrays from the last setPetIcon call, for getHP.
    /// </summary>
    string[] pets;
    string[] hps;
    // Use this for initialization
    void Start()
    {

    }

    public void setData(User_guild_fight_team _data, int _index,User_guild_fight_team _enemyData)
    {
      data = _data;
      index = _index;
      enemyData = _enemyData;
      updataUI();
    }

    void updataUI()
    {
      if (fightEff != null)
      {
        fightEff.gameObject.SetActive(false);
        if (DataPort.guildFight.statusType == 2 && data != null)
        {
          fightEff.gameObject.SetActive(data.isfight);
        }
      }

      txtFightTip.transform.SetLocalScaleX(0f);
      txtFight.transform.SetLocalScaleX(0.8f);

      // The display-only branch reads data.fight without a null check, so data must be set
      // whenever btnFight is absent.
      if (btnFight == null)
      {
        txtNum.text = Language.Get(23237, new string[] { index.ToString() });

        txtFight.text = Language.Get(106) + data.fight;
        setPetIcon();

        if (DataPort.guildFight.statusType == 2)
        {
          if (data.blood.Equals("0,0,0"))
          {
            txtFight.text = Language.Get(23239);
          }
          else if (data.isfight)
          {
            txtFightTip.transform.SetLocalScaleX(1f);
            txtFight.transform.SetLocalScaleX(0f);
            if (string.IsNullOrEmpty(data.fightname))
            {
              txtFightTip.text = Language.Get(23241);
            }
            else
            {
              if (data.activeid > 0)
              {
                txtFightTip.text = Language.Get(23242, new string[] { data.fightname });
              }
              else
              {
                txtFightTip.text = Language.Get(23243, new string[] { data.fightname });
              }
            }
          }
          else
          {
            txtFight.text = Language.Get(106) + data.fight;
          }
        }
        return;
      }

      // The button is reset to enabled and not grey at the start of each redraw. Each blocking
      // check below can only turn it off, so a reused cell does not carry over an old disabled
      // state.
      btnFight.interactable = true;

      Func.SetGrey(btnFight.gameObject, false);


      Base_guild_fight lvInfo = Singleton.Instance.DBH.SelectFirstDB<Base_guild_fight>("base_guild_fight", "id=1");
      txtNum.text = Language.Get(23237, new string[] { index.ToString() });
      // A level lock greys the button but still draws the team below it.
      if (lvInfo != null && lvInfo.lv(index) > DataPort.user.data.lv)
      {
        btnFight.interactable = false;

        Func.SetGrey(btnFight.gameObject, true);
      }


      if (data == null || data.IsEmptyFormat)
      {
        for (int i = 0; i < iconS.Length; i++)
        {
          iconS[i].Clear();
        }

        txtFight.text = Language.Get(23236);

        btnFight.interactable = false;

        Func.SetGrey(btnFight.gameObject, true);

        return;
      }

      setPetIcon();

      if (DataPort.guildFight.statusType == 2)
      {
        if (data.blood.Equals("0,0,0"))
        {
          txtFight.text = Language.Get(23239);

          btnFight.interactable = false;

          Func.SetGrey(btnFight.gameObject, true);
        }
        else if (data.isfight)
        {
          txtFightTip.transform.SetLocalScaleX(1f);
          txtFight.transform.SetLocalScaleX(0f);
          if (string.IsNullOrEmpty(data.fightname))
          {
            txtFightTip.text = Language.Get(23241);
          }
          else
          {
            if (data.activeid > 0)
            {
              txtFightTip.text = Language.Get(23242, new string[] { data.fightname });
            }
            else
            {
              txtFightTip.text = Language.Get(23243, new string[] { data.fightname });
            }
          }
          btnFight.interactable = false;

          Func.SetGrey(btnFight.gameObject, true);
        }
        else
        {
          txtFight.text = Language.Get(106) + data.fight;
        }
      }
      else
      {
        txtFight.text = Language.Get(106) + data.fight;
      }

      // Even a ready team cannot attack an enemy that is all dead or has no pets.
      if (enemyData != null)
      {
        if (enemyData.IsAllDie || enemyData.IsEmptyFormat)
        {
          btnFight.interactable = false;

          Func.SetGrey(btnFight.gameObject, true);
        }
      }
    }

    void setPetIcon()
    {
      if (data == null)
      {
        for (int i = 0; i < iconS.Length; i++)
        {
          iconS[i].Clear();
        }

        return;
      }

      //BloodShow = 0,2,0
      pets = data.formation.ToArray(',');
      hps = data.blood.ToArray(',');
      string[] lvArr = data.lv.ToArray(',');
      string[] growArr = data.grow.ToArray(',');
      for (int i = 0; i < pets.Length; i++)
      {
        if (!(pets[i]).Equals("0"))
        {
          iconS[i].setData((int.Parse(pets[i])), int.Parse(hps[i]), int.Parse(lvArr[i]), int.Parse(growArr[i]));
        }
        else
        {
          iconS[i].Clear();
        }
      }
    }

    public void onClickFight()
    {
      // The enemy and our team are checked again here because their state can change between
      // drawing and clicking. Each case shows its own tip.
      if (enemyData == null || data == null) return;

      if (enemyData.IsAllDie)
      {
        DataPort.tip.ViewSys(Language.Get(23244));
        return;
      }

      if (enemyData.isfight)
      {
        DataPort.tip.ViewSys(Language.Get(23245));
        return;
      }

      if (data.isfight)
      {
        DataPort.tip.ViewSys(Language.Get(23246));
        return;
      }

      LitJson.JsonData jd = new LitJson.JsonData();
      jd["id"] = data.id;
      jd["enemyid"] = enemyData.id;
      SocketController.api("GuildFight.startFight", jd, (cbd) =>
      {
        FightPlayerVO players = null;
        // A response without "players" counts as failure, shows tip 31049 and does not enter the
        // fight.
        if (cbd.Contains("players"))
        {
          players = new FightPlayerVO();
          players.SetData(cbd["players"], FightStartTypeEnum.Guild);
        }
        if (players == null)
        {
          DataPort.tip.ViewSys(Language.Get(31049));
          return;
        }

        DataPort.guildFight.GoToFight(data, enemyData, players);

      }, true);
    }

    /// <summary>
    /// Finds pid in the parallel pet and HP arrays and returns its HP. For pets "12,7" and hps
    /// "80,100", pid 7 gives 100. A pid that is not found gives 0.
    /// </summary>
    int getHP(string[] _pet, string[] _hps, int pid)
    {
      for (int i = 0; i < _pet.Length; i++)
      {
        if (int.Parse(_pet[i]) == pid)
        {
          return int.Parse(_hps[i]);
        }
      }

      return 0;
    }
  }
}
