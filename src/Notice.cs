/*
 * Shows a notice panel loaded from the "prefab/Notice" resource. Start fills in the title and one
 * text cell holding the current notice content, with <p>, </p> and <br /> tags stripped out.
 * ToBack stores the "show notice" toggle as 1 or 0 in PlayerPrefs and then destroys the panel.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;


public class Notice : MonoBehaviour {

	/// <summary>
	/// Child 0 is the template cell, and the cleanup loops skip it.
	/// </summary>
	[SerializeField]private Transform cellParent;//隔开字体的cell
    [SerializeField]
    private NoticeCell noticeCell;
    [SerializeField]
    private Toggle showToggle;
	[SerializeField]private Text titleText;
	[SerializeField]private Text txtTitleLeft;
	[SerializeField]private Text txtEnter;
	//打开公告
	public static void Open(Transform par)
	{
		GameObject prefab= Resources.Load<GameObject>("prefab/Notice");
		prefab = GameObject.Instantiate(prefab);
		prefab.transform.SetParent(par,false);
	}
	
	public void Show(){}
	
	private void ShowNotice()
	{
		// The font swap applies only in the cover scene.
		if (SceneManager.GetActiveScene().name.Equals (DataConfig.coverName)) {
			txtTitleLeft.font = LanguageCoverData.GetFontLanguage(0);
			txtEnter.font=LanguageCoverData.GetFontLanguage(1);
		}
		string title = DataPort.notice.baseNotice.title;
		titleText.text = title;
		for (int i = 0; i < cellParent.childCount; i++)
		{
			Transform item = cellParent.GetChild(i);
			// Destroy is deferred to the end of the frame, so childCount and the child indices
			// stay stable while this loop runs.
			if (item.gameObject.activeSelf && i != 0) {
				Destroy(item.gameObject);
			}
		}
		if (DataPort.notice.baseNotice != null)
		{
			string content=DataPort.notice.baseNotice.content;
			if(DataPort.notice.baseNotice.content.Contains("<p>")){
				content=content.Replace("<p>",string.Empty);
			}
			if(DataPort.notice.baseNotice.content.Contains("</p>")){
				content=content.Replace("</p>",string.Empty);
			}
			if(DataPort.notice.baseNotice.content.Contains("<br />")){
				content=content.Replace("<br />",string.Empty);
			}
            CreateNoticeCell(content);
		}
	}

	// Use this for initialization
	void Start () {
			ShowNotice();
			int checkShow = PlayerPrefs.GetInt(GamePrefs.NoticeShow.ToString());
			// The toggle starts checked each time the panel opens, and ToBack saves its final
			// state.
			showToggle.isOn = true;
	}
	
	// Update is called once per frame
	void Update () {
	}
	//创建cell
	void CreateNoticeCell(string val,bool bol = false)
	{
		NoticeCell cell = GameObject.Instantiate(noticeCell);
		cell.transform.SetParent(cellParent);
		cell.gameObject.SetActive(true);
		cell.transform.localScale = Vector3.one;
		cell.transform.localPosition = Vector3.zero;
        cell.Show(val, bol);
	}


	public void ToBack()
	{
		int checkShow = PlayerPrefs.GetInt(GamePrefs.NoticeShow.ToString());
		int isShow = showToggle.isOn ? 1 : 0;
		// Writes the preference only when the stored value differs.
		if(checkShow != isShow)
		{
			PlayerPrefs.SetInt(GamePrefs.NoticeShow.ToString(),isShow);
		}
		for (int i = 0;i < cellParent.childCount; i++)
		{
			Transform item = cellParent.GetChild(i);
			if (item.gameObject.activeSelf && i != 0) {
				Destroy(item.gameObject);
			}
		}
		ClosePanel();
	}
	public void ClosePanel()
	{
		Destroy(this.gameObject);
	}
	//end class Notice
}
