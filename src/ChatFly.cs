/*
 * Shows chat messages as text that scrolls leftward across the screen. sendChatFly cleans the
 * message and CreateCell places it on a pooled or new Text cell with a weighted random font size
 * and a random start position. LateUpdate moves every visible cell left each frame and returns it
 * to the pool once it passes the left edge. ShowCells and unShowCells together hold every cell
 * created.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ChatFly : MonoBehaviour
{
	public RectTransform Cell;

	[HideInInspector]public Vector2 screen;
	List<RectTransform> ShowCells;
	List<RectTransform> unShowCells;

	char[] msgText;
	StringBuilder Msg;

	int[] sizeArr = new int[7] { 24, 26, 28, 30, 32, 34, 36 }; //字号大小
	/// <summary>
	/// Weights line up with sizeArr and sum to 100, so size 30 is picked 30% of the time and 24 or
	/// 36 5% each.
	/// </summary>
	int[] sizeRand = new int[7] { 5, 10, 20, 30, 20, 10, 5 };  //字号大小权重，总共等于100

	float speed = 3f;   //默认速度 x/s

	RectTransform _cell;
	
	int CellCount = 0;
	
	float newX;

	void Awake()
	{
		ShowCells = new List<RectTransform>();
		unShowCells = new List<RectTransform>();
		Msg = new StringBuilder();
		// Positions use this fixed 960 x 1280 reference, not the real screen size.
		screen = new Vector2(960f, 1280f);
	}

	public void sendChatFly(string msg)
	{
		Msg.Length = 0;
		msgText = msg.ToCharArray();
		for (int i = 0; i < msgText.Length; i++)
		{
			// Newlines are dropped, and a '/' skips itself and the next four characters (i += 4
			// plus the loop's increment).
			if (!string.IsNullOrEmpty(msgText[i].ToString()) && msgText[i] != '\n')
			{
				if (msgText[i] == '/')
				{
					i += 4;
				}
				else 
					Msg.Append(msgText[i]);
			}
		}

		CreateCell(Msg.ToString());
	}

	void CreateCell(string msg)
	{
		// A message that is empty after cleaning creates no cell.
		if (msg == string.Empty)
		{
			return;
		}
		if (unShowCells.Count != 0)
		{
			_cell = unShowCells[0];
			unShowCells.RemoveAt(0);
		}
		else
		{
			_cell = Instantiate(Cell) as RectTransform;
			_cell.SetParent(this.transform, false);
		}

		_cell.GetComponent<Text>().text = msg;
		_cell.GetComponent<Text>().fontSize = getFontSize();
		// X is drawn from a 50-unit band left of the right edge; with width 200 that is Next(230,
		// 280), upper bound excluded.
		_cell.SetLocalPositionX(new System.Random(Guid.NewGuid().GetHashCode()).Next((int)(screen.x * 0.5f - _cell.sizeDelta.x - 50), (int)(screen.x * 0.5f - _cell.sizeDelta.x)));
		// With height 40, Y is drawn from Next(-600, 640).
		_cell.SetLocalPositionY(new System.Random(Guid.NewGuid().GetHashCode()).Next((int)(screen.y * -0.5f + _cell.sizeDelta.y), (int)(screen.y * 0.5f)));
		_cell.gameObject.SetActive(true);

		ShowCells.Add(_cell);
	}

	void LateUpdate()
	{
		CellCount = ShowCells.Count;
		if (CellCount != 0)
		{
			for (int i = 0; i < CellCount; i++)
			{
				string str = ShowCells[i].GetComponent<Text>().text;
				// The speed is subtracted once per frame, so motion is in units per frame and
				// depends on frame rate.
				newX = ShowCells[i].localPosition.x - getFontSpeed(str);
				ShowCells[i].SetLocalPositionX(newX);

				if (newX <= -screen.x * 0.5f)
				{
					ShowCells[i].gameObject.SetActive(false);
					unShowCells.Add(ShowCells[i]);
					ShowCells.Remove(ShowCells[i]);
					// After removal the next cell shifts into index i, so i and CellCount are both
					// decremented to keep the loop aligned.
					i--;
					CellCount--;
				}
			}
		}
	}

	protected int getFontSize() //获取字体大小
	{
		// 初始化字体大小随机号段
		List<int> randArr = new List<int>();
		// Builds a 100-entry list where each size index appears as many times as its weight, then
		// picks one entry uniformly.
		int randNum = 0;
		for (int i = 0; i < sizeRand.Length; i++)
		{
			for (int j = 0; j < sizeRand[i]; j++)
			{
				randArr.Add(i);
			}
		}
		randNum = UnityEngine.Random.Range(0, randArr.Count);
		return sizeArr[randArr[randNum]];
	}

	protected float getFontSpeed(string msg) //移动速度
	{
		float randSpeed = 3f;
		// Length is measured in bytes of Encoding.Default. Integer Random.Range excludes its upper
		// bound, so the speeds are 3, 5 or 7; e.g. 8 bytes gives 3.
		int len = System.Text.Encoding.Default.GetBytes(msg).Length;
		if (len <= 10)
		{
			randSpeed = UnityEngine.Random.Range(3, 4);
		}
		else if (len > 10 && len <= 20)
		{
			randSpeed = UnityEngine.Random.Range(5, 6);
		}
		else
		{
			randSpeed = 7f;
		}
		return randSpeed;
	}
}
