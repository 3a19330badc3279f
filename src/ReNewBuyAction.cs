/*
 * Asks the server to reload activity data when the server time moves into a new activity window.
 * Awake builds a list of offsets from the day start: 5, then each activity's start and end plus 5.
 * Start runs ReFresh every second. ReFresh finds the window that holds the current time. The first
 * match is only recorded. Later window changes call "ActionGet.getActionData" at most once per 60
 * seconds and pass the reply to OnServerCallBack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ReNewBuyAction : MonoBehaviour
{
	public static ReNewBuyAction Instance;
	public Action OnServerCallBack;

	private int toJavaTime;
	List<int> listTimerRefresh = new List<int>();

	int currentTimerIndex = -1;

	public ReNewBuyAction()
	{
	}

	private void Awake()
	{
		Instance = this;

		Base_actionGet gamedata = new Base_actionGet();
		gamedata.property = DataPort.BaseInit.actionPro;
		int lengthy = DataPort.actionGet.userActivityAction.status.Length;
		if (listTimerRefresh != null)
		{
			listTimerRefresh.Clear();
		}

		for (int i = 0; i < lengthy; i++)
		{
			// Example: timeS 3600 and timeE 7200 add 3605 and 7205, so with the leading 5 the list
			// becomes 5, 3605, 7205.
			int timeStart = int.Parse(gamedata.propertyData[i + ""]["timeS"].ToString()) + 5;
			int timeEnd = int.Parse(gamedata.propertyData[i + ""]["timeE"].ToString()) + 5;
			listTimerRefresh.Add(timeStart);
			listTimerRefresh.Add(timeEnd);

		}
		listTimerRefresh.Insert(0, 5);
	}

	void Start()
	{
		InvokeRepeating("UpdateTime", 0, 1f);
	}

	void UpdateTime()
	{
		ReFresh();
	}

	public void ReFresh()
	{
		try
		{
			if (DataPort.user == null && DataPort.BaseInit == null)
			{
				return;
			}
			int timeUnix = Singleton.Instance.curServerTime;
			int timeToday = Singleton.Instance.dayZero;
			int count = listTimerRefresh.Count - 1;

			if (MainController.instance == null)
			{
				return;
			}
			if (count <= 0)
			{
				return;
			}
			for (int i = 0; i < count; i++)
			{
				// Windows are half-open (start, end] and shifted by dayZero. A time outside every
				// window leaves currentTimerIndex unchanged.
				if (timeUnix > listTimerRefresh[i] + timeToday && timeUnix <= listTimerRefresh[i + 1] + timeToday)
				{
					if (currentTimerIndex == -1)
					{
						currentTimerIndex = i;
						break;
					}
					else if (currentTimerIndex != i)
					{
						// When the 60-second limit blocks the request, currentTimerIndex keeps its
						// old value, so a later tick retries.
						if ((Singleton.Instance.curServerTime - toJavaTime) < 60)
						{
							return;
						}
						toJavaTime = Singleton.Instance.curServerTime;
						SocketController.api("ActionGet.getActionData", new LitJson.JsonData(), serverCallBack, true);
						currentTimerIndex = i;
					}
				}
			}
		}
		catch
		{
			Debug.Log("baocuo");
		}
	}

	private void serverCallBack(LitJson.JsonData jd)
	{
		if (OnServerCallBack != null)
		{
			OnServerCallBack();
		}
	}

	public static void AddBuyAction()
	{
		if (Instance)
		{
			return;
		}
		Singleton.Instance.gameObject.AddComponent<ReNewBuyAction>();
	}

	private void OnDestroy()
	{
		CancelInvoke();
		Instance = null;
		OnServerCallBack = null;
	}
}

public class ActionTimer
{
	public int timeStart;
	public int timeEnd;
	public int isCallServer;
	public bool called;

	public ActionTimer()
	{
	}
}
