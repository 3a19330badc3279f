/*
 * Carries an activity copy's chapter, default 1, and a view name with data to open.
 */
using UnityEngine;

public class OrderActivCopyVo
{
	public int chapter = 1;

	public string openViewName = string.Empty;

	public object openViewData;
}
