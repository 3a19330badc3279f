/*
 * Builds and sorts the task rows for one classic tab. SetContent splits the task's config property
 * into lines and pairs each line with the user's per-line claim status and progress to fill
 * ActivityCrazyPanelData records. The list base class then creates the rows, and OnUpdateCell
 * hands each record to an ActivityCrazyCell.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class ActivityCrazyPanelO : DataListController<ActivityCrazyPanelData>
{
    private Base_seven baseSeven;
    
    //更新cell
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        ActivityCrazyCell _view = cell.GetComponent<ActivityCrazyCell>();
        _view.SetContent(dataList[i]);
    }

    public void SetContent(Base_seven _baseSeven)
    {
        baseSeven = _baseSeven;

        //用服务器用户数据赋值
        User_seven _userSeven = DataPort.seven.GetUserSeven(baseSeven.id);

        //基础数据赋值给控制器
        string[] _baseArray = baseSeven.property.ToArray('\n');
        string[] _itemInfo;
        ActivityCrazyPanelData _data;
        List<ActivityCrazyPanelData> _list = new List<ActivityCrazyPanelData>();

        //特殊逻辑
        int _countNum = _userSeven.sum.Length;

        // When the user record holds a single progress value, every line shares sum[0]; otherwise
        // line i uses sum[i].
        for (int i = 0, imax = _baseArray.Length; i < imax; i++)
        {
            _itemInfo = _baseArray[i].ToArray('#');
            _data = new ActivityCrazyPanelData();
            _data.id = baseSeven.id;
            _data.status = int.Parse(_userSeven.gets[i]);

            //特殊添加逻辑，兼容该配置表所有情况
            _data.sum = _countNum > 1 ? int.Parse(_userSeven.sum[i]) : int.Parse(_userSeven.sum[0]);

            _data.days = baseSeven.days;
            // Field 0 of each line is the target, e.g. a line starting 100# gives sumMax 100.
            _data.sumMax = int.Parse(_itemInfo[0].ToString());
            _data.type = baseSeven.type;
            // Sort keys are 0 for claimable, 1 for unfinished and 2 for claimed, e.g. statuses 2,
            // 0, 1 put the rows in the order index 2, 1, 0.
            _data.index = i;

            //手动处理优先级,可领取 》 未完成 》 已获得
            if (_data.status == 0)
            {
                _data.sortId = 1;
            }
            else if (_data.status == 1)
            {
                _data.sortId = 0;
            }
            else if (_data.status == 2)
            {
                _data.sortId = 2;
            }
            //额外处理充值次排序逻辑
            if (_data.type == 1)
            {
                // Recharge lines that mention RMB are cumulative. Non-cumulative ones that are
                // unclaimed and past their day drop to key 4, below everything else.
                _data.isAddUp = _baseArray[i].Contains("RMB");
                if (ActivityCrazyController.instances.openDay > _data.days || (ActivityCrazyController.instances.openDay == _data.days && DataPort.seven.sevenActEndTime < Singleton.Instance.curServerTime))
                {
                    if (!_data.isAddUp && _data.status != 1 && _data.status != 2)
                    {
                        _data.sortId = 4;
                    }
                }

            }

            // Types 7, 13, 14 and 15 carry one extra field before the awards, so awards, title and
            // jumpKey shift one place right.
            switch (baseSeven.type)
            {
                case 13:
                case 14:
                case 15:
                case 7:
                    _data.awards = _itemInfo[2];
                    _data.title = _itemInfo[3];
                    // Removing carriage returns keeps jumpKey matching when config lines end in
                    // CRLF.
                    _data.jumpKey = _itemInfo[4].Replace("\r", string.Empty);
                    break;
                default:
                    _data.awards = _itemInfo[1];
                    _data.title = _itemInfo[2];
                    _data.jumpKey = _itemInfo[3].Replace("\r", string.Empty);
                    break;
            }

            _list.Add(_data);
        }

        //加个排序
        _list.Sort((x, y) => { if (x.sortId == y.sortId) { return x.index.CompareTo(y.index); } else { return x.sortId.CompareTo(y.sortId); } });
        // Rows are sorted by key, with ties in config line order.
        dataList = _list;
        ReloadToTop();
    }
}

/// <summary>
/// Display model for one task row; index is the config line position and is sent back when
/// claiming.
/// </summary>
public class ActivityCrazyPanelData
{
    public int id;
    public string title;
    public string awards;
    public int status;
    public int sum;
    public int sumMax;
    public string jumpKey;
    public int days;
    public bool isAddUp;
    public int type;
    public int sortId;
    public int index;
}
