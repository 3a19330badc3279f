using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

/// <summary>
/// One line of the award list (TipManage): the award's icon, name and count. It floats up, holds,
/// then hands itself to onTweenComplete.
/// </summary>
public class Tip : MonoBehaviour
{
	const float moveTime = 0.3f;
	const float hold = 1.5f;

	[SerializeField]
	private CommonCellContainer cell = null;
	[SerializeField]
	private Text txtName = null;

	public Action<Tip> onTweenComplete;

	/// <summary>
	/// award is one entry of an award list, "type_id:num" (e.g. "gold_1:500").
	/// </summary>
	public void setData(string award)
	{
		CommonCellData data = new CommonCellData(award);
		if (cell != null)
		{
			cell.SetContent(data);
		}
		if (txtName != null)
		{
			txtName.text = data.name + " x" + data.num;
		}
	}

	/// <summary>
	/// Moves the tip up by distance, then after the hold calls onTweenComplete.
	/// </summary>
	public void moveup(float distance)
	{
		transform.DOLocalMoveY(transform.localPosition.y + distance, moveTime);
		Invoke("complete", moveTime + hold);
	}

	void complete()
	{
		if (onTweenComplete != null)
		{
			onTweenComplete(this);
		}
	}
}
