/*
 * Prepares one chapter section of the monster exchange view. Unless the section is passed in as
 * type 1, it becomes a message (type 2) or a list sorted by descending quality (type 3). It is a
 * message when the chapter's main copies are not all passed or when no monster has quality above
 * 1. hasInfo is true only in the list case, and height uses it to collapse message sections to 50.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
using LitJson;
namespace MonsterCard{
	public class MonsterChangeView_VO {
		private int type;
		private List<Base_monster> listBaseMonster;

		private int chapter;			
		private string info;
		private string _chapterName;
		private bool hasInfo;
		public MonsterChangeView_VO (int _type,List<Base_monster> _listBaseMonster,string _title){
			listBaseMonster = _listBaseMonster;
			type = _type;
			_chapterName = _title;
			setData ();
		}
		private void setData(){
			if (type == 1) {
				return;
			}
			// The chapter is read from the first monster, so this path expects at least one entry.
			chapter = listBaseMonster [0].chapter;
			if (!DataPort.copy.isPassAll (chapter, Base_copy.TYPE_MAIN)) {
				hasInfo = false;
				info = Language.Get (26060,_chapterName);
				type = 2;
				return;
			}
			bool isHasAdd = false;
			for (int i = 0; i < listBaseMonster.Count; i++) {
				if (listBaseMonster [i].quality > 1) {
					isHasAdd = true;
					break;
				}
			}
			// Reaching here means the chapter is cleared, and the list is shown only if some
			// monster has quality above 1.
			if (listBaseMonster == null || (listBaseMonster != null && listBaseMonster.Count == 0 || !isHasAdd)) {
				hasInfo = false;
				info = Language.Get (26061);
				type = 2;
			} else {
				listBaseMonster.Sort (soft);
				type = 3;
				hasInfo = true;
			}
		}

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

		public string chapterName{
			get{
				return _chapterName;
			}
		}	
		public List<Base_monster> listBase{
			get{
				return listBaseMonster;
			}
		}
		public int height{
			get{
				if (type == 1) {
					return 50;
				}
				if (!hasInfo) {
					return 50;
				}
				int num = listBaseMonster.Count;
				// Rows hold three cards and are 117 high. So 2 cards give 1 row (117), 4 give 2
				// (234) and 6 give 2 (234).
				int linenum = num/3;
				if (linenum <= 0) {
					linenum = 1;
				}
				if (num > 3 && num%3 > 0) {
					linenum++;
				}
				return linenum * 117;
			}
		}
	}
}
