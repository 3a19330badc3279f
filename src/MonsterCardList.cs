/*
 * Lists all base monsters grouped by chapter in a TableView. updataUI loads chapter copies
 * (type=1, pass=1) and monsters from the database and groups the monsters by chapter. For each
 * chapter it adds a title row (typeOf 1) and an info row (typeOf 2) to listViewVo, which every
 * TableView delegate reads. Awake subscribes to monsterC events and OnDestroy removes them.
 * Monster changes rebuild the rows, and info changes update the total count text.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleSQL;
using System.Collections.Generic;
using System.Linq;
using MonsterCard;

public class MonsterCardList : UIViewController<object> {
	[SerializeField] Text txt_num;
	[SerializeField] TableView tableView;
	[SerializeField] Transform prefabTitle;
	[SerializeField] Transform prefabInfo;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	public static MonsterCardList instances;

	private List<MonsterCardListView_VO> listViewVo;
	private List<Base_monster_copy> listCopy;
	private List<Base_monster> listMonster;
	private int currNum = 1;


	#region UI生命周期

	protected override void Awake() {
		instances = this;
		DataPort.monsterC.onValueChangedInfo += ChangeValue;
		DataPort.monsterC.onValueChangedMonster += ChangeMonsterNum;

		prefabTitle.gameObject.SetActive(false);
		prefabInfo.gameObject.SetActive(false);

		// These delegates read listViewVo, which Start builds before calling ReloadData, so the
		// reload must come after updataUI.
		tableView.delegateNumberOfCells = delegate(TableView t) {
			return listViewVo.Count;
		};
		tableView.delegateSizeOfIndex = delegate (TableView t, int i) {
			return listViewVo[i].height;
		};
		// The identifier includes typeOf, giving separate reuse pools, "M_Cell1" for titles and
		// "M_Cell2" for info rows.
		tableView.delegateIdentifierOfIndex = delegate(TableView t, int i) {
			return "M_Cell"+listViewVo[i].typeOf;
		};
		tableView.delegateTransformOfIndex = delegate(TableView t, int i) {
			RectTransform contCell = t.DequeueReusabelCell(i);
			int typeOf = listViewVo [i].typeOf;
			// A clone is made only when no reusable cell exists. It is activated because Awake
			// deactivated both prefabs.
			if (contCell == null) {
				if (typeOf == 1)
					contCell = Instantiate (prefabTitle) as RectTransform;
				else if (typeOf == 2)
					contCell = Instantiate (prefabInfo) as RectTransform;
				contCell.gameObject.SetActive (true);
			}
			// Both reused and new cells get fresh data; cells without MonsterCardListCell are
			// returned unchanged.
			MonsterCardListCell mlCell = contCell.GetComponent<MonsterCardListCell> ();
			if (mlCell) {
				mlCell.setData (listViewVo [i]);
			}
			return contCell;
		};
	}

		void Start() {
			updataUI ();
			tableView.ReloadData ();
			ChangeValue (null);
		}

		void updataUI() {
			// The database lists are loaded once and cached; later calls only regroup them.
			if (listCopy == null)
				listCopy = Singleton.Instance.DBH.SelectDB<Base_monster_copy> ("base_monster_copy", "type=1 and pass=1");
			if (listMonster == null)
				listMonster = Singleton.Instance.DBH.SelectDB<Base_monster> ("base_monster");
			Dictionary <int,List<Base_monster>> dicMonster = new Dictionary<int, List<Base_monster>> ();
			for (int i = 0; i < listMonster.Count; i++) {
				if (dicMonster.ContainsKey (listMonster [i].chapter)) {
					dicMonster [listMonster [i].chapter].Add (listMonster [i]);
				} else {
					List<Base_monster> listMs = new List<Base_monster> ();
					listMs.Add (listMonster[i]);
					dicMonster.Add (listMonster[i].chapter,listMs);
				}
			}
			listViewVo = new List<MonsterCardListView_VO> ();
			// Re-inserts the groups sorted by chapter, so the loop adds them in ascending order.
			// For example, chapters 3, 1, 2 produce rows for 1, 2, 3.
			dicMonster = dicMonster.OrderBy (p => p.Key).ToDictionary (p => p.Key, o => o.Value);

			foreach (int key in dicMonster.Keys) {
				// Both rows of a chapter take their name from the copy whose part equals the
				// chapter.
				Base_monster_copy monsterCopy = listCopy.Find (p => p.part == key);
				listViewVo.Add(new MonsterCardListView_VO(1,null,monsterCopy.chapterName));
				listViewVo.Add(new MonsterCardListView_VO(2,dicMonster[key],monsterCopy.chapterName));
			}
		}

		void ChangeValue(User_monster_info obj) {
		// Shows userInfo.num through NumAddUint, or 0 when there is no userInfo. The event
		// argument is not used, which is why Start can pass null.
		txt_num.text = Func.NumAddUint(DataPort.monsterC.userInfo != null ? DataPort.monsterC.userInfo.num : 0);
		}
		void ChangeMonsterNum(User_monster obj) {
		// Rebuilds the rows from the cached lists before reloading the table.
		updataUI ();
		tableView.ReloadData (-2);
		}

		public void onClickClose() {
			MainController.CloseUIToView ("MonsterCardList");
		}
		void OnDestroy() {
		instances = null;
			DataPort.monsterC.onValueChangedInfo -= ChangeValue;
			DataPort.monsterC.onValueChangedMonster -= ChangeMonsterNum;
		}
		#endregion
}
