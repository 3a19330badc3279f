/*
 * Holds Unity objects keyed by instance ID, so adding the same object twice keeps one entry, and
 * can remove one or pick one at random. RandObject steps the dictionary's enumerator one past a
 * random index: with three entries and a roll of 2 it calls MoveNext three times and returns the
 * third entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DORVILIO.Walk{
	public class U3DObjectManager<T> where T : UnityEngine.Object
	{
		Dictionary<int, T> objects;
		public int Count
		{
			get
			{
				return objects.Count;
			}
		}

		public U3DObjectManager()
		{
			this.objects = new Dictionary<int, T>();
		}

		public void Add(T obj)
		{
			int key = obj.GetInstanceID();
			if (!this.objects.ContainsKey(key))
				this.objects.Add(obj.GetInstanceID(), obj);
		}

		public void Dec(T obj)
		{
			if (this.objects.Count <= 0)
				return;
			this.objects.Remove(obj.GetInstanceID());
		}

		public T RandObject()
		{
			int randNum = UnityEngine.Random.Range(0, objects.Count);
			Dictionary<int, T>.Enumerator valueRead = objects.GetEnumerator();
			randNum ++;
			for (int i = 0; i < randNum; i++) {
				valueRead.MoveNext();
			}

			return valueRead.Current.Value;
		}

		public bool ContainVlaue(T obj)
		{
			return objects.ContainsValue(obj);
		}

		public void Clear()
		{
			objects.Clear();
		}
	}
}
