/*
 * Feeds a TableView with head cells for every maid the player owns, plus at most one unowned
 * successor of the newest maid. Start wires the three TableView delegates, builds the list, and
 * subscribes setData to DataPort.maid.onValueChanged so the list is rebuilt on each change;
 * OnDestroy unsubscribes. Clones of the cellParent template are made on demand, and their
 * CellHeadRes components are cached in commList by row index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Maid	{
	public class CellHeadList : MonoBehaviour {

		[SerializeField]
		private TableView	view;
		[SerializeField]
		private GameObject	cellParent;

		private List<CellHeadRes> commList = new List<CellHeadRes>();
		private List<Transform>	commParentList = new List<Transform>();
		public int	height = 140;

		private List<Base_maid>		listBaseMaid;
		private List<Base_maid>		baseList;

		void Awake () {
			cellParent.gameObject.SetActive (false);
		}
		// Use this for initialization
		void Start () {
			updataView ();
			// The argument is ignored; setData always rereads every maid from DataPort.maid.
			setData (null);
			DataPort.maid.onValueChanged += setData;
		}

		public void setData(User_maid vo){
			listBaseMaid = new List<Base_maid> ();
			List<User_maid> listUserMaid = DataPort.maid.GetDataAll ();
			int len = listUserMaid.Count;

			for (int i = 0; i < len; i++) {
				listBaseMaid.Add (listUserMaid[i].baseData);
			}

			User_maid	newMaid = DataPort.maid.GetBestNew ();
			// The successor is added only when the newest maid is level 1 or more, has a nonzero
			// nextid and that id is not already listed. For example, newest maid lv 2 with nextid
			// 6 and no owned id 6 adds base 6, which is listed though not owned.
			if (newMaid.lv >= 1 && newMaid.baseData.nextid != 0 && listBaseMaid.Find (p => p.id == newMaid.baseData.nextid) == null){
				if (baseList == null) {
					baseList = new List<Base_maid> ();
				}
				// baseList keeps rows fetched from base_maid across calls, so an id is queried
				// again only if it was not found before.
				Base_maid newBase = baseList.Find (_p => _p.id == newMaid.baseData.nextid);
				if (newBase == null) {
					newBase = Singleton.Instance.DBH.SelectFirstDB<Base_maid> ("base_maid", "id=" + newMaid.baseData.nextid, string.Empty);
					if (newBase != null) {
						baseList.Add (newBase);
					}
				}
				if (newBase != null) {
					listBaseMaid.Add (newBase);
				}
			}

			UpdateUI ();
		}

		void updataView ()
		{
			view.delegateNumberOfCells = numberOfCellForTableView;
			view.delegateSizeOfIndex = heightOfTableView;
			view.delegateTransformOfIndex = cellOfTableView;
		}

		private void UpdateUI(){
			// An empty list skips the reload, so the table keeps its previous rows.
			if (listBaseMaid != null && listBaseMaid.Count > 0) {
				view.ReloadData ();
			}
		}
		#region event method TableView

		/// <summary>
		/// 表格分多少格子.
		/// </summary>
		/// <returns>The for table view.</returns>
		/// <param name="t">T.</param>
		int numberOfCellForTableView(TableView t)
		{
			return listBaseMaid.Count;
		}

		/// <summary>
		/// 返回显示cell表格范围的宽高,RectTransform.
		/// </summary>
		/// <returns>The of table view.</returns>
		/// <param name="t">T.</param>
		/// <param name="i">The index.</param>
		float heightOfTableView(TableView t , int i)
		{
			return height;
		}
		/// <summary>
		/// 单项数据.
		/// </summary>
		/// <returns>The reuseable cell.</returns>
		/// <param name="t">T.</param>
		/// <param name="i">The index.</param>
		RectTransform	cellOfTableView(TableView t , int i)
		{
			RectTransform cell = t.DequeueReusabelCell (i);
			CellHeadRes	res;
			GameObject	obj;
			if (cell == null) {
				
				// With no reusable cell handed back, a row seen before reuses its cached component
				// instead of cloning the template again.
				if (i < commList.Count) {							//如果已经缓存，则直接显示
					res	= commList[i];
					res.setData(listBaseMaid[i],UpdateUI);
					obj = res.gameObject;
				}else{
					obj = Instantiate (cellParent);
					res = obj.GetComponent<CellHeadRes> ();
					res.setData(listBaseMaid[i],UpdateUI);
					commList.Add (res);
				}
				cell = obj.GetComponent<RectTransform>();
			} else {
				obj = cell.gameObject;
				res = obj.GetComponentInChildren<CellHeadRes> ();
				res.setData(listBaseMaid[i],UpdateUI);
			}

			return cell;
		}
		#endregion

		void OnDestroy(){
			DataPort.maid.onValueChanged -= setData;
		}
	}
}
