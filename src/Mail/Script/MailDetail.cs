/*
 * Detail panel for one mail, opened from a MailItem. DisplayDetailPanel clears the three buttons'
 * listeners and remembers the item. It then either shows the panel and fills it through SetContent
 * or hides it, and refreshes the countdown in both cases. Claim and delete go through
 * DataPort.mail. On success the mail's status changes in the data port, the owning MailItem is
 * redrawn, and a mail at status 3 closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace Mail.Script
{
    /// <summary>
    /// 邮件详细
    /// </summary>
    public class MailDetail : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        /// <summary>
        /// 主邮件
        /// </summary>
        private Mail mail;

        [SerializeField]
        /// <summary>
        /// 邮件内容
        /// </summary>
        private Text txt_Content;

        [SerializeField]
        /// <summary>
        /// 邮件标题
        /// </summary>
        private Text txt_Title;

        [SerializeField]
        /// <summary>
        /// 领取附件按钮
        /// </summary>
        private Button Btn_GetMail;

        [SerializeField]
        /// <summary>
        /// 删除按钮
        /// </summary>
        private Button Btn_Del;

        [SerializeField]
        /// <summary>
        /// 关闭按钮
        /// </summary>
        private Button Btn_Close;

        [SerializeField]
        /// <summary>
        /// 装载附件的地方
        /// </summary>
        private Transform prizeVessel;

        [SerializeField]
        /// <summary>
        /// 邮件剩余时间
        /// </summary>
        private Text txt_Time;

		[SerializeField]
		private GameObject cellParent;
        [SerializeField]
        private GameObject btnUrl;

		private CanvasGroup m_detailCanvasGroup;
		
		/// <summary>
		/// Item whose mail is shown; set to null after a deletion, which also empties the countdown
		/// text.
		/// </summary>
		private MailItem m_mailitem;
        /// <summary>
        /// Prize cell objects currently placed under prizeVessel.
        /// </summary>
        private List<GameObject> listCell =new List<GameObject>();
        /// <summary>
        /// Images whose parent objects removeImageList destroys when the panel hides or is
        /// refilled.
        /// </summary>
        private List<Image> ImageList = new List<Image>();

        private bool _status;
        /// <summary>
        /// Seconds gathered since the last countdown refresh in Update.
        /// </summary>
        private float t;
        private void Awake()
        {
            // Empties all three texts so nothing stale shows before the first DisplayDetailPanel.
            txt_Time.text =
                txt_Title.text =
                    txt_Content.text =
                        string.Empty;


        }

        public void onClickClose()
        {
            DisplayDetailPanel(false, m_mailitem);
        }

		public void DisplayDetailPanel(bool status,MailItem mailitem)
		{ 
			// SetContent adds listeners on every opening, so clearing them first keeps one click
			// from firing once per earlier opening.
			Btn_Del.onClick.RemoveAllListeners();
			Btn_Close.onClick.RemoveAllListeners();
			Btn_GetMail.onClick.RemoveAllListeners();
			
			m_mailitem = mailitem;
			
			if (this.m_detailCanvasGroup == null)
			{
				this.m_detailCanvasGroup = this.transform.GetComponent<CanvasGroup>();
			}
			if (status == true)
			{
                this.transform.gameObject.SetActive(true);
                SetContent();
            }
			else
			{
                removeImageList();
                this.transform.gameObject.SetActive(false);
			}

            // Runs whether the panel is shown or hidden; with a null item the time text is
            // emptied.
            setTxtInfo();
        }

        private void removeImageList()
        {
            for (int i = 0; i < ImageList.Count; i++)
            {
                Singleton.Instance.func.remove_QualityAndImage(ImageList[i]);
                Destroy(ImageList[i].transform.parent.gameObject);
            }
            ImageList = new List<Image>();

        }


        /// <summary>
        /// With isSetStatus true, only the buttons are refreshed after a claim, and the title,
        /// content and prize cells are left as they are.
        /// </summary>
        private void SetContent(bool isSetStatus = false)
        { 
            // A url of length 2 or more shows the link button; an empty or one-character url hides
            // it.
            if (m_mailitem.UserMail.url != null && m_mailitem.UserMail.url.Length > 1)
            {
                btnUrl.gameObject.SetActive(true);
            }
            else
            {
                btnUrl.gameObject.SetActive(false);
            }

                Btn_Close.onClick.AddListener(delegate () {
                    DisplayDetailPanel(false, m_mailitem);
                });

            // Status 2 allows only deleting and hides the prize area. The click handler checks the
            // status again and drops the listeners if it has changed meanwhile.
            if (m_mailitem.UserMail.status == 2)
            {
                Btn_Del.interactable = true;
                Func.SetGrey(Btn_Del.gameObject,false,true,true);
                Btn_GetMail.interactable = false;
                Func.SetGrey(Btn_GetMail.gameObject, true, true, true);
                Btn_Del.onClick.AddListener(delegate () {
                    if (m_mailitem.UserMail.status == 2)
                    {
                        Del();
                    }
                    else
                    {
                        Btn_Del.onClick.RemoveAllListeners();
                    }
                });

                prizeVessel.parent.gameObject.SetActive(false);
            }
            else if (m_mailitem.UserMail.status == 0)
            {
                // Status 0 with prizes allows only claiming; status 0 without prizes allows only
                // deleting. Other statuses leave the buttons' enabled state unchanged.
                if (m_mailitem.UserMail.prizes != string.Empty)
                {

                    Btn_Del.interactable = false;
                    Func.SetGrey(Btn_Del.gameObject, true, true, true);
                    Btn_GetMail.interactable = true;
                    Func.SetGrey(Btn_GetMail.gameObject, false, true, true);
                    Btn_GetMail.onClick.AddListener(delegate () {
                        OnclickGetBtn();
                    });
                }
                else
                {
                    Btn_GetMail.interactable = false;
                    Func.SetGrey(Btn_GetMail.gameObject, true, true, true);

                    Btn_Del.interactable = true;
                    Func.SetGrey(Btn_Del.gameObject, false, true, true);
                    Btn_Del.onClick.AddListener(delegate () {
                        Del();
                    });
                }
                prizeVessel.parent.gameObject.SetActive(true);
            }


            if (!isSetStatus)
            {
                txt_Content.text = m_mailitem.UserMail.content.ToString();
                // Titles over 12 characters are cut to their first 12 followed by "...", so a
                // 15-character title loses its last 3.
                if (m_mailitem.UserMail.title.Length > 12)
                {
                    txt_Title.text = m_mailitem.UserMail.title.Substring(0, 12) + "...";
                }
                else
                {
                    txt_Title.text = m_mailitem.UserMail.title.ToString();
                }

                removeImageList();
                // Old cells are unhooked from onClickIcon, cleared and destroyed before the new
                // prize list is built.
                int i,oldnum = listCell.Count;
                if (oldnum > 0)
                {
                    for (i = 0; i < oldnum; i++)
                    {
                        listCell[i].GetComponentInChildren<CommonCell>().onPointerClick -= onClickIcon;
                        listCell [i].GetComponentInChildren<CommonCell> ().Clear ();
                        Destroy(listCell[i]);
                    }
                    listCell.Clear();
                }

                i = 0;
                // Each comma-separated non-empty part becomes one prize cell: "a,,b" gives two
                // cells.
                string[] str = m_mailitem.UserMail.prizes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				int strLen = str.Length;
                    for (i = 0, strLen = str.Length; i < strLen; i++)
                    {
						CommonCell cell;
						// listCell was emptied above, so each prize here creates a new cell hooked
						// to onClickIcon.
						if (listCell.Count <= i)
						{
							GameObject tmpTer = Instantiate(cellParent);
                            tmpTer.gameObject.SetActive(true);
                            tmpTer.transform.SetParent(prizeVessel, false);

                            cell = CommonCell.Create(tmpTer.transform);
                            cell.onPointerClick += onClickIcon;
							cell.Data = new CommonCellData(str[i]);
                            listCell.Add(tmpTer);
                        }
                        else
                        {
							cell = listCell[i].GetComponentInChildren<CommonCell>();
							Destroy(listCell[i]);
						}
					}
					
					for (strLen = listCell.Count; i < strLen; i++)
					{
                        listCell[i].gameObject.SetActive(false);
                    }

					RectTransform recttmp = prizeVessel.GetComponent<RectTransform> ();
					// Only the x of the anchored position is reset, to 500; y and z are kept.
					recttmp.anchoredPosition3D = new Vector3 (500,recttmp.anchoredPosition3D.y,recttmp.anchoredPosition3D.z);
            }
        }

        public void OnClickUrl()
        {
            Application.OpenURL(m_mailitem.UserMail.url);
        }

		void onClickIcon(CommonCell _cell)
		{
			// Shows the full tip for the clicked prize's original data.
			DataPort.tip.ShowTipAll(_cell.Data.originData);
		}

        private void Update()
        {
            // Only while the time text is active, and about once a second. Resetting t to 0 drops
            // the part of a second beyond 1.0, so refreshes drift slightly late.
            if (txt_Time.gameObject.activeSelf)
            {
                t += Time.deltaTime;
                if (t > 1.0f)
                {
                    t = 0;
                    if (txt_Time !=null && m_mailitem !=null)
                    {
                        setTxtInfo();
                    }   
                }
            }
        }

        private void setTxtInfo()
        {
            if (txt_Time != null && m_mailitem != null)
            {
                // Remaining time is endtime minus the current server time, passed through text
                // into int.Parse, then formatted with the "xx:xx:xx" pattern after the localized
                // prefix.
                int m_time = int.Parse((m_mailitem.UserMail.endtime - Singleton.Instance.curServerTime).ToString());
                txt_Time.text = Language.Get("appericare_time") + Func.dateFormat("xx:xx:xx", m_time);
            }
            else
            {
                txt_Time.text = string.Empty;
            }
        }
        private void OnclickGetBtn()
        {
            // The reply must hold both "reason" and "awards". Only reason 1 together with
            // awards.ok 1 counts as success; TryParse leaves 0 for unreadable values, so these
            // count as failure.
            Action<JsonData> cb = delegate (JsonData j) {
                if (j.Keys.Contains("reason")&&j.Keys.Contains("awards"))
                {
                    int reason = 0;
                    int.TryParse(j["reason"].ToString(),out reason);
                    int ok = 0;
                    int.TryParse(j["awards"]["ok"].ToString(), out ok);
                    if (reason == 1 && ok == 1)
                    {
                        // The order matters: the status is set locally and in the data port, the
                        // buttons are refreshed, and the list is re-sorted before the item
                        // redraws. This lets the item's setIndex pass find the mail's new sorted
                        // position.
                        m_mailitem.UserMail.status = 2;
						DataPort.mail.UpdataStatus(new string[]{m_mailitem.UserMail.id.ToString()},2);
                        SetContent(true);

                        DataPort.mail.sortUserMailList();
                        

                        if (m_mailitem != null)
                        {
                            m_mailitem.SetContent(m_mailitem.UserMail, this, true);
                        }

                        if (j.Keys.Contains("addWards"))
                        {
                            DataPort.tip.ViewAwardList(j["addWards"].ToString());
                        }

                        mail.OnGetAwards();


                    }

                    // Checked even when the claim didn't succeed; its presence deletes the shown
                    // mail.
                    if (j.Keys.Contains("deleteMails"))
                    {
                        deleteMail();
                    }
                }
            };

			DataPort.mail.GetMailPrize(m_mailitem.UserMail.id,cb);

            
        }

        private void Del()
        {
			// onDeleteCB receives the reply.
			DataPort.mail.DelMail(m_mailitem.UserMail.id,onDeleteCB);
            
        }

        private void onDeleteCB(JsonData j)
        {
			// Any reply carrying "reason" counts as a completed deletion; its value isn't checked.
			if (j.Keys.Contains("reason"))
			{
                deleteMail();
			}
		}

        private void deleteMail()
        {
            // Status 3 goes to both the mail and the data port before sorting. The item's
            // SetContent then destroys the row, and the panel hides with a null item.
            m_mailitem.UserMail.status = 3;

			DataPort.mail.UpdataStatus(new string[]{m_mailitem.UserMail.id.ToString()},3);

            DataPort.mail.sortUserMailList();

            m_mailitem.SetContent(m_mailitem.UserMail,null);
			DisplayDetailPanel (false, null);
        }


		
		public void DestroyThis(){
			Destroy(this.gameObject);
        }

        /// <summary>
        /// Unhooks and clears every prize cell before destroying them, so no cell keeps calling
        /// onClickIcon.
        /// </summary>
        private void OnDestroy()
        {
            if (listCell != null)
            {
                for (int i = 0; i < listCell.Count; i++)
                {
					listCell[i].GetComponentInChildren<CommonCell>().onPointerClick -= onClickIcon;
					listCell [i].GetComponentInChildren<CommonCell> ().Clear ();
					Destroy(listCell[i]);
                }
                listCell.Clear();
            }

            if (this.gameObject != null)
            {
                Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// Called when the user clicks on the detail panel; closes it
        /// </summary>
        public void OnPointerClick(PointerEventData data)
        {
            DisplayDetailPanel(false ,m_mailitem);
        }
    }
}
