/*
 * Prepares one section of the monster card list. A non-empty monster list is sorted by descending
 * quality and becomes a grid section, while an empty or null list becomes a one-line message. The
 * view reads typeOf to choose the layout and reads height to size the section.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
using LitJson;
namespace MonsterCard{
	public class MonsterCardListView_VO {
		private int type;

		private static List<Base_monster> staticListMonster;
		private List<Base_monster> listBaseMonster;
		private string _chapterName = string.Empty;
		private int chapter;			
		private string info;
		public MonsterCardListView_VO (int _type,List<Base_monster> _baseMonster,string _title){
			listBaseMonster = _baseMonster;
			type = _type;
			_chapterName = _title;
			setData ();
		}
		private void setData(){
			// A type of 1 passed in is kept as a message-only section with no info text set.
			// Otherwise type ends as 1 for the empty message or as 2 for the sorted grid.
			if (type == 1) {
				return;
			}
			if (listBaseMonster == null || (listBaseMonster != null && listBaseMonster.Count == 0)) {
				info = Language.Get (26059);
				type = 1;
			} else {
				chapter = listBaseMonster [0].chapter;
				listBaseMonster.Sort (soft);
				type = 2;
			}
		}

		/// <summary>
		/// Puts higher quality first. Equal qualities compare as 0, and List.Sort does not keep
		/// their original order.
		/// </summary>
		private int soft(Base_monster a,Base_monster b){
			if (a.quality > b.quality) {
				return -1;
			}else if (a.quality < b.quality) {
				return 1;
			}
			return 0;
		}
		public int typeOf{
			get{
				return type;
			}
		}
		public string infoStr{
			get{
				return info;
			}
		}

		public List<Base_monster> listBase{
			get{
				return listBaseMonster;
			}
		}

		public string chapterName{
			get{
				return _chapterName;
			}
		}

		public int height{
			get{
				if (type == 1) {
					return 50;
				}
				int num = listBaseMonster.Count;
				// Rows hold five cards and are 148 high. So 3 cards give 1 row (148), 5 give 1
				// (148), 7 give 2 (296) and 10 give 2 (296).
				int linenum = num/5;
				if (linenum <= 0) {
					linenum = 1;
				}
				if (num > 5 && num%5 > 0) {
					linenum++;
				}
				return linenum * 148;
			}
		}
	}
}
