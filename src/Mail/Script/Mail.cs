/*
 * Builds the mail list and handles claiming all attachments at once. Start asks DataPort.mail for
 * the mails with initUI as the callback. ListPaneContent sorts DataPort.mail.user_mail and creates
 * one MailItem for each entry whose status isn't 3, and every item shares the same MailDetail
 * panel. The one-key button is enabled only while some mail has status 0. This is checked again
 * through each item's callback and after each one-key reply, which also updates statuses, removes
 * deleted mails and shows the rewards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using LitJson;
using System;

namespace Mail.Script{
    public class Mail : MonoBehaviour{
        [SerializeField]
        private RectTransform m_content;
        [SerializeField]
        private GameObject m_Prefab_MailItem;
		[SerializeField]
		private Button Btn_Back;
        [SerializeField]
        private Button Btn_OneKeyGet;
        private List<MailItem> m_MailItemList = new List<MailItem>();
        public RectTransform m_MailDetailPanel;
        private MailDetail m_MailDetail;
        private Coroutine m_coroutine;
        /// <summary>
        /// Next position in user_mail that setCell will place; len is the entry count taken in
        /// ListPaneContent.
        /// </summary>
        private int index;
        private int len;
        /// <summary>
        /// True while entries remain to place; only set when there is at least one mail.
        /// </summary>
        private bool isDisplay;
        private bool isOneKey;

        protected void Reset()
        {

        }

        // Use this for initialization
        void Start()
        {
			DataPort.mail.GetMails (initUI);
			                        
        }

        private void initUI()
        {
            ListPaneContent();
        }

        private void ListPaneContent()
        {
			DataPort.mail.sortUserMailList ();


			m_MailDetail = m_MailDetailPanel.GetComponent<MailDetail> ();

			// The listener is added each time ListPaneContent runs.
			Btn_OneKeyGet.onClick.AddListener (delegate() {
				OneKeyGet();
			});

			OnGetAwards ();

			len = DataPort.mail.user_mail.Count;

			if (len > 0) {
				isDisplay = true;
			}

			chkOneKeyButtonStatus ();
            // Each setCell call advances index by one, so len calls walk every entry exactly once.
            for (int i = 0; i < len; i++){
                setCell();
            }
        }

        /// <summary>
        /// Any mail with status 0 enables the button: statuses [2,0,3] enable it and [2,3] grey it
        /// out.
        /// </summary>
        private void chkOneKeyButtonStatus(){
            bool tmpIsOne = false;
            for (int i = 0, count = DataPort.mail.user_mail.Count; i < count; i++){
                if (DataPort.mail.user_mail[i].status == 0)
                {
                    tmpIsOne = true;
                    break;
                }
            }

            if (tmpIsOne == false)
            {
                isOneKey = false;
                Btn_OneKeyGet.interactable = false;
                Func.SetGrey(Btn_OneKeyGet.gameObject,true,true,true);
            }
            else
            {
                isOneKey = true;
                Btn_OneKeyGet.interactable = true;
                Func.SetGrey(Btn_OneKeyGet.gameObject, false, true, true);
            }
        }

        public void OnClickBack()
        {
			MainController.CloseUI("Mail", false);	
        }

        public void OnGetAwards()
		{
			DataPort.mail.Available ();
        }

        /// <summary>
        /// Status-3 entries get no row but still advance index, so m_MailItemList holds only the
        /// rows actually created.
        /// </summary>
        private void setCell()
        {
            if (isDisplay && index < len){
				if (DataPort.mail.user_mail[index].status!=3) {
					GameObject obj = Instantiate(m_Prefab_MailItem);
					obj.name = "new Mail Item " + DataPort.mail.user_mail[index].mid;
					obj.transform.SetParent(m_content, false);
					obj.SetActive(true);
					MailItem mailitem = obj.GetComponent<MailItem>();
					m_MailItemList.Add(mailitem);
					if (mailitem != null) {
						// The item calls chkOneKeyButtonStatus on every later SetContent, keeping
						// the button in step with status changes.
						mailitem.SetCloseCallBack (chkOneKeyButtonStatus);
						mailitem.SetContent(DataPort.mail.user_mail[index], m_MailDetail);
						mailitem.show();
					}
				}
                index++;
                if (index == len)
                {
                    isDisplay = false;
                }
            }
        }

        private void OneKeyGet()
        {
            // Nothing is sent while no mail has status 0.
            if (isOneKey)
            {
                Action<JsonData> cb = delegate(JsonData j)
                {
                    Debug.Log("j.json:" + j.ToJson());
                    // The reply can carry "addWards" (shown as an award list), "deleteMails" (an
                    // array of objects with an "id") and "ids" (a comma-separated string of
                    // claimed mails).
                    if (j.Keys.Contains("addWards"))
                    {
                        print(j["addWards"].ToString());
                        DataPort.tip.ViewAwardList(j["addWards"].ToString());
                    }

                    if (j.Keys.Contains("deleteMails"))
                    {
                        deleteMail(j["deleteMails"]);
                    }


                    if (j.Keys.Contains("ids"))
                    {
                        int leng = m_MailItemList.Count, ii;
						// Empty parts are dropped, so "4,,7," gives ["4","7"].
						string[] ids = j ["ids"].ToString ().Split (new char[]{ ',' }, StringSplitOptions.RemoveEmptyEntries);

						if (ids.Length > 0) {
							// Claimed mails are set to status 2 in the data port first, so the
							// rows redrawn below with setIndex true move to their sorted place.
							DataPort.mail.UpdataStatus (ids,2);
						}

                        for (ii = 0; ii < leng; ii++){
                            // Matching is by string, comparing each row's id text with the reply's
                            // entries.
                            if (Array.IndexOf(ids, m_MailItemList[ii].UserMail.id.ToString()) != -1){
                                m_MailItemList[ii].SetContent(m_MailItemList[ii].UserMail, m_MailDetail, true);
                            }
                        }
						
                    }

					// The awards refresh and the button check run after every reply, whichever
					// keys it had.
					OnGetAwards ();

					chkOneKeyButtonStatus();
                };

                DataPort.mail.OneKeyGetMail(cb);
            }
        }

        /// <summary>
        /// For each id in the reply array, every matching row is set to status 3 in both the mail
        /// and the data port, and SetContent then removes that row. A non-array value only re-sorts
        /// the list.
        /// </summary>
        private void deleteMail(JsonData obj)
        {
            if (obj.IsArray)
            {
                for (int i = 0; i < obj.Count; i++)
                {
                    for (int j = 0; j < m_MailItemList.Count; j++)
                    {
                        if (m_MailItemList[j].UserMail.id == int.Parse(obj[i]["id"].ToString()))
                        {
                            m_MailItemList[j].UserMail.status = 3;

							DataPort.mail.UpdataStatus(new string[]{m_MailItemList[j].UserMail.id.ToString()},3);
                            m_MailItemList[j].SetContent(m_MailItemList[j].UserMail, null);
                        }
                    }
                }
            }
            DataPort.mail.sortUserMailList();
        }

        /// <summary>
        /// Stops m_coroutine if one was started, then destroys this object.
        /// </summary>
        public void DestroyThis(){
            if (m_coroutine != null)
            {
                StopCoroutine(m_coroutine);
            }
            Destroy(this.gameObject);
        }

        protected void OnDestroy()
        {
            DestroyThis();
        }
    }
}
