/*
 * Drives a maid's three training options: the two spar-based trainings, which VIP level unlocks,
 * and the gift training. setData caches the maid, loads the shared config row once and the VIP row
 * for the player's VIP level. updataTest then sets the free-count or spar-cost texts, and
 * setBtnsStatus overlays the VIP lock state; this order makes the lock texts win. Each click
 * checks the player's resources and shows a charge or gift prompt when they fall short. Otherwise
 * it sends a training request with a type code through MaidMain, and the reply plays the
 * experience effect.
 */
using System;
using UnityEngine;
using LitJson;
using UnityEngine.UI;


namespace Maid
{
    public class MaidTrainBtns : MonoBehaviour
    {
        [SerializeField]
        private GameObject TrainLian, TrainHight, TrainGift;
        [SerializeField]
        private GameObject btnTrainLian, btnTrainLianDisable;
        [SerializeField]
        private GameObject btnTrainHight, btnTrainHightDisable;
        [SerializeField]
        private Text TxtTrainLianTip, TxtTrainHightTip, TxtTrainGiftTip;
        [SerializeField]
        private GameObject TrainLianTipSpar, TrainHightTipSpar;
        [SerializeField]
        private Text TxtTrainLianSpar, TxtTrainHightSpar;
        [SerializeField]
        private Text txtTrainForGift;
        /// <summary>
        /// VIP row for the player's current VIP level; it holds the free allowances conNum and
        /// highLv.
        /// </summary>
        private Base_vip vip;
        private User_maid vo;
        /// <summary>
        /// Config row fetched once and reused across setData calls.
        /// </summary>
        private Base_maidOther maidOther;
        private static Action bsb, bsc;
        /// <summary>
        /// These counts only appear in the cost labels; they are not sent with any request.
        /// </summary>
        private int normalTimes = 20;
        private int hightTimes = 40;
        private int giftTimes = 10;
        private void Start()
        {
        }
        public void setData(User_maid _vo)
        {
            vo = _vo;
            if (vo != null)
            {
                // A maid at or above her max level hides the whole button group and skips the rest
                // of the set-up.
                if (vo.lv >= vo.baseData.max)
                {
                    this.gameObject.SetActive(false);
                    return;
                }
            }
            if (maidOther == null)
            {
                maidOther = Singleton.Instance.DBH.SelectFirstDB<Base_maidOther>("base_maid_other", "1");

            }
            // Refreshed on every call, so a VIP change shows on the next setData.
            vip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
            updateUI();
        }
        private void updateUI()
        {
            updataTest();
            setBtnsStatus();
            UpdateRedMessage();
        }
        private void UpdateRedMessage()
        {
            DataPort.redMessage.UpdateMessageByName("maid/forGift");
        }
        private void updataTest()
        {
            // While the used count is below the VIP allowance, the remaining free count shows;
            // once the allowance is reached, the spar cost shows instead.
            if (DataPort.user.data.conNum < vip.conNum)
            {
                this.TxtTrainLianTip.gameObject.SetActive(true);
                this.TxtTrainLianSpar.gameObject.SetActive(false);
                this.TrainLianTipSpar.gameObject.SetActive(false);
            }
            else
            {
                this.TxtTrainLianTip.gameObject.SetActive(false);
                this.TxtTrainLianSpar.gameObject.SetActive(true);
                this.TrainLianTipSpar.gameObject.SetActive(true);
            }
            if (DataPort.user.data.highNum < vip.highLv)
            {
                this.TxtTrainHightTip.gameObject.SetActive(true);
                this.TxtTrainHightSpar.gameObject.SetActive(false);
                this.TrainHightTipSpar.gameObject.SetActive(false);
            }
            else
            {
                this.TxtTrainHightTip.gameObject.SetActive(false);
                this.TxtTrainHightSpar.gameObject.SetActive(true);
                this.TrainHightTipSpar.gameObject.SetActive(true);
            }
            // Remaining free uses, clamped at 0 for display; e.g. highLv 5 with highNum 2 gives
            // "3/5", and highNum 7 gives "0/5".
            int _highNum = vip.highLv - DataPort.user.data.highNum;
            int _conNum = vip.conNum - DataPort.user.data.conNum;
            this.TxtTrainHightTip.text = Language.Get(56) + (_highNum < 0 ? 0 : _highNum) + "/" + vip.highLv;
            this.TxtTrainLianTip.text = Language.Get(56) + (_conNum < 0 ? 0 : _conNum) + "/" + vip.conNum;
            // Font sizes are reset to 26 because setBtnsStatus may have set them to 30 for a lock
            // message on an earlier call.
            this.TxtTrainLianSpar.fontSize = 26;
            this.TxtTrainHightSpar.fontSize = 26;
            this.TxtTrainLianSpar.text = Language.Get(31061, new string[] { hightTimes.ToString() }) + " " + vo.baseData.conSpar;
            this.TxtTrainHightSpar.text = Language.Get(31061, new string[] { normalTimes.ToString() }) + " " + vo.baseData.highSpar;
            this.TxtTrainGiftTip.text = Language.Get(31062, new string[] { vo.baseData.giftNum.ToString() });
        }
        private void setBtnsStatus()
        {
            // The Lian section appears only from openHigh upward, and its button is enabled only
            // from openCon; e.g. with openHigh 2 and openCon 4, VIP 3 shows the section with the
            // disabled button and the unlock text built from openCon.
            if (DataPort.user.data.vip >= maidOther.openHigh)
            {
                this.TrainLian.gameObject.SetActive(true);
                if (DataPort.user.data.vip < maidOther.openCon)
                {
                    this.TrainLianTipSpar.gameObject.SetActive(false);
                    this.TxtTrainLianSpar.fontSize = 30;
                    this.TxtTrainLianSpar.text = Language.Get(57, new string[] { maidOther.openCon.ToString() });

                    this.btnTrainLian.gameObject.SetActive(false);
                    this.btnTrainLianDisable.gameObject.SetActive(true);
                    Func.SetGrey(this.btnTrainLianDisable.gameObject, true);
                }
                else
                {
                    this.btnTrainLian.gameObject.SetActive(true);
                    this.btnTrainLianDisable.gameObject.SetActive(false);
                }
            }
            else
            {
                this.TrainLian.gameObject.SetActive(false);
            }

            // The Hight section appears at any VIP above 0, but its button stays disabled below
            // openHigh.
            if (DataPort.user.data.vip > 0)
            {
                this.TrainHight.gameObject.SetActive(true);
                if (DataPort.user.data.vip >= maidOther.openHigh)
                {
                    this.btnTrainHight.gameObject.SetActive(true);
                    this.btnTrainHightDisable.gameObject.SetActive(false);
                }
                else
                {
                    this.TrainHightTipSpar.gameObject.SetActive(false);
                    this.TxtTrainHightSpar.fontSize = 30;
                    this.TxtTrainHightSpar.text = Language.Get(57, new string[] { maidOther.openHigh.ToString() });

                    this.btnTrainHight.gameObject.SetActive(false);
                    this.btnTrainHightDisable.gameObject.SetActive(true);
                    Func.SetGrey(this.btnTrainHightDisable.gameObject, true);
                }
            }
            else
            {
                this.TrainHight.gameObject.SetActive(false);
            }

            if (vo != null && vo.baseData != null)
            {
                txtTrainForGift.text = Language.Get(31061, new string[] { giftTimes.ToString() });
            }
        }
        public void onClickTrainLian()
        {
            // The charge prompt appears only when the free uses are spent and spar is short; while
            // free uses remain, the request is sent even if spar is low.
            if (DataPort.user.data.conNum >= this.vip.conNum && this.vo.baseData.conSpar > DataPort.user.data.spar)
            {
                DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), delegate ()
                {
                    MainController.OpenUI("Charge");
                });
                return;
            }

            // The type code passed to MaidMain is 3 here, 2 for the Hight training and 1 for the
            // gift training.
            MaidMain.instance.onClickUnLockTrain(this.vo.baseData.id, 3, giftCB);
        }
        public void onClickTrainHight()
        {
            if (DataPort.user.data.highNum >= vip.highLv && this.vo.baseData.highSpar > DataPort.user.data.spar)
            {
                DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), delegate ()
                {
                    MainController.OpenUI("Charge");
                });
                return;
            }

            MaidMain.instance.onClickUnLockTrain(this.vo.baseData.id, 2, giftCB);
        }
        public void onClickTrainGift()
        {
            // Gift training has no free allowance, so any shortfall shows a tip and the gift
            // source guide and calls WeakTip with "MaidNoGift".
            if (this.vo.baseData.giftNum > DataPort.user.data.gift)
            {
                DataPort.tip.ViewSys(Language.Get(31063));
                DataPort.tip.ViewGetWayTo("gift");
                WeakTip.onClickBtnNext(gameObject, "MaidNoGift");
                return;
            }
            WeakTip.onClickBtnNext(gameObject, "MaidUnLockGift");
            MaidMain.instance.onClickUnLockTrain(this.vo.baseData.id, 1, giftCB);
        }

        /// <summary>
        /// Shared reply handler for all three trainings; each effect runs only when its panel or
        /// model exists.
        /// </summary>
        private void giftCB(JsonData obj)
        {
            if (PanelMaid.instance)
            {
                PanelMaid.instance.showExpEff(obj);
            }
            if (Proxy_BZHW.modelSingel != null)
            {
                Proxy_BZHW.modelSingel.PlayBuyAction("tap_head");
            }
        }

        /// <summary>
        /// A click on a disabled button only shows the required VIP level; nothing is sent.
        /// </summary>
        public void onClickTrainLDisable()
        {
            if (DataPort.user.data.vip < maidOther.openCon)
            {
                DataPort.tip.ViewSys(Language.Get(31064, new string[] { maidOther.openCon.ToString() }));
                return;
            }
        }
        public void onClickTrainHDisable()
        {
            if (DataPort.user.data.vip < maidOther.openHigh)
            {
                DataPort.tip.ViewSys(Language.Get(31064, new string[] { maidOther.openHigh.ToString() }));
                return;
            }
        }
    }
}
