/*
 * Shows one guild's icon, name and level. setData calls before Start only store the guild, Start
 * draws it once, and later setData calls redraw at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GuildFightUI
{
  public class GuildFightTopCell : MonoBehaviour
  {
    public User_guild data;
    [SerializeField]
    private Guild_IconCell img;
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Text txtInfo;

    public bool isAwake = true;
    // Use this for initialization
    void Start()
    {
      updataUI();
      // The flag is cleared after the first draw, so later setData calls redraw immediately.
      isAwake = false;
    }

    public void setData(User_guild _data)
    {
      data = _data;
      if (!isAwake)
        updataUI();
    }

    void updataUI()
    {
      // Null data leaves whatever was shown before.
      if (data == null) return;

      txtName.text = data.name;
      txtInfo.text = Language.Get(47) + data.lv;
      img.setData(data.iconid);
    }
  }
}
