/*
 * Draws one of the player's own guild fight teams and opens the formation editor for it. updataUI
 * shows either a level lock or the formation button. It then fills up to three pet icons from the
 * team's comma-separated formation, blood, level and growth strings. During the fight stage
 * (statusType 2) it shows the team's fight state. onClickFormat builds formation data that
 * excludes pets already used in the player's other teams, then hides the surrounding panels until
 * the editor has entered its state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GuildFightUI
{
  public class GuildFightTeamCell : MonoBehaviour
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
    private Text txtLock;
    [SerializeField]
    private Text txtKillName;
    [SerializeField]
    private Button btnFormat;
    [SerializeField]
    private GameObject fightEff;

    User_guild_fight_team data;
    int index;

    // Use this for initialization
    void Start()
    {

    }

    public void setData(User_guild_fight_team _data, int _index)
    {
      data = _data;
      index = _index;
      updataUI();
    }

    void updataUI()
    {
      // The fight effect is hidden first and turned on again only during the fight stage, so a
      // reused cell does not keep it after the fight ends.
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
      txtKillName.transform.SetLocalScaleX(0f);
      Base_guild_fight lvInfo = Singleton.Instance.DBH.SelectFirstDB<Base_guild_fight>("base_guild_fight", "id=1");
      txtNum.text = Language.Get(23237, new string[] { index.ToString() });
      // The required level comes from row id=1 of base_guild_fight, looked up by team index. If
      // the player is below it, the format button is hidden and the lock text shows the level
      // needed.
      if (lvInfo != null && lvInfo.lv(index) > DataPort.user.data.lv)
      {
        btnFormat.transform.SetLocalScaleX(0f);
        txtLock.text = Language.Get(23238, new string[] { lvInfo.lv(index).ToString() });
        txtLock.transform.SetLocalScaleX(1f);
      }
      else
      {
        txtLock.transform.SetLocalScaleX(0f);
        // Teams that are already unlocked still cannot be edited during the fight stage.
        if (DataPort.guildFight.statusType == 2)
        {
          btnFormat.transform.SetLocalScaleX(0f);
        }
        else
        {
          btnFormat.transform.SetLocalScaleX(1f);
        }
      }

      if (data == null || data.IsEmptyFormat)
      {
        for (int i = 0; i < iconS.Length; i++)
        {
          iconS[i].Clear();
        }

        txtFight.text = Language.Get(23236);
        return;
      }

      //BloodShow = 0,2,0
      string[] petArr = data.formation.ToArray(',');
      string[] hpsArr = data.blood.ToArray(',');
      string[] lvArr = data.lv.ToArray(',');
      string[] growArr = data.grow.ToArray(',');
      for (int i = 0; i < petArr.Length; i++)
      {
        if (!(petArr[i]).Equals("0"))
        {
          iconS[i].setData((int.Parse(petArr[i])), int.Parse(hpsArr[i]), int.Parse(lvArr[i]), int.Parse(growArr[i]));
        }
        else
        {
          iconS[i].Clear();
        }
      }

      if (DataPort.guildFight.statusType == 2)
      {
        // A blood string of "0,0,0" means every pet is down, so the team shows text 23239 and the
        // name of whoever beat it.
        if (data.blood.Equals("0,0,0"))
        {
          txtFight.text = Language.Get(23239);
          if(!txtKillName.gameObject.activeSelf)
            txtKillName.gameObject.SetActive(true);

          txtKillName.transform.SetLocalScaleX(1f);
          txtKillName.text = Language.Get(23240) + "\n" + data.beatname;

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
            // Which of the two texts is used depends on whether activeid is positive. An empty
            // fightname uses a third text instead.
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
      else
      {
        txtFight.text = Language.Get(106) + data.fight;
      }

    }

    public void onClickFormat()
    {
      ForamtionData fdata = new ForamtionData();
      fdata.curFormationType = FormationType.GUILDFIGHT;
      fdata.guildFightData = new GuildFightData();
      fdata.guildFightData.curTeam = index;
      // An empty team starts the editor with three zero slots.
      fdata.guildFightData.strPet = data == null || data.IsEmptyFormat ? "0,0,0".ToArray(',') : data.formation.ToArray(',');

      List<int> myAllPid = new List<int>();
      // Only this user's teams are scanned, and the team being edited is skipped, so its own pets
      // stay available while pets in other teams are taken out of the choice list.
      List<User_guild_fight_team> allteam = DataPort.guildFight.ListMyTeam.FindAll(p => p.uid == DataPort.user.data.uid);
      for (int i = 0; i < allteam.Count; i++)
      {
        if (allteam[i].teamid != index)
        {
          if (!allteam[i].IsEmptyFormat)
          {
            string[] pets = allteam[i].formation.ToArray(',');
            for (int j = 0; j < pets.Length; j++)
            {
              myAllPid.Add(int.Parse(pets[j]));
            }
          }
        }
      }

      List<User_pet> fullPets = new List<User_pet>();
      List<User_pet> userPets = DataPort.pet.GetAllUserPet();
      for (int i = 0; i < userPets.Count; i++)
      {
        if (myAllPid.IndexOf(userPets[i].pid) == -1)
        {
          fullPets.Add(userPets[i]);
        }
      }

      fdata.guildFightData.listUserPetG = fullPets;

      // The editor is loaded under this cell's grandparent. Once it loads, the list and team
      // panels are hidden, and FormatCB is hooked to state transform 1's after-enter event to show
      // them again.
      UIViewSwitcher.LoadToState(transform.parent.parent, "Formation", ViewState.Show, fdata, true, false, false, (o) =>
      {
        showHidePanel(false);
        UIView view = o.GetComponent<UIView>();
        view.stateTransform[1].callAfterEnterState.AddListener(this.FormatCB);
      });
    }

    public void FormatCB()
    {
      showHidePanel(true);
    }

    void showHidePanel(bool isShow)
    {

      // Either panel may not exist, so each is scaled separately and only when present.
      if (GuildFightList.instance != null)
        GuildFightList.instance.gameObject.transform.SetLocalScaleX(isShow ? 1f : 0f);

      if (GuildFightMyTeam.instance != null)
        GuildFightMyTeam.instance.gameObject.transform.SetLocalScaleX(isShow ? 1f : 0f);
    }
  }
}
