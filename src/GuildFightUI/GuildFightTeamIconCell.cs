/*
 * Draws one pet slot in a team row. It passes pid, level and growth on to a GuildFightPetCell and
 * keeps the HP bar and grey state itself. pid starts at -1 to mean no pet has been set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GuildFightUI
{
  public class GuildFightTeamIconCell : MonoBehaviour
  {
    [SerializeField]
    private GuildFightPetCell iconParent;
    [SerializeField]
    private SlideHPTip slideHP;

    int pid = -1;
    int hp;
    int lv;
    int grow;
    // Use this for initialization
    void Start()
    {

    }

    public void setData(int _pid,int _hp,int _lv,int _grow)
    {
      pid = _pid;
      hp = _hp;
      lv = _lv;
      grow = _grow;
      updataUI();
    
    }

    public void updataUI()
    {
      if (pid != -1)
      {
        // hp is always passed as -1, so the pet cell's own HP bar stays hidden and only this
        // cell's bar is used.
        iconParent.setData(pid, lv, grow, -1);
        Func.SetGrey(iconParent.gameObject, hp <= 0);
      }

      // The bar is hidden when there is no pet, during statusType 1, or when the pet is dead.
      // Otherwise hp is read as a percentage, so hp 60 scales the bar to 0.6.
      if (pid == -1 
         || DataPort.guildFight.statusType == 1 
         || hp <= 0)
      {
        slideHP.transform.SetLocalScaleX(0);
      }
      else
      {
        slideHP.transform.SetLocalScaleX(1);
        float v = hp / 100f;
        slideHP.SetScaleXOnly(v);
      }
      
    }

    public void Clear()
    {
      iconParent.Clear();
      slideHP.transform.SetLocalScaleX(0);
      Func.SetGrey(iconParent.gameObject, false);
    }
  }
}
