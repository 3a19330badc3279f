/*
 * Switches on a random handful of this object's children at intervals. After a wait drawn from
 * minAppearTime to maxAppearTime, Appear picks between one and maxRabbitNumber distinct child
 * indices, activates those children and returns the indices to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DORVILIO.Walk
{
	public class RandomOutRabbit : MonoBehaviour
	{
		public int maxRabbitNumber;

		public float minAppearTime;
		public float maxAppearTime;

		List<int> sourceList;
		List<int> desList;

		float appearTime;
		float curTime;

		public RandomOutRabbit ()
		{
		}

		int RRange(int min, int max)
		{
			// Integer Random.Range excludes max, so RRange(1, maxRabbitNumber+1) yields 1 to
			// maxRabbitNumber and RRange(0, slist.Count) yields a valid index.
			return UnityEngine.Random.Range(min, max);
		}

		float RRange(float min, float max)
		{
			return UnityEngine.Random.Range(min, max);
		}

		void Start ()
		{
			sourceList = new List<int>();
			desList = new List<int>();
			int childCount = transform.childCount;
			for(int i = 0; i < childCount; i++)
			{
				sourceList.Add(i);
			}
			appearTime = RRange(minAppearTime, maxAppearTime);
			curTime = 0f;
		}

		/// <summary>
		/// Moves num random indices from slist to dlist and stops early when slist runs out, so no
		/// index is picked twice; for example, num 4 with 3 children moves 3.
		/// </summary>
		void MakeNumInList(int num, List<int> slist, List<int> dlist)
		{
			for(int i = 0; i < num; i++)
			{
				if(slist.Count <= 0)
				{
					break;
				}
				int index = RRange(0, slist.Count);
				dlist.Add(slist[index]);
				slist.RemoveAt(index);
			}
		}

		void ReleaseInList(List<int> slist, List<int> dlist)
		{
			int count = dlist.Count;
			for(int i = 0; i < count; i++)
			{
				slist.Add(dlist[i]);
			}
			dlist.Clear();
		}

		string ListString(List<int> lst)
		{
			string _v = string.Empty;
			foreach(int a in lst)
			{
				_v += a + " ";
			}
			return _v;
		}

		void Appear()
		{
			// With maxRabbitNumber at zero or less no rabbit appears, though the timer keeps
			// running.
			if(maxRabbitNumber <= 0)
			{
				return;
			}
			MakeNumInList(RRange(1, maxRabbitNumber+1), sourceList, desList);
			foreach(int i in desList)
			{
				Transform child = transform.GetChild(i);
				child.gameObject.SetActive(true);
			}
			ReleaseInList(sourceList, desList);
		}

		void Update ()
		{
			curTime += Time.deltaTime;
			if(curTime >= appearTime)
			{
				appearTime = RRange(minAppearTime, maxAppearTime);
				curTime = 0f;
				Appear();
			}
			
		}
	}

}
