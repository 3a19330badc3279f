/*
 * Shows the list of world-boss invitations received, backed by
 * DataPort.worldBoss.queueNotSortInviteLog. SetContent shows or collapses the panel and reloads
 * it. OnClickClear sends WorldBoss.clear_invite and, on reply, replaces the stored log and
 * dataList with one new empty list, shows the empty text and reloads.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class WorldBossInvite : DataListController<User_worldboss_invite>
{

    [SerializeField]
    private UnityEngine.UI.Text txtNoLog;

    public void SetContent(bool _isShow)
    {
        gameObject.transform.SetLocalScaleX(_isShow ? 1 : 0);
        if (!_isShow)
        {
            return;
        }
        dataList = DataPort.worldBoss.queueNotSortInviteLog;
        // 判断是否为空
        Reload();

        txtNoLog.transform.SetLocalScaleX(dataList.Count <= 0 ? 1 : 0);
    }
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        WorldBossInviteCell fc = cell.GetComponent<WorldBossInviteCell>();
        fc.SetContent(dataList[i]);
    }
    public void OnClickClear()
    {
        // Skips the server call when there is nothing to clear.
        if (DataPort.worldBoss.queueNotSortInviteLog.Count <= 0)
            return;

        JsonData obj = new JsonData();
        SocketController.api("WorldBoss.clear_invite", obj, (JsonData d) =>
        {
            DataPort.worldBoss.queueNotSortInviteLog = new List<User_worldboss_invite>();
            dataList = DataPort.worldBoss.queueNotSortInviteLog;

            txtNoLog.transform.SetLocalScaleX(dataList.Count <= 0 ? 1 : 0);
            Reload();
        });
    }
    void OnDestroy()
    {
    }
}
