/*
 * Animates an equipment experience bar frame by frame, from a starting level and experience to a
 * target level and experience. Call SetData, then Play. The coroutine reports each step through
 * OnProgress, each level gained through OnLevelUp, and the end through OnLevelComplete.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class EquipExpProg : MonoBehaviour
{
	public Action<int> OnLevelUp;

	public Action OnLevelComplete;

	public Action<int, int, int> OnProgress;

	int _curExp;
	public int _curExpTotal;
	int _targetLv;
	int _curLv;
	int _targetExp;

	bool isAnimiaton;

	/// <summary>
	/// 动画系数
	/// </summary>
	public float tween = 0.1f;

	public void SetData(int curLv, int curExp, int curExpTotal, int targetExp, int targetLv)
	{
		_curLv = curLv;
		_curExp = curExp;
		_curExpTotal = curExpTotal;
		_targetExp = targetExp;
		_targetLv = targetLv;
	}

	public void Play()
	{
		isAnimiaton = true;

		StartCoroutine(PlayingExp());
	}

	IEnumerator PlayingExp()
	{
		int nextExp;
		while (true)
		{
			// Each frame adds a fixed step of tween times the level total, rounded up: a total of
			// 200 and tween 0.1 give 20 per frame.
			nextExp = _curExp + (int)Math.Ceiling(_curExpTotal * tween);

			if (_curLv < _targetLv)
			{
				if (nextExp >= _curExpTotal)
				{
					_curLv++;
					if (OnProgress != null)
					{
						// On a level-up the reported value is nextExp, which can pass the total.
						// Any remainder is discarded when _curExp resets to 0.
						OnProgress(_curLv, nextExp, _curExpTotal);
					}
					if (OnLevelUp != null)
					{
						OnLevelUp(_curLv);
					}

					_curExp = 0;


				}
				else if (nextExp < _curExpTotal)
				{
					_curExp = nextExp;
					if (OnProgress != null)
					{
						OnProgress(_curLv, _curExp, _curExpTotal);
					}
				}
			}
			else if (_curLv == _targetLv)
			{
				if (nextExp >= _targetExp)
				{
					// On the target level the bar stops exactly at _targetExp instead of
					// overshooting it.
					_curExp = _targetExp;
					if (OnProgress != null)
					{
						OnProgress(_curLv, _curExp, _curExpTotal);
					}
					if (OnLevelComplete != null)
					{
						isAnimiaton = false;
						OnLevelComplete();
						break;
					}
				}
				else
				{
					_curExp = nextExp;
					if (OnProgress != null)
					{
						OnProgress(_curLv, _curExp, _curExpTotal);
					}
				}
			}


			yield return null;
		}
	}

	void OnDestroy()
	{
		OnLevelUp = null;
		OnLevelComplete = null;
		OnProgress = null;
	}

	public void ToDebug()
	{
		Debug.Log("_curExp:" + _curExp + "     _curExpTotal" + _curExpTotal + "_targetLv" + _targetLv + "     _curLv" + _curLv + "     _targetExp"
			+ _targetExp + "     ");
	}

}
