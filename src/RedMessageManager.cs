/*
 * Holds red-dot data objects in a dictionary keyed by path string, plus two string-to-int maps.
 * Init must run first, because every other method reads fields that start out null. AddData
 * replaces an existing entry, Remove calls the entry's OnDestroy before deleting it, and for
 * absent keys Find returns null, Remove returns false and UpdateMessageByName does nothing.
 */
using System.Collections.Generic;

public class RedMessageManager
{

	public Dictionary<string, RedMessageData> dicRedMessageData;
	public Dictionary<string, int> dicHasRed;
	public Dictionary<string, int> dicOneHasRed;

	//初始化字典
	public void Init()
	{
		dicRedMessageData = new Dictionary<string, RedMessageData>();
		dicHasRed = new Dictionary<string, int>();
		dicOneHasRed = new Dictionary<string, int>();
	}

	public void HandlerNewDic(string name, int value, int type = 0)
	{
		Dictionary<string, int> temp = null;
		if (type == 0)
		{
			temp = dicHasRed;
		}
		else if (type == 1)
		{
			temp = dicOneHasRed;
		}
		// Type 0 writes to dicHasRed and type 1 to dicOneHasRed; any other type leaves temp null,
		// so this key check throws.
		if (!temp.ContainsKey(name))
		{
			temp.Add(name, 0);
		}
		temp[name] = value;
	}

	//添加数据
	public void AddData(string redMessageEvent, RedMessageData data)
	{
		if (dicRedMessageData.ContainsKey(redMessageEvent))
		{
			dicRedMessageData[redMessageEvent] = data;
		}
		else
		{
			dicRedMessageData.Add(redMessageEvent, data);
		}

	}

	//移除数据如果成功则为True
	public bool Remove(string redMessageEvent)
	{
		if (dicRedMessageData.ContainsKey(redMessageEvent))
		{
			dicRedMessageData[redMessageEvent].OnDestroy();
			dicRedMessageData.Remove(redMessageEvent);

			return true;
		}

		return false;
	}

	//查询
	public RedMessageData Find(string redMessageEvent)
	{
		if (dicRedMessageData.ContainsKey(redMessageEvent))
		{
			return dicRedMessageData[redMessageEvent];
		}

		return null;
	}

	//寻找更新
	public void UpdateMessageByName(string redMessageEvent)
	{
		if (dicRedMessageData.ContainsKey(redMessageEvent))
		{
			dicRedMessageData[redMessageEvent].UpdateData();
		}
	}

	//销毁
	public void OnDestroy()
	{
	}
}
