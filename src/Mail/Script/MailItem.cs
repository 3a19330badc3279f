/*
 * One row in the mail list. Mail calls SetContent once to bind the mail and the shared MailDetail,
 * after setting the callback that updates the one-key button. Later SetContent calls from Mail or
 * MailDetail redraw the status, and any call with status 3 destroys the row. Clicking the row
 * opens the detail panel for this item. Update refreshes the countdown about once a second until
 * the mail's end time passes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;
using System;

namespace Mail.Script
{
	/// <summary>
	/// 邮件列表中的单个邮件项
	/// </summary>
	public class MailItem : MonoBehaviour{
		[SerializeField]
		/// <summary>
		/// 邮件剩余时间
		/// </summary>
		private Text txt_Time;

		[SerializeField]
        /// <summary>
        /// 邮件的发件人
        /// </summary>
		private Text txt_Poster;

		[SerializeField]
        /// <summary>
        /// 邮件的标题
        /// </summary>
		private Text txt_Title;

		[SerializeField]
        /// <summary>
        /// 邮件的附件
        /// </summary>
		private GameObject trans_Prize;

		[SerializeField]
		private GameObject iconNoPrize;

		[SerializeField]
		private Button btn_readMail;

		[SerializeField]
		private GameObject img_finish;

		[SerializeField]
		private GameObject moveTarget;

		[SerializeField]
		private Image img_font;

		/// <summary>
		/// Cell showing the first prize; created on the first bind and reused afterwards.
		/// </summary>
		private CommonCell cell;
		private User_mail m_userMail;
		private MailDetail m_mailDetail;

        /// <summary>
        /// Invoked on every SetContent call after the first, not on the first.
        /// </summary>
        private Action callBack;

		private RectTransform rect;
		private iTween tween;
		private Vector2 endVector2;

		public User_mail UserMail
		{
			get
			{
				return this.m_userMail;
			}
			set
			{
				this.m_userMail = value;
			}
		}
        /// <summary>
        /// isFirst makes the title, prize icon, click listener and expiry check run once.
        /// isUpdateTime turns false when the mail is already expired at that first bind.
        /// </summary>
        private bool isFirst = true;
        private bool isUpdateTime = true;

		private void Awake()
		{
            txt_Time.text =
                txt_Title.text =
                    txt_Poster.text =
                        string.Empty;
        }

        public void SetCloseCallBack(Action _cb)
        {
            callBack = _cb;
        }

        public void SetContent(User_mail _userMail, MailDetail _m_mailDetail, bool setIndex = false)
		{

            // An empty prizes string shows the no-prize icon instead of the prize area.
            trans_Prize.transform.parent.gameObject.SetActive(_userMail.prizes != string.Empty);
            iconNoPrize.gameObject.SetActive(_userMail.prizes == string.Empty);

            // Status 3 hides the detail panel and destroys this row before anything else is
            // stored.
            if (_userMail.status == 3)
            {
                m_mailDetail.DisplayDetailPanel(false, null);
                DestroyThis();
                return;
            }
            m_userMail = _userMail;

			if (isFirst) {
                isFirst = false;
				m_mailDetail = _m_mailDetail;
				if (m_userMail.title.Length > 12)
				{
					txt_Title.text = m_userMail.title.Substring(0, 12) + "...";
				}
				else
				{
					txt_Title.text = m_userMail.title.ToString();
				}
				// Only the first prize appears in the row, so "a,b" shows a.
				string[] tmp = m_userMail.prizes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				
				if (tmp.Length > 0) {

					if(cell == null)
					{
						cell = CommonCell.Create(trans_Prize.transform,tmp[0]);
                    }
					else
					{
						cell.Data = new CommonCellData(tmp[0],0);
                    }
				}
				// Added inside the first-bind branch, so the click opens the panel once per click.
				btn_readMail.onClick.AddListener(DisplayDetail);
                // A mail already past its end time shows the "mailover" text, and its countdown
                // stops for good.
                if (m_userMail.endtime < Singleton.Instance.curServerTime)
                {
                    txt_Time.text = Language.Get("mailover");
                    isUpdateTime = false;
                }
            }
            else if(callBack != null)
            {
                callBack();
            }

			// Status 2 greys the prize cell and the font image, and shows the finished mark only
			// when there are prizes. Any other status removes the grey and the mark.
			if (_userMail.status == 2)
			{
                img_finish.gameObject.SetActive(_userMail.prizes != string.Empty);

                if (cell)
                {
                    cell.setGrey(true, true);
                }

				Func.SetGrey(img_font.gameObject, true, true,true);
			}
			else
			{
				img_finish.gameObject.SetActive(false);

                if (cell)
                {
                    cell.setGrey(false, true);
                }
                
				Func.SetGrey(img_font.gameObject, false,true,true);
			}

            // Moves the row to its mail's index in user_mail. A mail found at index 4 becomes
            // sibling 4, and status-3 entries without rows still count in that index.
            if (setIndex)
            {
                for (int i = 0; i < DataPort.mail.user_mail.Count; i++)
                {
                    if (DataPort.mail.user_mail[i].id == _userMail.id)
                    {
                        this.transform.SetSiblingIndex(i);
                    }
                }
            }
            if (isUpdateTime)
            {
                setTxtInfo();
            }
		}

		public void show()
		{
			// The first call records moveTarget's anchored position as endVector2.
			if (rect == null) {
				rect = moveTarget.GetComponent<RectTransform> ();
				endVector2 = rect.anchoredPosition;
			}

			if(tween != null)
			{
				tween = null;
			}
		}
		/// <summary>
		/// Called when the user clicks this item
		/// </summary>
		public void DisplayDetail(){
			m_mailDetail.DisplayDetailPanel(true,this);
		}

        private float t;

        private void Update()
        {
            if (!isUpdateTime)
            {
                return;
            }
            // Counts only while the end time is still ahead of server time.
            if (m_userMail.endtime > Singleton.Instance.curServerTime && m_userMail !=null)
            {
                t += Time.deltaTime;

                if (t > 1.0f)
                {
                    t = 0;
                    setTxtInfo();
                }
            }
        }

        private void setTxtInfo()
        {
            // Same remaining-time conversion as the detail panel, shown without the prefix.
            int m_time = int.Parse((m_userMail.endtime - Singleton.Instance.curServerTime).ToString());
            txt_Time.text = Func.dateFormat("xx:xx:xx", m_time);
        }


        public void DestroyThis(){
            Destroy(this.gameObject);
        }

        private void OnDestroy()
        {
            // Clears the prize cell before the row goes away.
            if (cell)
            {
                cell.Clear();
            }
            cell = null;
        }
    }
}
