/*
 * Drives the 3D chapter map. It shows the effect objects for one mode, chapter titles with lock
 * icons, star boxes, and a marker on the furthest reached chapter. setData picks the mode and
 * rebuilds everything through updataUI. setEliteEff switches the effect set. The first two
 * setEliteEff calls, the one in Awake included, apply immediately. Later calls on an active object
 * block input, play changeEff, and after half a second apply the mode, run the stored callback and
 * unblock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CopySelectMap : MonoBehaviour
{
	[SerializeField]
	private GameObject activObj;

	[SerializeField]
	private GameObject easyTouch;

	[SerializeField]
	private GameObject tipRes;

	[SerializeField]
	private Sprite[] tipImgs;

	[SerializeField]
	private GameObject[] titleObjs;

	[SerializeField]
	private LanguageLabel[] titles;

	[SerializeField]
	private GameObject[] effBaseAll;

	[SerializeField]
	private GameObject[] effBaseMain;

	[SerializeField]
	private GameObject[] effBaseElite;

	[SerializeField]
	private GameObject[] effBaseHard;

	[SerializeField]
	private GameObject[] effMain;

	[SerializeField]
	private GameObject[] effElite;

	[SerializeField]
	private GameObject[] effHard;

	[SerializeField]
	private GameObject changeEff;

	[SerializeField]
	private Cell_CopyBoxTip[] starboxs;

	private Vo_CopySelect vo;

	private GameObject tipImgUP;

	/// <summary>
	/// The current mode. It is read by Start, the star boxes, the base_copy query and
	/// onUISetEffShow.
	/// </summary>
	private int copyType = Base_copy.TYPE_MAIN;

	/// <summary>
	/// Rebuilt on every refresh with the records whose chapters run 1, 2, 3… in list order.
	/// </summary>
	private List<User_copy> listUserOpen;

	/// <summary>
	/// Counts the immediate applications left. Each setEliteEff call made while it is positive
	/// decrements it.
	/// </summary>
	private int isFrist = 2;

	/// <summary>
	/// Stored until the delayed transition ends, then cleared. A newer setEliteEff call replaces
	/// it.
	/// </summary>
	private Action CB;

	private bool isMain = true;

	public static CopySelectMap single;

	private void Awake()
	{
		CopySelectMap.single = this;
		this.setEliteEff(Base_copy.TYPE_MAIN, null);
	}

	private void Start()
	{
		this.setEliteEff(this.copyType, null);
	}

	public void setData(Vo_CopySelect _vo = null)
	{
		this.vo = _vo;
		if (this.vo != null)
		{
			this.copyType = this.vo.typePass;
		}
		else
		{
			this.copyType = Base_copy.TYPE_MAIN;
		}
		this.updataUI();
	}

	public void setData(int _copyType)
	{
		this.copyType = _copyType;
		this.updataUI();
	}

	public void setEliteEff(int _type, Action _CB = null)
	{
		this.CB = _CB;
		if (this.isFrist > 0)
		{
			this.setEffShow(_type);
			this.isFrist--;
			this.changeEff.gameObject.SetActive(false);
			return;
		}
		if (base.gameObject && base.gameObject.activeSelf && base.gameObject.activeInHierarchy)
		{
			DataPort.tip.ViewBlock();
			base.StartCoroutine(this.delayShowEff(_type));
		}
		else
		{
			this.delayShowEff(_type);
			this.changeEff.gameObject.SetActive(false);
			return;
		}
		// Turning changeEff off and then on restarts the transition effect even if it was already
		// active.
		this.changeEff.gameObject.SetActive(false);
		this.changeEff.gameObject.SetActive(true);
	}

	private IEnumerator delayShowEff(int _type)
	{
		// The effects swap half a second after the transition starts. CB is cleared after it runs,
		// so each callback fires once.
		yield return new WaitForSeconds(.5f);
		this.setEffShow(_type);
		if (this.CB != null)
		{
			this.CB();
			this.CB = null;
		}
		DataPort.tip.ViewUnblock();
	}

	public void setYunEffVisable(bool isShow)
	{
		this.changeEff.gameObject.SetActive(isShow);
	}

	/// <summary>
	/// effBaseAll is always shown. Each mode's groups are shown only when _type matches, so a type
	/// matching no mode hides all per-mode groups.
	/// </summary>
	private void setEffShow(int _type)
	{
		for (int i = 0; i < this.effBaseAll.Length; i++)
		{
			this.effBaseAll[i].gameObject.SetActive(true);
		}
		for (int i = 0; i < this.effBaseMain.Length; i++)
		{
			this.effBaseMain[i].gameObject.SetActive(_type == Base_copy.TYPE_MAIN);
		}
		for (int i = 0; i < this.effMain.Length; i++)
		{
			this.effMain[i].gameObject.SetActive(_type == Base_copy.TYPE_MAIN);
		}
		for (int i = 0; i < this.effBaseElite.Length; i++)
		{
			this.effBaseElite[i].gameObject.SetActive(_type == Base_copy.TYPE_ELITE);
		}
		for (int i = 0; i < this.effElite.Length; i++)
		{
			this.effElite[i].gameObject.SetActive(_type == Base_copy.TYPE_ELITE);
		}
		for (int i = 0; i < this.effBaseHard.Length; i++)
		{
			this.effBaseHard[i].gameObject.SetActive(_type == Base_copy.TYPE_HARD);
		}
		for (int i = 0; i < this.effHard.Length; i++)
		{
			this.effHard[i].gameObject.SetActive(_type == Base_copy.TYPE_HARD);
		}
	}

	public void onUISetEffShow(bool _isShow)
	{
		if (_isShow)
		{
			this.setEffShow(this.copyType);
		}
		else
		{
			// Hiding leaves effBaseMain, effBaseElite and effBaseHard as they are.
			for (int i = 0; i < this.effBaseAll.Length; i++)
			{
				this.effBaseAll[i].gameObject.SetActive(false);
			}
			for (int i = 0; i < this.effMain.Length; i++)
			{
				this.effMain[i].gameObject.SetActive(false);
			}
			for (int i = 0; i < this.effElite.Length; i++)
			{
				this.effElite[i].gameObject.SetActive(false);
			}
			for (int i = 0; i < this.effHard.Length; i++)
			{
				this.effHard[i].gameObject.SetActive(false);
			}
		}
	}

	private void updataUI()
	{
		this.resetBtn();
		this.setActivity();
		List<User_copy> userCopies = DataPort.copy.GetCopyAll();
		if (this.listUserOpen == null)
		{
			this.listUserOpen = new List<User_copy>();
		}
		this.listUserOpen.Clear();
		// Records are taken only while their chapter equals the next expected one. Chapters 1, 2,
		// 4, 3 add 1, 2 and 3; the 4 is skipped because 3 was expected at that point.
		int nextChapter = 1;
		for (int i = 0; i < userCopies.Count; i++)
		{
			if (userCopies[i].chapter == nextChapter)
			{
				nextChapter++;
				this.listUserOpen.Add(userCopies[i]);
			}
		}
		for (int i = 0; i < this.starboxs.Length; i++)
		{
			this.starboxs[i].updataUI(this.copyType);
		}
		// Row j of this mode's pass=1 rows drives title slot j. Rows beyond the slots are ignored.
		List<Base_copy> baseCopies = Singleton.Instance.DBH.SelectDB<Base_copy>("base_copy", "type=" + this.copyType + " and pass=1");
		List<User_copy> records = DataPort.copy.GetCopyAll();
		int count = baseCopies.Count;
		int recordCount = records.Count;
		int markIndex = -1;
		for (int j = 0; j < count; j++)
		{
			string chapterName = baseCopies[j].chapterName;
			// Only rows with a matching title slot are shown. markIndex ends as the last row index that
			// has a user record of this mode, which is where the marker goes.
			if (j < this.titles.Length)
			{
				this.titles[j].text = chapterName;
				bool hasRecord = false;
				for (int k = 0; k < recordCount; k++)
				{
					if (records[k].chapter == baseCopies[j].part && records[k].copyType == baseCopies[j].type)
					{
						markIndex = j;
						hasRecord = true;
						// Setting k to recordCount ends the search at the first matching record.
						k = recordCount;
					}
				}
				Transform transform = this.titleObjs[j].transform.FindChild("Lock");
				if (transform)
				{
					transform.gameObject.SetActive(!hasRecord);
				}
				// A title is shown, and its lock hidden, only when a record exists for that
				// chapter and mode.
				this.titles[j].transform.parent.gameObject.SetActive(hasRecord);
			}
		}
		if (markIndex != -1)
		{
			// The marker is created once. Its icon is chosen by career minus one, so career 1 uses
			// tipImgs[0]. Later refreshes only move it under the marked title.
			if (this.tipImgUP == null)
			{
				this.tipImgUP = UnityEngine.Object.Instantiate<GameObject>(this.tipRes);
				this.tipImgUP.gameObject.SetActive(true);
				Image component = this.tipImgUP.transform.FindChild("UIP").GetComponent<Image>();
				component.sprite = this.tipImgs[DataPort.user.Role.BasePet.career - 1];
			}
			this.tipImgUP.transform.SetParent(this.titles[markIndex].transform.parent, false);
		}
	}

	/// <summary>
	/// Restores the starting state before each refresh: every lock is on and every title is hidden.
	/// titles must be at least as long as titleObjs.
	/// </summary>
	private void resetBtn()
	{
		for (int i = 0; i < this.titleObjs.Length; i++)
		{
			Transform transform = this.titleObjs[i].transform.FindChild("Lock");
			if (transform)
			{
				transform.gameObject.SetActive(true);
			}
			this.titles[i].transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The activity entry always appears unlocked, with no star box and with label text 43005.
	/// </summary>
	private void setActivity()
	{
		LanguageLabel component = this.activObj.transform.Find("Title/LangLabel").GetComponent<LanguageLabel>();
		GameObject gameObject = this.activObj.transform.Find("Lock").gameObject;
		GameObject gameObject2 = this.activObj.transform.Find("starBox").gameObject;
		gameObject.gameObject.SetActive(false);
		gameObject2.gameObject.SetActive(false);
		component.text = Language.Get(43005, null);
	}

	private void OnDestroy()
	{
		// Unblocks input in case a transition was still pending when the map was destroyed.
		DataPort.tip.ViewUnblock();
		base.StopCoroutine(this.delayShowEff(this.copyType));
		CopySelectMap.single = null;
	}
}
