/*
 * Lists the player's maid snatch log. When shown, it hides the row template, shows a loading text
 * and asks the server for the log. The reply makes it read the log list from DataPort.maid, toggle
 * an empty-state text and reload the list, whose rows are filled by OnUpdateCell.
 */
using SimpleJson;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;

namespace Maid
{
    public class MaidTipLog : DataListController<User_maidSnatchLog>
    {
        [SerializeField]
        private GameObject resCell;
        [SerializeField]
        private Text noLogTip;
        private void Start()
        {
        }
        protected override void OnBeforeShow()
        {
            // resCell is a template and stays hidden.
            resCell.gameObject.SetActive(false);
            toGetData();
        }
        private void toGetData()
        {
            noLogTip.text = Language.Get(31051);
            noLogTip.gameObject.SetActive(true);
            SocketController.api("Maid.SnatchLog", new JsonData(), back);
        }

        private void back(JsonData obj)
        {
            // The response payload is not read; the list comes from DataPort.maid.
            dataList = DataPort.maid.GetDataAllLog();

            if (dataList == null || dataList.Count == 0)
            {
                noLogTip.text = Language.Get(31052);
                noLogTip.gameObject.SetActive(true);
            }
            else
            { noLogTip.gameObject.SetActive(false); }

            Reload();
        }
        /// <summary>
        /// i indexes dataList, so Reload must follow the assignment of dataList.
        /// </summary>
        protected override void OnUpdateCell(RectTransform cell, int i)
        {
            CellMaidLogRes _cell = cell.GetComponent<CellMaidLogRes>();
            _cell.setData(dataList[i]);
        }
        /// <summary>
        /// 关闭
        /// </summary>
        public void OnClickClose()
        {
            UIViewSwitcher.SetState("MaidTipLog", ViewState.Hide);
        }
    }
}
