using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lines up the active children in a row (or a column when isVertical), spaced by space and
/// centred on this transform.
/// </summary>
public class LayoutMiddle : MonoBehaviour
{
	public bool isVertical = false;
	public float space = 100f;

	public void setLayVH()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				list.Add(child);
			}
		}
		// With n children the first sits (n-1)/2 spaces before the centre.
		float start = -(list.Count - 1) * space / 2f;
		for (int i = 0; i < list.Count; i++)
		{
			Vector3 pos = list[i].localPosition;
			if (isVertical)
			{
				pos.y = -(start + i * space);
			}
			else
			{
				pos.x = start + i * space;
			}
			list[i].localPosition = pos;
		}
	}
}
