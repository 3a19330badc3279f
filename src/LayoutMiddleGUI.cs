using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lines up the active UI children by their widths (or heights when isVertical) with spacing
/// between them, the whole row centred on this RectTransform.
/// </summary>
public class LayoutMiddleGUI : MonoBehaviour
{
	public bool isVertical = false;
	public float spacing = 10f;

	public void setLayVH()
	{
		List<RectTransform> list = new List<RectTransform>();
		float total = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			RectTransform child = transform.GetChild(i) as RectTransform;
			if (child != null && child.gameObject.activeSelf)
			{
				list.Add(child);
				total += isVertical ? child.rect.height : child.rect.width;
			}
		}
		if (list.Count == 0)
		{
			return;
		}
		total += spacing * (list.Count - 1);
		float cur = -total / 2f;
		for (int i = 0; i < list.Count; i++)
		{
			RectTransform rt = list[i];
			float size = isVertical ? rt.rect.height : rt.rect.width;
			Vector2 pos = rt.anchoredPosition;
			if (isVertical)
			{
				// Top to bottom: the first child is the highest.
				pos.y = -(cur + size * rt.pivot.y);
			}
			else
			{
				pos.x = cur + size * rt.pivot.x;
			}
			rt.anchoredPosition = pos;
			cur += size + spacing;
		}
	}
}
