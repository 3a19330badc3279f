/*
 * Shows the guild-fight ranking in a TableView, one row per rank from 1 up to the highest rank
 * present, with empty placeholders for ranks that no guild holds. A pinned cell shows the player's
 * own guild. setData may be called before Start; the isAwake flag keeps the table from reloading
 * until Start has run.
 */
namespace GuildFightUI
{
	using System;
	using System.Collections.Generic;
    using LitJson;
	using UnityEngine;
	using UnityEngine.UI;

    public class GuildFightPanelRank : MonoBehaviour
    {
		#region Variable
		[SerializeField]
		private GameObject cellRes;
		[SerializeField]
		private GuildFightRankCell cellMy;
		[SerializeField]
		private TableView tbView;
		#endregion
		
		#region Variable
		List<RankCellVo> listData;
		#endregion

		#region Property
		static TableView.SizeOfIndex bft;
		#endregion

		#region Unity
		/// <summary>
		/// Stays true until Start, so setData called earlier only stores the rows.
		/// </summary>
		bool isAwake = true;
		void Awake()
		{
			// The templates are hidden by setting their X scale to 0; each created row sets its
			// own scale back to 1.
			cellRes.transform.SetLocalScaleX(0);
			cellMy.transform.SetLocalScaleX(0);
			// 操作表格
			tbView.delegateNumberOfCells = delegate(TableView t)
			{
				return listData.Count;
			};
			tbView.delegateSizeOfIndex = delegate(TableView t, int i)
			{
				// Every row has the same height of 110.
				return 110;
			};
			tbView.delegateTransformOfIndex = delegate(TableView t, int i)
			{
				// A recycled row is reused when one is available; otherwise a copy of cellRes is
				// made.
				RectTransform trans = t.DequeueReusabelCell(i);
				GuildFightRankCell rankCell;
				if (trans == null)
				{
					GameObject newObj = GameObject.Instantiate(cellRes) as GameObject;
					trans = newObj.GetComponent<RectTransform>();
					trans.SetLocalScaleX(1);
					rankCell = trans.GetComponent<GuildFightRankCell>();
				}
				else
				{
					rankCell = trans.GetComponent<GuildFightRankCell>();
				}
				rankCell.setData(listData[i]);

				return trans;
			};
		}
		// Use this for initialization
		void Start()
		{
			isAwake = false;
			updataUI();
		}
		#endregion

		#region Function
		public void setData(List<User_guild> _listData)
		{
			// 根据rank排序
			_listData.Sort(sortRank);
			// 转换为cellVo
			listData = new List<RankCellVo>();
			// Needs a non-empty list. Once sorted, the last entry holds the highest rank. For
			// ranks {1, 3}, range is 4, and the rows are guild 1, a placeholder for rank 2, and
			// guild 3. Ranks of 0 or below get no row.
			int range = _listData[_listData.Count-1].fightrank + 1;
			int len = _listData.Count;
			bool haveIt = false;
			for (int i = 1; i < range; i++)
			{
				haveIt = false;
				for (int j = 0; j < len; j++)
				{
					if (_listData[j].fightrank == i)
					{
						haveIt = true;
						listData.Add(new RankCellVo(_listData[j],-1));
						// Setting j to len ends the search, so when two guilds share a rank, only
						// the first one after sorting is shown.
						j = len;
					}
				}
				if (!haveIt)
				{
					listData.Add(new RankCellVo(null,i));
				}
			}
			// 判断是否awake过 没有的话就不刷新UI了
			if (isAwake)
			{
				return;
			}
			updataUI();
		}
		/// <summary>
		/// 根据fightrank排序
		/// </summary>
		public int sortRank(User_guild a, User_guild b)
		{
			if (a.fightrank > b.fightrank)
			{
				return 1;
			}
			else if (a.fightrank < b.fightrank)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}
		public void updataUI()
		{
			if (listData == null)
			{
				return;
			}
			// 刷新表格
			tbView.ReloadData();
			// 刷新自己的数据
			for (int i = 0; i < listData.Count; i++)
			{
				// The own-guild cell uses the matching row. If the user's gid is not in the list,
				// it is built from DataPort.guild.userGuild.
				if (listData[i].gid == DataPort.user.data.gid)
				{
					cellMy.transform.SetLocalScaleX(1);
					cellMy.setData(listData[i]);
					return;
				}
			}
			cellMy.transform.SetLocalScaleX(1);
			cellMy.setData(new RankCellVo(DataPort.guild.userGuild));
		}
		#endregion
	}
}
