/*
 * Shows the currently selected maid before she is sent out: her name and levels, the talent bonus
 * for each of the three talent levels, and her animated model. Sending checks the travel limit,
 * asks the server to start the trip for the selected maid, and closes the panel on the reply.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening.Core;
using ES2Named;
namespace Maid
{
    public class MaidTipOut : MonoBehaviour
    {
        [SerializeField]
        private Text txt_lv;
        [SerializeField]
        private Text txt_name, txt_goldLv, txt_giftLv, txt_boxLv, txt_goldInfo, txt_giftInfo, txt_boxInfo;
        [SerializeField]
        private GameObject contSpine;
        /// <summary>
        /// Set from DataPort.maid.GetCurrMaid on each opening, not from pipeline data.
        /// </summary>
        private User_maid vo;
        private MaidModelLoad model;
        private void Start()
        {
        }
        public void OnBeforEnter()
        {
            object data = UIViewPipeline.Get("MaidTipOut");
            setData();
        }
        private void setData()
        {
            vo = DataPort.maid.GetCurrMaid();
            updataUI();
        }
        private void updataUI()
        {
            txt_name.text = vo.baseData.name;
            txt_lv.text = "L" + vo.lv;
            txt_goldLv.text = "L" + vo.goldlv;
            txt_giftLv.text = "L" + vo.giftlv;
            txt_boxLv.text = "L" + vo.boxlv;

            // Each talent level is looked up separately in base_maid_talent by its own lv, and
            // only the matching column is used: gold comes from the gold level's row, gift from
            // the gift level's row and box from the box level's row.
            Base_maidTalent bmt = Singleton.Instance.DBH.SelectFirstDB<Base_maidTalent>("base_maid_talent", "lv=" + vo.goldlv);
            txt_goldInfo.text = Language.Get(30153) + bmt.gold;

            bmt = Singleton.Instance.DBH.SelectFirstDB<Base_maidTalent>("base_maid_talent", "lv=" + vo.giftlv);
            txt_giftInfo.text = Language.Get(30154) + bmt.gift;

            bmt = Singleton.Instance.DBH.SelectFirstDB<Base_maidTalent>("base_maid_talent", "lv=" + vo.boxlv);
            txt_boxInfo.text = Language.Get(30155) + bmt.box;

            loadSpine();
        }
        private void loadSpine()
        {
            // Model creation is asynchronous; the callback parents the model under contSpine
            // keeping its local transform, sets layer 12 on it recursively and starts the idle
            // animation.
            MaidModelLoad.CreateModel(vo.baseData, a =>
            {
                model = a;
                model.transform.SetParent(contSpine.transform, false);
                model.gameObject.SetLayerRecursively(12);
                model.playIdle_1();
            });
        }
        public void onClickOut()
        {
            // Sending is refused with a tip once maidNum has reached travelMaxNum; e.g. with
            // travelMaxNum 3 and maidNum 3 no request is sent.
            if (DataPort.user.data.maidNum >= DataPort.maid.travelMaxNum)
            {
                DataPort.tip.ViewSys(Language.Get(31019));
                return;
            }
            JsonData jsdata = new JsonData();
            // The maid id is read again from GetCurrMaid rather than from vo.
            jsdata["mid"] = DataPort.maid.GetCurrMaid().baseData.id;
            SocketController.api("Maid.MaidTravle", jsdata, MaidTravleCB);
        }
        private void MaidTravleCB(JsonData obj)
        {
            OnClickClose();
        }
        /// <summary>
        /// 関じる
        /// </summary>
        public void OnClickClose()
        {
            UIViewSwitcher.LoadToState(null, "MaidTipOut", ViewState.Hide);
        }

    }
}
