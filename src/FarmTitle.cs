/*
 * Lists the visit records in the farm title and sets its heading. An empty name gives the own-farm
 * heading; any other name is followed by a fixed suffix. clickShowList shows a placeholder message
 * when the list is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarmTitle : DataListController<User_social_visit> {
    [SerializeField]
    private Text farmName;
    [SerializeField]
    private GameObject showList;
    [SerializeField]
    private Text notFriendInfo;

    private Transform thisT;

    protected override void Awake()
    {
        base.Awake();
        thisT = transform;
        farmName.text = string.Empty;
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        FarmTitleCell _ftc = cell.GetComponent<FarmTitleCell>();
        _ftc.UserSocialVisit = dataList[i];
        _ftc.setPro();
    }

    public void setFarmName(string _name = "")
    {
        if (_name == string.Empty)
        {
            farmName.text = "我的庄园";
        }
        else
        {
            farmName.text = _name + "的庄园";
        }
    }

    public void clickShowList()
    {
        // Cleared first so a stale message does not remain once records exist.
        notFriendInfo.text = string.Empty;
        if (dataList.Count <= 0)
            notFriendInfo.text = "暂无好友来访信息哦！";
    }
}
