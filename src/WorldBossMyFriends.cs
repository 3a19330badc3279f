/*
 * Lists the player's friends, sorted by DataPort.social.GetMyFriendSort, for inviting to the world
 * boss. Each row reports its invite tap through the InvitePlayer callback, and the page also
 * offers one-tap invites to guild members or to all friends. Every invite path first checks the
 * remaining daily invites, which is today's allowance minus invites already used. When none remain
 * it shows a tip instead of sending.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class WorldBossMyFriends : DataListController<SocialBLL.SocialFriendInfo>
{

    public void SetContent(bool _isShow)
    {
        gameObject.transform.SetLocalScaleX(_isShow ? 1 : 0);
        if (!_isShow)
        {
            return;
        }
        List<SocialBLL.SocialFriendInfo> FriendsTemp = DataPort.social.Friends;
        // 排序
        FriendsTemp = DataPort.social.GetMyFriendSort(FriendsTemp);

        dataList = FriendsTemp;
        Reload();
    }
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        WorldBossMyFriendsCell fc = cell.GetComponent<WorldBossMyFriendsCell>();
        // Rows are recycled, so the callback is reassigned on every fill before the content is
        // set.
        fc.callBackInvite = InvitePlayer;
        fc.SetContent(dataList[i]);
    }
    /// <summary>
    /// 邀请
    /// </summary>
    /// <param name="obj"></param>
    private void InvitePlayer(string obj)
    {
        // 次数是否用完
        if (DataPort.worldBoss.baseWorldbossToday.invite - DataPort.worldBoss.userWorldBossRank.invite <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(50028));
            return;
        }

        // Reached only when invites remain; for example, an allowance of 5 with 3 used leaves 2.
        // The friend's uid string goes out as fid.
        JsonData json1 = new JsonData();
        json1["fid"] = obj;
        SocketController.api("WorldBoss.invite", json1, (JsonData d) =>
        {
            DataPort.tip.ViewSys(Language.Get(50029));
        });
    }
    /// <summary>
    /// 一键邀请帮会成员
    /// </summary>
    public void OnClickGuildInvite()
    {
        // A gid of 0 stops the guild invite with a tip before the remaining-invite count is
        // checked.
        if (DataPort.user.data.gid == 0)
        {
            DataPort.tip.ViewSys(Language.Get(50030));
            return;
        }
        // 次数是否用完
        if (DataPort.worldBoss.baseWorldbossToday.invite - DataPort.worldBoss.userWorldBossRank.invite <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(50031));
            return;
        }
        JsonData json = new JsonData();
        // This call sends type 0, and OnClickInviteAll sends the same api with type 1; that field
        // alone separates the two requests.
        json["type"] = 0;
        SocketController.api("WorldBoss.invite_once", json, (JsonData d) =>
        {
            DataPort.tip.ViewSys(Language.Get(50032));
        });
    }
    /// <summary>
    /// 一键邀请好友
    /// </summary>
    public void OnClickInviteAll()
    {
        // 次数是否用完
        if (DataPort.worldBoss.baseWorldbossToday.invite - DataPort.worldBoss.userWorldBossRank.invite <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(50033));
            return;
        }
        JsonData json = new JsonData();
        json["type"] = 1;
        SocketController.api("WorldBoss.invite_once", json, (JsonData d) =>
        {
            DataPort.tip.ViewSys(Language.Get(50034));
        });
    }
    void OnDestroy()
    {
    }
}
