using System;
using System.Collections.Generic;

/// <summary>
/// Pool of reusable objects made by a factory: Pop hands one out (a pooled one when there is one),
/// ToPool takes back every one handed out.
/// </summary>
public class PoolManage<T>
{
	private Func<T> create;
	private List<T> pooled = new List<T>();
	private List<T> used = new List<T>();

	public PoolManage(Func<T> create)
	{
		this.create = create;
	}

	public T Pop()
	{
		T item;
		if (pooled.Count > 0)
		{
			item = pooled[pooled.Count - 1];
			pooled.RemoveAt(pooled.Count - 1);
		}
		else
		{
			item = create();
		}
		used.Add(item);
		return item;
	}

	public void ToPool()
	{
		pooled.AddRange(used);
		used.Clear();
	}

	/// <summary>
	/// Walks the pooled objects (inPool) or the ones handed out.
	/// </summary>
	public void Each(bool inPool, Action<T> action)
	{
		List<T> list = inPool ? pooled : used;
		for (int i = 0; i < list.Count; i++)
		{
			action(list[i]);
		}
	}
}
