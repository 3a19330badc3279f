/*
 * Draws one group reward box on the progress slider. SetContent runs the base setup, shows the
 * reward icon, and marks the box claimed or claimable using the inherited conditionsNum and
 * curNum. OnClick either shows the item's details or reports the box index through
 * OnClickCallback, which the controller turns into a claim request.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class SliderBoxsCellCrazy : SliderBoxsCell
{
    [SerializeField]
    private GameObject commonCellObj;
    [SerializeField]
    private GameObject completeObj;
    [SerializeField]
    private Animator animatorCrazy;
    [SerializeField]
    private Image itemBg;
    [SerializeField]
    private Image itemBg1;
    CommonCell commonCell;
    int curStatus;
    public override void SetContent(string _awards, string _conditionsNum, string _status, int _curNum,int _index)
    {
        base.SetContent(_awards, _conditionsNum, _status, _curNum, _index);

        // The reward cell is created once and reused on later refreshes.
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(commonCellObj.transform);
            commonCell.onPointerClick += OnClickRole;
        }

        commonCell.Data = new CommonCellData(_awards);

        // This box's claim flag comes from the user's sevenGet list, where 1 means claimed.
        curStatus = int.Parse(DataPort.user.data.sevenGet[_index]);

        //初始化不显示
        animatorCrazy.enabled = false;
        // Reset first so a reused box does not keep an earlier highlight.
        completeObj.SetActive(false);

        itemBg1.gameObject.SetActive(false);

        //显示
        if (curStatus == 1)
        {
            completeObj.SetActive(true);
        }
        else if (int.Parse(conditionsNum) <= curNum)
        {
            // Reached but unclaimed boxes animate, e.g. threshold 50 with progress 60 and flag 0.
            animatorCrazy.enabled = true;
            itemBg1.gameObject.SetActive(true);
        }
    }

    private void OnClickRole(CommonCell obj)
    {
        OnClick();
    }

    public override void OnClick()
    {
        //判断进度
        if (int.Parse(conditionsNum) > curNum || curStatus == 1)
        {
            // Unreached or claimed boxes only show the item's details.
            DataPort.tip.ViewData(commonCell.Data.originData);
        }
        else
        {
            //可领取
            if (OnClickCallback != null)
            {
                OnClickCallback(index);
            }
        }
    }

    private void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.onPointerClick -= OnClickRole;
            commonCell.Clear();
        }
        commonCell = null;
    }
}
