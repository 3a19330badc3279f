/*
 * Shows a player's name, level and data value, and fills one RankingInfoRole slot per pet while
 * hiding the unused slots.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Rank{
	public class RankingInfo : MonoBehaviour {
		[SerializeField] protected List<RankingInfoRole> listItems;
		[SerializeField] protected Text txtName;
		[SerializeField] protected Text txtLv;
		[SerializeField] protected Text txtData;
		
		
		/// <summary>
		/// 显示玩家信息和英雄
		/// </summary>
		public virtual void SetData(RankingVo data, List<User_pet> pets){
			txtName.text = data.name;
			
			txtLv.text = Language.Get(36006)+data.lv.ToString();
			txtData.text = Language.Get(36005) + data.data;


			int i = 0, len = pets.Count;
			// pets must not outnumber listItems or the indexing throws. For example, 3 pets and 5
			// slots show slots 0 to 2 and hide slots 3 and 4.
			for(; i < len; i++){
				listItems[i].gameObject.SetActive(true);
				listItems[i].Data = pets[i];
			}
			len = listItems.Count;
			for(; i < len; i++){
				listItems[i].gameObject.SetActive(false);
			}
		}
		
		public void OnClick(){
			
		}
		
		public virtual void onClickClose(){
			
		}
	}
}
