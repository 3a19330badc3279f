/*
 * Fills one daily reward row: the level label, one CommonCell per comma-separated award, and a
 * receive button shown only for the player's own level. A click hands the row to the callback
 * given to ShowCell, which can then call ShowReceiveButton to show the claim state.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipDailyCellView : MonoBehaviour {
    [SerializeField]
    Text vipLvText;

    [SerializeField]
    RectTransform prizesParent;

    [SerializeField]
    Button receiveBtn;
    
    System.Action<VipDailyCellView> cb;
    public void ShowCell(int vipLv , string awards , System.Action<VipDailyCellView> cb)
    {
        this.cb = cb;
        receiveBtn.gameObject.SetActive(false);
        vipLvText.text = vipLv.ToString();
        // Cells are added without clearing prizesParent; VipDailyView calls this once on each
        // freshly made row.
        var array = awards.ToArray(',');
        for (int i = 0; i < array.Length; i++)
        {
            var cell = CommonCell.Create(prizesParent);
            cell.Data = new CommonCellData(array[i]);
            cell.SetBorder(100);
        }
        if (vipLv == DataPort.vip.VipLv())
        {
            receiveBtn.gameObject.SetActive(true);
            ShowReceiveButton(DataPort.vip.userVipPower.dailyGet);
        }
    }

    public void ClickReceiveButton()
    {
        if (cb != null)
        {
            cb(this);
        }
    }

    /// <summary>
    /// true means claimed: the button and its image are disabled, Image0 is hidden and Image1
    /// shown. false reverses all four.
    /// </summary>
    public void ShowReceiveButton(bool isGet = true)
    {
        receiveBtn.GetComponent<Button>().enabled = !isGet;
        receiveBtn.GetComponent<Image>().enabled = !isGet;

        var img0 = receiveBtn.transform.Find("Image0");
        var img1 = receiveBtn.transform.Find("Image1");
        img0.gameObject.SetActive(!isGet);
        img1.gameObject.SetActive(isGet);
    }

}
