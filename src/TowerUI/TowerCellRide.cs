/*
 * Shows one User_ride entry from a TowerRideVO: its level, properties, skill text and icon. One
 * button passes the VO to TowerVoManage, and a paid button sends Tower.RivivalRide once the entry
 * is used. setData draws immediately. updataUI caches the base_tower row with id 3, and
 * onClickAgain also reads its price, so onClickAgain depends on an earlier draw. Button state
 * follows two flags: voT.positionTower and rvo.isUsed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TowerUI
{
    public class TowerCellRide : MonoBehaviour
    {
        [SerializeField] private Transform icoCont;
        [SerializeField] private GameObject isOutImg;
        [SerializeField] private Text txt_lv;
        [SerializeField] private Text txt_name;
        [SerializeField] private Text txt_pro;
        [SerializeField] private Text txt_info;
        [SerializeField] private Button btn_out;
        [SerializeField] private Text txt_out;
        [SerializeField] private GameObject btn_outDisable;
        [SerializeField] private Button btn_again;
        [SerializeField] private Text txt_again;
        [SerializeField] private GameObject btn_againDisable;
        [SerializeField] private Text txt_againDisable;

        private User_ride rvo;
        private TowerRideVO voT;
        private CommonCell cell;
        private Base_tower bd;
        private static System.Action cje;

        /// <summary>
        /// The disabled buttons are greyed once here and start hidden; updataUI only toggles their
        /// visibility.
        /// </summary>
        private void Awake()
        {
            Func.SetGrey(btn_againDisable, true, true, true);
            btn_againDisable.gameObject.SetActive(false);
            Func.SetGrey(btn_outDisable, true, true, true);
            btn_outDisable.gameObject.SetActive(false);
        }

        public void setData(TowerRideVO _vo)
        {
            voT = _vo;
            rvo = voT.pvo;
            updataUI();
        }

        private void updataUI()
        {
            if (rvo == null)
            {
                return;
            }

            txt_name.text = rvo.BaseRide.name;
            txt_lv.text = Language.Get(27033) + rvo.lv + "/" + rvo.BaseRide.lvMax;
            if (bd == null)
            {
                bd = Singleton.Instance.DBH.SelectFirstDB<Base_tower>("base_tower", "id=3");
            }

            txt_again.text = bd.price + Language.Get(27034);
            // The skill text comes from a User_skill built for the ride's skillId. Literal
            // backslash-n sequences in it become real line breaks.
            User_skill us = new User_skill(1, DataPort.user.data.roleId, rvo.BaseRide.skillId, 5);
            txt_info.text = us.Info;
            txt_info.text = txt_info.text.Replace("\\n", "\n");
            Property pv = new Property();
            pv.InitValueFromJson(rvo.BaseRide.propertyUp);
            // propertyUp is parsed as JSON into a Property, and its entries are joined with two
            // spaces.
            txt_pro.text = pv.ToStringArray(":", false).ToString("  ");
            CommonCellData data = new CommonCellData(rvo);
            if (cell == null)
            {
                cell = CommonCell.Create(icoCont);
            }

            cell.onPointerClick = onClickCell;
            data.num = 0;
            cell.Data = data;
            cell.setGrey(false, true);
            // Buttons are reset first, then shown by state. Unused entries show btn_out, labelled
            // with Language entry 41, or 46 when positionTower is set. Used entries are greyed,
            // hide btn_out, and show btn_again if revival is non-zero, otherwise its disabled
            // copy.
            btn_again.gameObject.SetActive(false);
            btn_againDisable.gameObject.SetActive(false);
            btn_outDisable.gameObject.SetActive(false);
            isOutImg.gameObject.SetActive(voT.positionTower);
            txt_out.text = Language.Get(41);
            if (!voT.positionTower)
            {
                if (!rvo.isUsed)
                {
                    btn_out.gameObject.SetActive(true);
                }
            }
            else
            {
                if (!rvo.isUsed)
                {
                    txt_out.text = Language.Get(46);
                    btn_out.gameObject.SetActive(true);
                    btn_outDisable.gameObject.SetActive(false);
                }
            }

            if (rvo.isUsed)
            {
                cell.setGrey(true, true);
                if (rvo.revival != 0)
                {
                    btn_out.gameObject.SetActive(false);
                    btn_again.gameObject.SetActive(true);
                }
                else
                {
                    btn_out.gameObject.SetActive(false);
                    btn_again.gameObject.SetActive(false);
                    btn_againDisable.gameObject.SetActive(true);
                }
            }
        }

        public void onClickCell(CommonCell _cell)
        {
            onClickOut();
        }

        public void onClickOut()
        {
            // Used entries are ignored; others go to TowerVoManage.
            if (rvo.isUsed)
            {
return;
            }

            TowerVoManage.instance.setRideFormatUpDown(voT);
        }

        public void onClickAgain()
        {
            if (!rvo.isUsed)
            {
                return;
            }

            // bd is the row cached by updataUI. As with pets, a price above the user's spar opens
            // the Charge offer instead of sending the request with the ride's rid.
            DataPort.tip.ViewAnswer(Language.Get(27035, new string[] { bd.price.ToString() }), () =>
            {
                if (DataPort.user.data.spar < bd.price)
                {
                    DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
                    {
                        MainController.OpenUI("Charge");
                    });
                    return;
                }

                LitJson.JsonData data = new LitJson.JsonData();
                data["rid"] = voT.pvo.rid;
                SocketController.api("Tower.RivivalRide", data, addReviveCB);
            });
        }

        private void addReviveCB(LitJson.JsonData obj)
        {
        }

        /// <summary>
        /// Clears the icon cell when this object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            if (cell != null)
            {
                cell.Clear();
            }

            cell = null;
        }
    }
}
