using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Notice bar on the main canvas with an optional go button; it closes after the notice's
/// closeTime seconds and then shows the next queued notice, if any.
/// </summary>
public class TipGoto : MonoBehaviour
{
	[SerializeField]
	Text txtInfo;
	[SerializeField]
	GameObject btnGo;

	public static TipGoto instance;

	/// <summary>
	/// Hidden with the main UI; remembered when no bar is open yet.
	/// </summary>
	static bool isShow = true;

	TipGotoData vo;
	float timeEnd;
	Queue<TipGotoData> queue = new Queue<TipGotoData>();

	void Awake()
	{
		instance = this;
	}

	public void OnBeforeEnter()
	{
		Reset(UIViewPipeline.Get(UIViewName.TIP_GOTO) as TipGotoData);
	}

	public static void SetShowHide(bool show)
	{
		isShow = show;
		if (instance != null && instance.vo != null)
		{
			instance.gameObject.SetActive(show);
		}
	}

	public void EnequeueData(TipGotoData data)
	{
		if (vo == null)
		{
			Reset(data);
			return;
		}
		queue.Enqueue(data);
	}

	public void Reset(TipGotoData data)
	{
		vo = data;
		if (vo == null)
		{
			return;
		}
		txtInfo.text = vo.info;
		btnGo.SetActive(vo.isShowBtn);
		timeEnd = Time.realtimeSinceStartup + vo.closeTime;
		gameObject.SetActive(isShow);
	}

	void Update()
	{
		if (vo != null && Time.realtimeSinceStartup >= timeEnd)
		{
			Next();
		}
	}

	void Next()
	{
		if (queue.Count > 0)
		{
			Reset(queue.Dequeue());
		}
		else
		{
			Close();
		}
	}

	public void OnClickGo()
	{
		TipGotoData data = vo;
		Next();
		if (data != null && data.tipGotoType == TipGotoType.GulfTreasure)
		{
			MainController.OpenUI("GulfTreasure");
		}
	}

	public void Close()
	{
		vo = null;
		queue.Clear();
		MainController.CloseUI(UIViewName.TIP_GOTO, true);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
