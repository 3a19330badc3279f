/*
 * Rotates a list of award strings through a horizontal strip of cells. Reset lays the cells side
 * by side from startPosition, and Play lets Update count waitTime down. When the wait runs out,
 * Moving slides the cells one WIDTH step with DOTween. When a slide finishes, the cell that left
 * moves to the incoming cell's old position, is loaded with the entry after the current one and
 * restarts the wait. SetData(PhotoViewVo) must come before Reset or Play because both read Data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class PhotoViewCell : MonoBehaviour {
	private CommonCell cell;

	void Start () {
	}

	void Update () {
	}

	public void SetData(string value)
	{
		// The CommonCell is created once; each call hides its level and count and replaces its
		// pointer handlers with empty ones.
		if (cell == null)
			cell = CommonCell.Create (transform);
		CommonCellData cell_data = new CommonCellData(value, 0);
		cell_data.hideLv = true;
		cell_data.hideNum = true;
		cell.onPointerClick = (c) => {};
		cell.onPointerDown = (c) => {};
		cell.onPointerUp = (c) => {};
		cell.Data = cell_data;
	}

	void OnDestroy()
	{
		if (cell != null)
			cell.Clear ();
	}
}

public class PhotoViewVo
{
	public int startPosition;
	/// <summary>
	/// Slide speed in units per second; one slide lasts WIDTH / speed, so 120 / 200 = 0.6 s.
	/// </summary>
	public float speed = 200f;
	public float interval = 3f;
	public List<string> dataList = new List<string>();
	public int[] direction = new int[]{-1, 0};
	public int mode = 1;																
	public float tween = 0.6f;
}

public class PhotoViewController : MonoBehaviour {
	private PhotoViewVo Data { get; set; }
	[SerializeField] private Transform container;
	[SerializeField] private PhotoViewCell[] cells;
	private int cellPosition = 0;
	private float waitTime = 0;
	private bool isMoving = false;
	private int position = -1;
	private int status = -1; //run for most, pause for -1

	void Start () {
	}

	void Update () {
		// While status is -1 the countdown is frozen; Play sets it to 1 and Stop back to -1.
		if (status == -1) return;
		float v = Time.deltaTime;

		waitTime -= v;
		// isMoving stops a new slide from starting until the current one's OnComplete clears it.
		if (waitTime <= 0f && !isMoving) {
			isMoving = true;
			Moving ();
		}
	}

	float WIDTH = 120f;
	void Moving()
	{
		int prevPosition = cellPosition;

		// t is the next cell index, wrapping to 0; its world position p is captured before the
		// tweens change it.
		int t = (cellPosition + 1 >= cells.Length) ? 0 : cellPosition + 1;
		Vector3 v = cells [t].rectTransform().position;

		Vector3 p = new Vector3 (v.x, v.y, v.z);

		// cellPosition alternates between 0 and 1.
		cellPosition = (cellPosition + 1) % 2;
		// With two cells the loop runs once: the outgoing cell moves to local x = 120 * (0 - 1) =
		// -120 and the incoming cell to 0.
		for (int i = 0; i < cells.Length / 2; i++) {
			RectTransform rectTransform = cells [prevPosition].rectTransform ();
			rectTransform.DOLocalMoveX (WIDTH * (i * 2 - 1), 1f * WIDTH / Data.speed).SetEase (Ease.Linear).OnComplete (() => {
				cells [prevPosition].rectTransform ().position = p;
				waitTime = Data.interval;
				// position advances with wraparound, and the recycled cell gets the entry after
				// it; with three entries and position 2, position becomes 0 and the cell loads
				// entry 1.
				position = (position + 1 >= Data.dataList.Count) ? 0 : position + 1;
				isMoving = false;

				int next = (position + 1 >= Data.dataList.Count) ? 0 : position + 1;
				cells [prevPosition].SetData(Data.dataList[next]);
			});

			rectTransform = cells [t].rectTransform ();
			rectTransform.DOLocalMoveX (WIDTH * i * 2, 1f * WIDTH / Data.speed).SetEase (Ease.Linear);
		}
	}
		
	public void SetData(PhotoViewVo vo)
	{
		Data = vo;
	}

	public void SetData(string value)
	{
	}



	public void Reset()
	{
		// An empty list returns early, leaving waitTime and the cells unchanged.
		if (Data.dataList.Count <= 0) return;
		// A start at or past the count falls back to 0, so startPosition stays below the list length.
		if (Data.startPosition >= Data.dataList.Count) Data.startPosition = 0;
		position = Data.startPosition;
		cellPosition = 0;

		if (Data.dataList.Count > 1) {
			// Starting on the last entry wraps the indices with a modulo; any other start indexes
			// directly, which stays in range when there are two cells.
			if (Data.startPosition == Data.dataList.Count - 1) {
				for (int i = 0; i < cells.Length; i++) {
					cells[i].SetData (Data.dataList [(Data.startPosition + i) % Data.dataList.Count]);
					cells [i].rectTransform ().anchoredPosition = new Vector2(i * WIDTH, 0f);
				}

			} else {
				for (int i = 0; i < cells.Length; i++) {
					cells[i].SetData (Data.dataList [Data.startPosition + i]);
					cells [i].rectTransform ().anchoredPosition = new Vector2(i * WIDTH, 0f);
				}
			}
		} else {

		}

		// An interval of zero or less falls back to 3 seconds.
		waitTime = Data.interval > 0f ? Data.interval : 3f;
	}

	public void PositionInit()
	{

	}


	public void Pause()
	{

	}

	public void Play()
	{
		status = 1;
	}

	public void Stop()
	{
		status = -1;
	}


}
