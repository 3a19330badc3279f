/*
 * Five-slot formation loader that places hero models the same way as the CH loader. The ride shows
 * as a CommonCell, created once under rideIconParen and refreshed on later loads. Visibility is
 * switched by setting scale X to 0 or 1, which keeps objects active. At start, slots 4 and 5 show
 * their unlock level when it is above the player's level.
 */
using UnityEngine;
using System.Collections.Generic;


namespace TowerUI
{
	public class TowerLoadHeroTW : TowerLoadHero {


		[SerializeField]
		HeroModel heroModleRes;
		[SerializeField]
		GameObject[] standS;
		[SerializeField]
		SlideHPTip[] standSlide;
		[SerializeField]
		GameObject[] petAdds;
		[SerializeField]
		GameObject rideAdd;

		[SerializeField]
		Transform rideIconParen;

		[SerializeField]
		UnityEngine.UI.Text txtOpenLv4;
		[SerializeField]
		UnityEngine.UI.Text txtOpenLv5;

		CommonCell rideCell;
		// Use this for initialization
		void Start () {

			// Both labels start hidden and reappear only for a slot that unlocks above the
			// player's level; an unlock level of 30 at player level 25 shows the text.
			txtOpenLv4.transform.SetLocalScaleX( 0);
			txtOpenLv5.transform.SetLocalScaleX( 0);
			int lv;
			lv = DataPort.pet.FormationPosOpenLv(4);
			if(lv > DataPort.user.data.lv)
			{
				txtOpenLv4.text = Language.Get(82,lv.ToString());
				txtOpenLv4.transform.SetLocalScaleX(1);
			}
			lv = DataPort.pet.FormationPosOpenLv(5);
			if(lv > DataPort.user.data.lv)
			{
				txtOpenLv5.text = Language.Get(82,lv.ToString());
				txtOpenLv5.transform.SetLocalScaleX(1);
			}
		}

		#region load
		public override void loadHero()
		{
			List<TowerPetVO> listTower = towerFormat.voManage.GetListPetPositionVO();
			
			GameInfo.SortRoleFormation(listTower);
			
			if (listHeroModel == null)
			{
				listHeroModel = new List<HeroModel>();
			}
			List<HeroModel> listH = new List<HeroModel>();
			
			for (int i = 0; i < listTower.Count; i++)
			{
				// Positions follow the sorted order, 1..n, replacing any stored slot.
				listTower[i].positionTower = i + 1;
			}
			
			//5个站位
			for (int i = 0; i < standS.Length; ++i)
			{
				// Set when any pet's renumbered position equals this index plus one; blood/100
				// feeds the HP bar.
				bool have = false;
				for (int j = 0; j < listTower.Count; j++)
				{
					if (listTower[j].positionTower - 1 == i)
					{
						standSlide[i].SetBlood(listTower[j].pvo.blood / 100f, listTower[j].pvo.BasePet);
						have = true;
					}
				}
				standS[i].SetActive(have);
			}
			
			
			
			
			for (int i = 0; i < listTower.Count; i++)
			{
				HeroModel hm = null;
				for (int j = 0; j < listHeroModel.Count; j++)
				{
					// The first model with a matching id is reused and removed from the old list;
					// j = Count stops the search.
					if (listHeroModel[j].Data.id == listTower[i].pvo.id)
					{
						hm = listHeroModel[j];
						listHeroModel.RemoveAt(j);
						j = listHeroModel.Count;
					}
				}
				if (hm == null)
				{
					// Models are created only for pets without one, with FollowObjRes stripped
					// before assigning data.
					hm = GameObject.Instantiate(heroModleRes);
					FollowObjRes fRes = hm.GetComponent<FollowObjRes>();
					if (fRes)
					{
						Destroy(fRes);
					}
					hm.Data = listTower[i].pvo;
				}
				
				
				standS[listTower[i].positionTower - 1].SetActive(true);
				// Reparenting only on change keeps placed models still; false preserves local
				// transforms.
				if (hm.transform.parent != standS[listTower[i].positionTower - 1].transform)
					hm.transform.SetParent(standS[listTower[i].positionTower - 1].transform, false);
				
				
				listH.Add(hm);
			}
			// Remaining old models belong to pets that left the formation.
			for (int j = 0; j < listHeroModel.Count; ++j)
			{
				Destroy(listHeroModel[j].gameObject);
			}
			// Five add buttons, each shown where its stand is empty, so both arrays need five
			// entries.
			for (int i = 0; i < 5; ++i)
			{
				petAdds[i].SetActive(!standS[i].activeSelf);
			}
			
			listHeroModel = listH;
		}
		
		public override void loadRide()
		{
			TowerRideVO vo = towerFormat.voManage.GetRideFormat();
			if (vo != null)
			{
				rideIconParen.transform.SetLocalScaleX(1);
				rideAdd.transform.SetLocalScaleX(0);
				// The cell and its click handler are created once; later loads only swap its data.
				if(rideCell == null)
				{
					rideCell = CommonCell.Create(rideIconParen,vo.pvo.BaseRide);
					rideCell.onPointerDown = onClickRideCell;
				}
				else
				{
					rideCell.Data = new CommonCellData(vo.pvo.BaseRide,0);
				}
			}
			else
			{
				rideAdd.transform.SetLocalScaleX(1);
				if(rideCell != null)
				{
					// Cleared data makes onClickRide find no ride.
					rideCell.Data = null;
				}
				rideIconParen.transform.SetLocalScaleX(0);
			}
		}

		public void onClickRideCell(CommonCell cell)
		{
			onClickRide();
		}
		#endregion
		
		
		public override void onClickRide()
		{
			if(Singleton.Instance.curServerTime - currTime < 6)
			{
				return;
			}
			DarkTonic.MasterAudio.MasterAudio.PlaySound("Click2");
			if (!towerFormat.ViewRide.gameObject.activeSelf)
			{
				towerFormat.setRideView();
				return;
				
			}
			towerFormat.setRideView();
			TowerRideVO youji = null;
			// The ride is looked up by the cell's baseId; an empty cell leaves youji null and just
			// keeps the ride view.
			if (rideCell != null && rideCell.Data != null)
			{
				youji = towerFormat.voManage.GetRideBaseID(rideCell.Data.baseId);
			}
			if (youji == null)
			{
				towerFormat.setRideView();
			}
			else
			{
				towerFormat.voManage.setRideFormatUpDown(youji);
			}
		}

		protected override void OnDestroy()
		{
			// The cell is cleared before the base unsubscribes from model clicks.
			if(rideCell!= null)
			{
				rideCell.Clear();
			}
			base.OnDestroy();
		}
	}
}
