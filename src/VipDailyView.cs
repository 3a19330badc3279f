/*
 * Rebuilds the daily VIP list as two rows, each filled from its level's base_vip_power award2. A
 * row's receive click sends the claim request unless today's reward was already taken, and the
 * response refreshes that row's button.
 */
using UnityEngine;
using LitJson;

public class VipDailyView : MonoBehaviour {
    [SerializeField]
    Transform cellParent;
    [SerializeField]
    Transform cell;

    public void ShowDailyView()
    {
        gameObject.SetActive(true);
        foreach(Transform i in cellParent)
        {
            // Destroy is deferred to the end of the frame, so old rows still exist while the new
            // ones are added.
            GameObject.Destroy(i.gameObject);
        }
        
        for (int i = 0; i < 2; i++)
        {
            int vipLv = DataPort.vip.VipLv() + i;
            // At or above the cap, the rows are fixed to levels 11 and 12. Otherwise player level
            // 3 gives rows 3 and 4.
            if (DataPort.vip.VipLv() >= VipController.vipMax)
            {
                vipLv = 11 + i;
            }
           var set= Singleton.Instance.DBH.SelectFirstDB<Base_vip_power>("base_vip_power", "lv=" + vipLv);
           Transform obj = Instantiate(cell);
           obj.SetParent(cellParent);
           obj.localScale = Vector3.one;
           obj.localPosition = Vector3.zero;
           obj.GetComponent<VipDailyCellView>().ShowCell(vipLv, set.award2, ReceiveButton);
        }
    }
    void ReceiveButton(VipDailyCellView cell){
        if (DataPort.vip.userVipPower.dailyGet)
        {
            return;
        }

        SocketController.api("Vip.GetTodayPrizse", null, (obj) =>
        {
            cell.ShowReceiveButton(DataPort.vip.userVipPower.dailyGet);
        },showGlobalAni:true);
    }
}
