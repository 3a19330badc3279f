/*
 * Renders one guild research log entry as a single localized line built from the player name,
 * research name, amount and time, formatted as yyyy-MM-dd HH:mm:ss.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GuildScienceLogCell : UIViewController<GuildScienceLogCellVo>
{
    [SerializeField]
    private Text txt_info;

    void Start()
    {

    }

    void Update()
    {

    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        txt_info.text = Language.Get(23171, new string[] { Data.playerName, Data.sname, Data.num.ToString(), Func.GetTime(Data.time.ToString()).ToString("yyyy-MM-dd HH:mm:ss") });
    }
}

public class GuildScienceLogCellVo
{
    public int sid;
    public string sname;
    public string playerName;
    public int time;
    public int num;
}
