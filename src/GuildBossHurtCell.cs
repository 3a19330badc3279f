/*
 * Renders one row of the boss damage ranking and lets a member with duty above 0 remind a member
 * who has dealt no damage yet. A successful remind marks the row and renders it again with the
 * button greyed.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;

public class GuildBossHurtCell : MonoBehaviour {
    [SerializeField]
    private Text txtRankNum;//排名数
    [SerializeField]
    private Text txtName;//玩家名字
    [SerializeField]
    private Text txtHurtScore;//玩家伤害
    [SerializeField]
    private Image imgBg;
    [SerializeField]
    private Sprite[] sprBg;
    [SerializeField]
    private Button btnRemind;
    User_guild_boss userGuildBoss;
    int index;

    public void SetContent(User_guild_boss _userGuildBoss, int _index)
    {
        userGuildBoss = _userGuildBoss;
        index = _index;
        // A rank of 0 shows the 23268 text instead of a number.
        txtRankNum.text = userGuildBoss.rank == 0 ? Language.Get(23268) : userGuildBoss.rank.ToString();
        txtName.text = userGuildBoss.name;
        txtHurtScore.text = userGuildBoss.count.ToString();
        btnRemind.gameObject.SetActive(false);
        // The remind button appears only for another member whose count equals "0" and whose
        // hitBoss is not -1, and only when the viewer's duty is above 0. A hitBoss of 1 or more
        // greys it.
        if (userGuildBoss.uid != DataPort.user.data.uid && userGuildBoss.count.Equals("0") && DataPort.guild.GetMyMember().duty > 0 && userGuildBoss.hitBoss!=-1)
        {
            btnRemind.gameObject.SetActive(true);
            if (userGuildBoss.hitBoss >= 1)
            {
                Func.SetGrey(btnRemind.gameObject, true);
            }
            else
            {
                Func.SetGrey(btnRemind.gameObject, false);
            }
        }
        // Even indexes use the first background sprite and odd ones the second.
        imgBg.sprite = sprBg[(index % 2 == 0) ? 0 : 1];
    }

    public void OnClickRemind()
    {
        if (userGuildBoss.hitBoss >= 1)
        {
            DataPort.tip.ViewSys(Language.Get(23269));
            return;
        }
        JsonData obj = new JsonData();
        obj["fid"] = userGuildBoss.uid;
        SocketController.api("GuildBoss.remind", obj, delegate(JsonData d)
        {
            // hitBoss is set locally before rendering again, which greys the button and makes
            // later clicks show the 23269 message.
            userGuildBoss.hitBoss = 1;
            SetContent(userGuildBoss, index);
            DataPort.tip.ViewSys(Language.Get(23270));
        });
    }
}
