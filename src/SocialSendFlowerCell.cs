/*
 * Shows one flower choice in the send flower view and sends that flower to the friend. SetContent
 * picks the icon from the flower id and lays out the gains parsed from the flower's gain string.
 * It hides the give button when the VIP level is too low or a flower 1 can no longer be sent, and
 * it labels the price by flower id and the remaining flower counts. OnClickSend checks spar
 * against the price and offers the charge view when spar is short; otherwise it calls the give
 * flower API and then raises updateData.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class SocialSendFlowerCell : MonoBehaviour
{
    [SerializeField]
    private Sprite[] imgSprite;

    [SerializeField]
    private Image imgHead;

    [SerializeField]
    private Text txtUp;

    [SerializeField]
    private Image imgUpSpar;

    [SerializeField]
    private Text txtUpSparNum;

    [SerializeField]
    private Text txtDown;

    [SerializeField]
    private Text txtDownAction;

    [SerializeField]
    private Text txtDownSocial;

    [SerializeField]
    private Text txtDownSocial2;

    [SerializeField]
    private Text txtDown2;

    [SerializeField]
    private Text txtInfo;

    [SerializeField]
    private Button btnGive;

    [SerializeField]
    private GameObject objDown;

    [SerializeField]
    private GameObject objDown1;

    [SerializeField]
    private GameObject objDown2;

    private Base_flower baseFlower;

    /// <summary>
    /// Must be set before SetContent or OnClickSend, since both read its uid.
    /// </summary>
    public SocialBLL.SocialFriendInfo socialFriendInfo;

    public Action updateData;

    /// <summary>
    /// Passing null reuses the flower from the previous call, so the first call needs a flower.
    /// </summary>
    public void SetContent(Base_flower _baseFlower = null)
    {
        if (_baseFlower != null)
        {
            baseFlower = _baseFlower;
        }
        imgUpSpar.gameObject.SetActive(false);
        btnGive.gameObject.SetActive(true);
        txtInfo.text = string.Empty;
        txtDown.text = Language.Get(34044, null, '#');
        // Sprites are indexed by flower id minus one, so flower 1 uses imgSprite[0].
        imgHead.sprite = imgSprite[baseFlower.id - 1];
        // The gain string is a comma list of name:value pairs; only the part after ':' is shown,
        // in the action or social text.
        string[] array = StringExtensions.ToArray(baseFlower.gain, ',', true, true, new char[0]);
        int num = array.Length;
        objDown1.SetActive(false);
        objDown2.SetActive(false);
        bool flag = false;
        // A gain that mentions action uses the first layout, with both action and social texts;
        // otherwise the second layout shows the social value alone.
        if (baseFlower.gain.Contains("action"))
        {
            objDown1.SetActive(true);
            flag = true;
        }
        else
        {
            objDown2.SetActive(true);
            txtDown2.text = Language.Get(34044, null, '#');
            flag = false;
        }
        int i;
        for (i = 0; i < num; i++)
        {
            if (array[i].Contains("action"))
            {
                txtDownAction.text = StringExtensions.ToArray(array[i], ':', true, true, new char[0])[1];
            }
            else if (array[i].Contains("social"))
            {
                if (flag)
                {
                    txtDownSocial.text = StringExtensions.ToArray(array[i], ':', true, true, new char[0])[1];
                }
                else
                {
                    txtDownSocial2.text = StringExtensions.ToArray(array[i], ':', true, true, new char[0])[1];
                }
            }
        }
        // Below the flower's VIP level, the button is hidden and the requirement text is shown; no
        // later step shows the button again.
        if (DataPort.user.data.vip < baseFlower.openVip)
        {
            txtInfo.text = Language.Get(34045, new string[]
            {
            baseFlower.openVip.ToString()
            }, '#');
            btnGive.gameObject.SetActive(false);
        }
        objDown.SetActive(false);
        // objDown is shown only while sends remain and this friend is not yet in the sent list.
        if (DataPort.social.uSocial.send_flower > 0 && !DataPort.social.uSocial.sendflowerfids.Contains(socialFriendInfo.uid.ToString()))
        {
            objDown.SetActive(true);
        }
        switch (baseFlower.id)
        {
            case 1:
                txtUpSparNum.text = string.Empty;
                txtUp.text = baseFlower.name + Language.Get(34046, null, '#');
                // Flower 1 cannot be given to a friend already in the sent list, or once no sends
                // remain.
                if (DataPort.social.uSocial.sendflowerfids.Contains(socialFriendInfo.uid.ToString()) || DataPort.social.uSocial.send_flower == 0)
                {
                    txtInfo.text = Language.Get(34047, null, '#');
                    btnGive.gameObject.SetActive(false);
                }
                break;
            case 2:
                imgUpSpar.gameObject.SetActive(true);
                txtUp.text = baseFlower.name + Language.Get(34048, null, '#');
                txtUpSparNum.text = baseFlower.price.ToString() + ")";
                break;
            case 3:
                // While flowerNum is 0, flower 3 shows the other label with no price; once it is
                // non-zero, the spar icon and price appear.
                if (DataPort.social.uSocial.flowerNum == 0)
                {
                    txtUp.text = baseFlower.name + Language.Get(34049, null, '#');
                    txtUpSparNum.text = string.Empty;
                }
                else
                {
                    imgUpSpar.gameObject.SetActive(true);
                    txtUp.text = baseFlower.name + Language.Get(34048, null, '#');
                    txtUpSparNum.text = baseFlower.price.ToString() + ")";
                }
                break;
            case 4:
                if (DataPort.social.uSocial.flowerNum9 == 0)
                {
                    txtUp.text = baseFlower.name + Language.Get(34049, null, '#');
                    txtUpSparNum.text = string.Empty;
                }
                else
                {
                    imgUpSpar.gameObject.SetActive(true);
                    txtUp.text = baseFlower.name + Language.Get(34048, null, '#');
                    txtUpSparNum.text = baseFlower.price.ToString() + ")";
                }
                break;
        }
    }

    public void OnClickSend()
    {
        // Set when the user lacks spar for a priced send. For flowers 3 and 4, the price applies
        // only once their counter is non-zero, which matches the labels SetContent shows.
        bool flag = false;
        switch (baseFlower.id)
        {
            case 1:
            case 2:
                if (DataPort.user.data.spar < baseFlower.price)
                {
                    flag = true;
                }
                break;
            case 3:
                if (DataPort.user.data.spar < baseFlower.price && DataPort.social.uSocial.flowerNum != 0)
                {
                    flag = true;
                }
                break;
            case 4:
                if (DataPort.user.data.spar < baseFlower.price && DataPort.social.uSocial.flowerNum9 != 0)
                {
                    flag = true;
                }
                break;
        }
        if (flag)
        {
            DataPort.tip.ViewAnswerGo(Language.Get(8, null, '#'), Language.Get(4, null, '#'), delegate
            {
                MainController.OpenUI("Charge", null, null, false, false, null);
            }, null);
            return;
        }
        JsonData jsonData = new JsonData();
        jsonData["fid"] = socialFriendInfo.uid;
        jsonData["id"] = baseFlower.id;
        SocketController.api("Social.giveFlower", jsonData, delegate (JsonData data)
        {
            // The reply's num becomes the friend's flower total, and an addWards entry, if
            // present, is shown as an award list.
            socialFriendInfo.flower = int.Parse(data["num"].ToString());
            DataPort.tip.ViewSys(Language.Get(34021, null, '#'), false);
            if (data.Keys.Contains("addWards"))
            {
                DataPort.tip.ViewAwardList(data["addWards"].ToString(), null);
            }
            // updateData lets the list refresh the send flower view with the updated friend info.
            if (updateData != null)
            {
                updateData();
            }
        }, true);
    }
}
