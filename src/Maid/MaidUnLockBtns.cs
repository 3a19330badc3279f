/*
 * Shows the two ways to unlock a maid, with spar or with gifts, and their costs from her base
 * data. Each click checks the player's stock and shows a charge prompt or gift guidance when it is
 * short. Otherwise it sends an unlock request through MaidMain, with type 1 for spar or 0 for
 * gifts. The reply handler shows an unlock message and plays the love, head-tap and experience
 * effects.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;
using System;

namespace Maid
{
    public class MaidUnLockBtns : MonoBehaviour
    {
        [SerializeField]
        private Text txt_unLockSpar, txt_unLockGift;
        private User_maid vo;
        private static Action bsf;
        private void Start()
        {
        }
        public void setData(User_maid _vo)
        {
            vo = _vo;
            updateUI();
        }
        private void updateUI()
        {
            txt_unLockSpar.text = Language.Get(31062, new string[] { vo.baseData.spar.ToString() });
            txt_unLockGift.text = Language.Get(31062, new string[] { vo.baseData.openGift.ToString() });
        }
        public void onClickUnLock(bool isSpar)
        {
            if (isSpar)
            {
                // A spar shortfall offers a charge prompt; a gift shortfall below instead shows a
                // tip and the gift source guide.
                if (vo.baseData.spar > DataPort.user.data.spar)
                {
                    DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), delegate ()
                    {
                        MainController.OpenUI("Charge");
                    });
                    return;
                }

                MaidMain.instance.onClickUnLockTrain(this.vo.baseData.id, 1, cb);
            }
            else
            {
                if (this.vo.baseData.openGift > DataPort.user.data.gift)
                {
                    DataPort.tip.ViewSys(Language.Get(31063));
                    DataPort.tip.ViewGetWayTo("gift");
                    WeakTip.onClickBtnNext(gameObject, "MaidNoGift");
                    return;
                }
                WeakTip.onClickBtnNext(gameObject, "MaidUnLockGift");
                MaidMain.instance.onClickUnLockTrain(this.vo.baseData.id, 0, cb);
            }
        }
        private void cb(JsonData obj)
        {
            if (obj.Contains("unlock"))
            {
                bool isunLock = (bool)obj["unlock"];
                // The unlock message shows only when the reply's "unlock" is true and the maid's
                // level is at least 1; a missing "unlock" key skips it.
                if (isunLock && vo.lv >= 1)
                {
                    DataPort.tip.ViewSys(Language.Get(31065));
                }
            }
            PanelMaid.instance.playLove();
            if (Proxy_BZHW.modelSingel != null)
            {
                Proxy_BZHW.modelSingel.PlayBuyAction("tap_head");
            }
            if (PanelMaid.instance)
            {
                PanelMaid.instance.showExpEff(obj);
            }
        }
    }
}
