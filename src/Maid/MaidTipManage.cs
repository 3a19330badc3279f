/*
 * Opens the maid pop-ups through UIViewSwitcher and passes each caller's data along. Every panel
 * goes on the front canvas except the property pop-up, which goes under tipCont. The static
 * instance is set in Awake and cleared in OnDestroy, so other code can reach it only while this
 * object exists.
 */
using UnityEngine;
using LitJson;

namespace Maid
{
    public class MaidTipManage : MonoBehaviour
    {
        public static MaidTipManage instance;
        [SerializeField]
        private Transform tipCont;
        private void Awake()
        {
            instance = this;
        }
        public void ShowLog(object data)
        {
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "MaidTipLog", ViewState.Show, data, true, false, true);
        }
        public void ShowOut(object data)
        {
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "MaidTipOut", ViewState.Show, data, true, false, true);
        }
        public void ShowOutGet(object data)
        {
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "MaidTipOutGet", ViewState.Show, data, true, false, true);
        }
        public void ShowProperty(object data)
        {
            UIViewSwitcher.LoadToState(tipCont, "MaidTipProperty", ViewState.Show, data, true, false, true);
        }
        /// <summary>
        /// Asks the server about the target first and opens MaidTipKill only on the reply, wrapping
        /// the id and the response in a TipKillVo that its OnBeforEnter reads back.
        /// </summary>
        public void ShowKill(int ouid)
        {
            JsonData jsdata = new JsonData();
            jsdata["ouid"] = ouid;
            SocketController.api("Maid.SnatchMaid", jsdata, (JsonData data) =>
            {
                TipKillVo vo = new TipKillVo(ouid, data);
                UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "MaidTipKill", ViewState.Show, vo, true, false, true);
            });
        }
        private void OnDestroy()
        {
            instance = null;
        }
    }
}
