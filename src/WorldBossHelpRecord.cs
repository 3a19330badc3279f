/*
 * Shows the world-boss help log as a recycled list. SetContent points the list at
 * DataPort.worldBoss.queueNotSortLog and reloads it. OnClickClear asks the server to clear the log
 * and, on reply, swaps in an empty list and reloads. The empty-log text is toggled both times.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class WorldBossHelpRecord : DataListController<User_worldboss>
{

    [SerializeField]
    private UnityEngine.UI.Text txtNoLog;

    public void SetContent(bool _isShow)
    {
        // Hiding collapses the X scale to 0 rather than deactivating, so the GameObject stays
        // active.
        gameObject.transform.SetLocalScaleX(_isShow ? 1 : 0);
        if (!_isShow)
        {
            return;
        }
        dataList = DataPort.worldBoss.queueNotSortLog;
        // 判断是否为空
        Reload();

        txtNoLog.transform.SetLocalScaleX(dataList.Count <= 0 ? 1 : 0);
    }
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        WorldBossHelpRecordCell fc = cell.GetComponent<WorldBossHelpRecordCell>();
        fc.SetContent(dataList[i]);
    }
    public void OnClickClear()
    {
        if (DataPort.worldBoss.queueNotSortLog.Count <= 0)
            return;

        JsonData obj = new JsonData();
        SocketController.api("WorldBoss.clear_worldboss", obj, (JsonData d) =>
        {
            // The same new list goes to the shared store and to dataList, so both keep referring
            // to one object.
            DataPort.worldBoss.queueNotSortLog = new List<User_worldboss>();
            dataList = DataPort.worldBoss.queueNotSortLog;
            Reload();

            txtNoLog.transform.SetLocalScaleX(dataList.Count <= 0 ? 1 : 0);
        });
    }
    void OnDestroy()
    {
    }
}
