/*
 * Shows one pet on the tower screen and offers healing or revival for it. Before Start has run,
 * setData only stores the TowerPetVO, and Start then draws it. updataUI picks the button state
 * from blood, revival and addBloodNum. The click handlers recheck those fields, ask for
 * confirmation, compare the user's spar with a price from the base_tower table and send a Tower
 * request through SocketController. Clicking the icon hands the VO to TowerVoManage.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TowerUI
{
    public class TowerCellPet : MonoBehaviour
    {
        [SerializeField] private Transform icoCont;
        [SerializeField] private Text txt_power;
        [SerializeField] private Text txt_name;
        [SerializeField] private SlideHPTip slide;
        [SerializeField] private Text txt_btnLabe;
        [SerializeField] private Text txt_btnLabeDisable;
        [SerializeField] private GameObject hpCont;
        [SerializeField] private GameObject btnAdd;
        [SerializeField] private GameObject btnAddDisable;
        [SerializeField] private GameObject isOutImg;

        private User_pet pvo;
        private CommonCell cell;
        private TowerPetVO voT;
        private bool isAwake = true;


        void Start()
        {
            isAwake = false;
            updataUI();
        }

        public void setData(TowerPetVO _vo)
        {
            voT = _vo;
            pvo = voT.pvo;
            if (isAwake)
            {
                return;
            }

            updataUI();
        }

        private void updataUI()
        {
            if (pvo == null)
            {
                return;
            }

            txt_name.text = pvo.BasePet.name;
            // N0 formats the power with group separators and no decimals; e.g. 12345 becomes
            // 12,345 under an English culture.
            txt_power.text = string.Empty + pvo.FightPower.ToString("N0");

            // The active add button is the default, and the branches below swap in the greyed
            // disabled copy.
            btnAdd.gameObject.SetActive(true);
            btnAddDisable.gameObject.SetActive(false);
            Func.SetGrey(btnAddDisable.gameObject, true, true, true);
            // blood runs up to 100. A value of 40 sets the bar to 0.4, and a full pet hides the
            // bar.
            if (pvo.blood < 100)
            {
                hpCont.gameObject.SetActive(true);
                slide.SetBlood(pvo.blood / 100f, pvo.BasePet);
            }
            else
            {
                hpCont.gameObject.SetActive(false);
            }

            CommonCellData data = new CommonCellData(pvo);
            if (cell == null)
            {
                cell = CommonCell.Create(icoCont);
            }

            cell.onPointerClick = onClickCell;
            cell.Data = data;
            cell.setGrey(false, true);
            slide.gameObject.SetActive(true);
            isOutImg.gameObject.SetActive((voT.positionTower>0));
            // A dead pet's icon is greyed. With no revival left, the disabled button replaces the
            // active one and the bar is hidden. A wounded pet with no addBloodNum left also gets
            // the disabled button. At full blood the button labels keep whatever text they had.
            if (pvo.blood == 0)
            {
                txt_btnLabe.text = txt_btnLabeDisable.text = Language.Get(27027);
                if (pvo.revival == 0)
                {
                    btnAdd.gameObject.SetActive(false);
                    btnAddDisable.gameObject.SetActive(true);
                    slide.gameObject.SetActive(false);
                }

                cell.setGrey(true, true);
            }
            else if (pvo.blood < 100)
            {
                txt_btnLabe.text = txt_btnLabeDisable.text = Language.Get(27007);
                if (pvo.addBloodNum == 0)
                {
                    btnAdd.gameObject.SetActive(false);
                    btnAddDisable.gameObject.SetActive(true);
                }
            }
        }

        public void OnClickAddHP_Revive()
        {
            if (pvo.blood == 0 && pvo.revival > 0)
            {
                onClickRevive();
            }
            else if (pvo.blood < 100 && pvo.addBloodNum > 0)
            {
                onClickAddHP();
            }
        }

        /// <summary>
        /// Chooses the tip by comparing the current label with the localized strings set in
        /// updataUI, so both must use the same Language entries.
        /// </summary>
        public void OnClickDisable()
        {
            if (txt_btnLabe.text == Language.Get(27027))
            {
              DataPort.tip.ViewSys(Language.Get(27028));  
            }
            else if (txt_btnLabe.text == Language.Get(27007))
            {
                DataPort.tip.ViewSys(Language.Get(27029));
            }
        }

        private void onClickAddHP()
        {
            // State is rechecked here, so only a wounded, living pet goes on to the confirmation.
            if (pvo.blood >= 100 || pvo.blood == 0)
            {
                return;
            }

            // The price comes from the base_tower row with id 1; revival uses id 2. If the
            // confirmed price exceeds the user's spar, a second dialog offers to open the Charge
            // UI instead of sending the request.
            Base_tower bd = Singleton.Instance.DBH.SelectFirstDB<Base_tower>("base_tower", "id=1");
            DataPort.tip.ViewAnswer(Language.Get(27030, new string[] { bd.price.ToString() }), () =>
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
                data["pid"] = pvo.pid;
                // The request carries only the pet's pid.
                SocketController.api("Tower.AddPetBlood", data, addHPCB);
            });
        }

        private void onClickRevive()
        {
            if (pvo.revival == 0 || pvo.blood > 0)
            {
                return;
            }

            Base_tower bd = Singleton.Instance.DBH.SelectFirstDB<Base_tower>("base_tower", "id=2");
            DataPort.tip.ViewAnswer(Language.Get(27031, new string[] { bd.price.ToString() }), () =>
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
                data["pid"] = pvo.pid;
                SocketController.api("Tower.RivivalPet", data, addReviveCB);
            });
        }

        public void onClickCell(CommonCell _cell)
        {
            onClickUpFormat();
        }

        public void onClickUpFormat()
        {
            // Any pet with blood 0 is refused with a tip, whatever its revival count.
            if (pvo.blood == 0 || (pvo.blood == 0&& pvo.revival == 0))
            {
                DataPort.tip.ViewSys(Language.Get(27032));
                return;
            }
            TowerVoManage.instance.setPetFormatUpDown(voT);
        }

        private void addHPCB(LitJson.JsonData obj)
        {
        }

        private void addReviveCB(LitJson.JsonData obj)
        {
        }

        /// <summary>
        /// Clears the icon cell so it is released together with this object.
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
