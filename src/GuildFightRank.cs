/*
 * Shows the guild fight ranking, with a second tab for awards. Show requests GuildFight.ranking,
 * turns the ranklist array into User_guild objects and opens this window with that list as its
 * payload. onBeforEnter then reads the payload back from UIViewPipeline and fills the rank panel.
 * The tab handlers switch between the rank panel, hidden by scale, and the award panel, hidden by
 * deactivation.
 */
using UnityEngine;
using System.Collections;
using GuildFightUI;
using System.Collections.Generic;
using LitJson;
using System;

public class GuildFightRank : MonoBehaviour {

    [SerializeField]
    TabController tab;
    [SerializeField]
    GuildFightPanelRank panelRank;
    [SerializeField]
    GuildFightPanelAward panelAward;
    List<User_guild> listData;
	void Awake () {
        tab.OnSwitchTab(0);
        panelRank.transform.SetLocalScaleX(1);
        panelAward.gameObject.SetActive(false);
	}

    public void onBeforEnter()
    {
        object obj= UIViewPipeline.Get("GuildFightRank", false);
        // The payload must be exactly a List<User_guild>; anything else leaves listData unset and
        // the panel unfilled.
        if(obj!=null&&obj.GetType()==typeof(List<User_guild>))
        {
            listData = obj as List<User_guild>;
            updataUI();
            panelRank.setData(listData);
        }
    }

    void updataUI()
    {
        
    }


    public void onClickRank()
    {
        panelRank.transform.SetLocalScaleX(1);
        panelAward.gameObject.SetActive(false);
        panelRank.setData(listData);
    }
    /// <summary>
    /// The award panel is reloaded on every switch to this tab.
    /// </summary>
    public void onClickAward()
    {
        panelRank.transform.SetLocalScaleX(0);
        panelAward.gameObject.SetActive(true);
        panelAward.Reload();
    }

    public void onClickClose()
    {
        MainController.CloseUI("GuildFightRank");
    }

  
    public static void Show()
    {
        JsonData sendData = new JsonData();
        SocketController.api("GuildFight.ranking", sendData, (p) =>
            {

                IDictionary temp = p;
                // Without a ranklist key the window is not opened at all.
                if (temp.Contains("ranklist"))
                {
                    List<User_guild> _list = new List<User_guild>();
                    for (int i = 0; i < p["ranklist"].Count; i++)
                    {
                        _list.Add(new User_guild(p["ranklist"][i]));
                    }
                    GuildMain.OpenUI("GuildFightRank",null,_list);
                }
            });
    }
}
