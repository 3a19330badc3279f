/*
 * Draws one leaderboard row from a RankingVo: name, level, data value, point count and rank. Ranks
 * 1 to 3 get their own badge and background sprite, and every other rank shows the number text
 * with the fourth background. A tap passes this row's data to the callback kept from the first
 * SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Rank{
	public class RankingCell : MonoBehaviour {
		[SerializeField]private Image rankImg;
		[SerializeField]private Image rankImg1;
		[SerializeField]private Image rankBgImg;
		[SerializeField]private Text txtName;
		[SerializeField]private Text txtLv;
		[SerializeField]private Text txtFight;

		[SerializeField]private Text txtNum;

		[SerializeField]private GameObject point;
		[SerializeField]private Text txtPoint;

		[SerializeField]private Sprite[] spRanks;
		[SerializeField]private Sprite[] spBgs;
		

		private RankingVo data;


		private int rank;
		public Action<RankingVo> onClick;
		public void SetData(RankingVo data, int _rank, Action<RankingVo> _onClick){
			this.data = data;
			rank = _rank;
			gameObject.SetActive(true);
			txtName.text =data.name;
			txtLv.text = Language.Get(36006) + data.lv.ToString();
			txtFight.text = Language.Get(36005) +data.data;
			txtNum.text = _rank.ToString();
			
			txtPoint.text = data.point.ToString();
			// The point marker is hidden only when data.point equals the string "0".
			point.SetActive(!data.point.Equals("0"));
			
			rankImg.gameObject.SetActive(true);
			rankImg1.gameObject.SetActive(false);
			txtNum.gameObject.SetActive(false);
			
			// spRanks needs at least three sprites and spBgs at least four. For example, rank 2
			// uses spRanks[1] and spBgs[1], and rank 7 uses spBgs[3].
			switch(_rank){
				case 1:
					rankImg.sprite = spRanks[0];
					rankBgImg.sprite = spBgs[0];
					rankImg.SetNativeSize();
					break;
				case 2:
					rankImg.sprite = spRanks[1];
					rankBgImg.sprite = spBgs[1];
					rankImg.SetNativeSize();
					break;
				case 3:
					rankImg.sprite = spRanks[2];
					rankBgImg.sprite = spBgs[2];
					rankImg.SetNativeSize();
					break;
				default:
					rankImg.gameObject.SetActive(false);
					rankImg1.gameObject.SetActive(true);
					txtNum.gameObject.SetActive(true);

					rankBgImg.sprite = spBgs[3];
					break;

			}
			if(onClick == null){
				// Only the first callback is kept; later SetData calls do not replace it.
				onClick = _onClick;
			}
		}
		
		public void OnClick(){
			// Throws if onClick is still null, for example before any SetData or after OnDestroy.
			onClick(data);
		}
		
		private void OnDestroy(){
			onClick = null;
		}
		
	}
}
