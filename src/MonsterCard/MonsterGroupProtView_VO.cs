/*
 * Builds the text of one group bonus block for a chapter, or a chapter heading when type is 1.
 * Each bonus row becomes one line in two parallel columns: the requirement goes on the left and
 * its effect on the right. Thresholds the player has already reached are wrapped in a color tag.
 * The cell reads StrLeft, StrRight and height to lay the block out.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
using LitJson;
namespace MonsterCard{
	public class MonsterGroupProtView_VO {
		private int type;
		private string info;

		private Base_monster_copy bCopy;
		private List<Base_monster_copy_pro> listBaseCopyPro;
		private int length;
		private string strLeft = string.Empty;
		private string strRight = string.Empty;
		public MonsterGroupProtView_VO(int _type,List<Base_monster_copy_pro> _listBaseCopy,Base_monster_copy _bCopy){
			bCopy = _bCopy;
			type = _type;
			if (type == 1) {
				info = bCopy.chapterName;
				return;
			}
			listBaseCopyPro = _listBaseCopy;
			setData();
		}

		private void setData(){
			strLeft = string.Empty;
			strRight = string.Empty;
			string left = string.Empty;
			string right = string.Empty;
			string colorTag = "<color=#A95612>";
			// The counts come from the first row's chapter and are used for every row. nums[0] is
			// checked against groupNum and nums[1] against maxNum.
			int[] nums = DataPort.monsterC.GetGroupNumBuyChapter (listBaseCopyPro[0].chapter);
			length = listBaseCopyPro.Count;
			for (int i = 0; i < length; i++) {
				left = string.Empty;
				right = string.Empty;
				if (listBaseCopyPro [i].groupNum > 0) {
					left = Language.Get (26052, listBaseCopyPro [i].groupNum.ToString());
					// The right text names the highest raid level the row opens, 3 before 2, and
					// falls back to the first text for anything else.
					if (listBaseCopyPro [i].openRaidsArr.Contains ("3")) {
						right = Language.Get (26055, bCopy.chapterName);
					} else if (listBaseCopyPro [i].openRaidsArr.Contains ("2")) {
						right = Language.Get (26054, bCopy.chapterName);
					} else {
						right = Language.Get (26053, bCopy.chapterName); 
					}
					if (nums[0] >= listBaseCopyPro[i].groupNum ){
						left = colorTag + left+"</color>";
						right = colorTag + right+"</color>";
					}
					strLeft += left + "\n";
					strRight += right + "\n";
				} else if (listBaseCopyPro [i].maxNum > 0) {
					left = Language.Get (26056, listBaseCopyPro [i].maxNum.ToString ());
					right = listBaseCopyPro [i].getProInfo ();
					if (nums[1] >= listBaseCopyPro[i].maxNum){
						left = colorTag + left+"</color>";
						right = colorTag + right+"</color>";
					}
					strLeft += left  + "\n";
					strRight += right  + "\n";
				}
			}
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
		public string StrLeft{
			get{
				return strLeft;
			}
		}
		public string StrRight{
			get{
				return strRight;
			}
		}
		public List<Base_monster_copy_pro> baseListMonsterCopy{
			get{
				return listBaseCopyPro;
			}
		}
		public int height{
			get{
				if (type == 1) {
					return 50;
				} else {
					// Every row counts toward height, including rows that added no line, so 4 rows
					// give 4 * 32 = 128.
					return length * 32;
				}
			}
		}
	}
}
