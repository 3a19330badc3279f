/*
 * Runs the stored-soul buyback popup. SetData reads the player's VIP row and the row
 * SelectFirstBaseSoulSP returns for its soul rate, then fills localized texts with gain speed,
 * stored amount, cap and price, and greys the button when nothing is stored. OnClickGet sends the
 * buyback request and, on reply, rebuilds the texts and badges. Closing refreshes the linked
 * SuperEquipSoul first.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class SuperEquipGetSoul : MonoBehaviour {
    [SerializeField]
    private Text txtInfo;
    [SerializeField]
    private Text txtSoul;
    [SerializeField]
    private Text txtGetPrice;
    [SerializeField]
    private Button btnGetPrice;
    [SerializeField]
    private SuperEquipSoul superEquipSoul;

    private Base_vip baseVip;
    private Base_vip nextBaseVip;

    public void SetData() {
        gameObject.SetActive(true);

        baseVip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
        nextBaseVip = DataPort.vip.SelectFirstBaseSoulSP(baseVip.soulSP);
        string s = string.Empty;

        if (nextBaseVip != null) {
            // With a next row, template 10025 also names that row's VIP level and rate;
            // gainSoulSpeed / 60 is integer division.
            s = Language.Get(10025, new string[] { (DataPort.BaseInit.gainSoulSpeed / 60).ToString(), baseVip.soulSP.ToString(), nextBaseVip.lv.ToString(),
                nextBaseVip.soulSP.ToString(), baseVip.soulSP.ToString() });
        } else {
            s = Language.Get(10024, new string[] { (DataPort.BaseInit.gainSoulSpeed / 60).ToString(), baseVip.soulSP.ToString()});
        }

        txtInfo.text = s;

        // The cap is shown as twice the VIP row's soulMax.
        txtSoul.text = Language.Get(10023, new string[] { DataPort.user.data.saveSoul.ToString("N0"), (baseVip.soulMax * 2).ToString("N0")});

        // Integer price: 100 stored souls gives 100 / 24 + 1 = 5, and 0 gives 1.
        txtGetPrice.text = (DataPort.user.data.saveSoul / 24 + 1).ToString("N0");
         
        Func.SetGrey(btnGetPrice.gameObject, DataPort.user.data.saveSoul<=0);
    }

    public void OnClickVip() {
        MainController.OpenUI("VIP");
        OnClickCloseUI();
    }

    public void OnClickGet() {
        // No request is sent when nothing is stored.
        if (DataPort.user.data.saveSoul <= 0) {
            return;
        }

        JsonData sendData = new JsonData();

        SocketController.api("Artifact.buyback_soul", sendData, data => {
            DataPort.tip.ViewSys(Language.Get(10022));
            SetData();
            DataPort.redMessage.UpdateMessageByName("artifact/input", null);
            DataPort.redMessage.UpdateMessageByName("artifact", null);
        });
    }

    public void OnClickCloseUI() {
        superEquipSoul.UpdateUserSoul();
        gameObject.SetActive(false);
    }
}
