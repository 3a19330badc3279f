/*
 * Places hero models on stands for the formation's pets. Models are reused by pet id, and models
 * for pets that left the formation are destroyed. The formation ride shows as a RideModel, or as
 * an add image when there is none. Ride clicks use the base throttle and toggle the current ride
 * through the manager.
 */
using UnityEngine;
using System.Collections.Generic;


namespace TowerUI
{
	public class TowerLoadHeroCH : TowerLoadHero {


		[SerializeField]
		HeroModel heroModleRes;
		[SerializeField]
		GameObject[] standS;
		[SerializeField]
		SlideHPTip[] standSlide;
		[SerializeField]
		GameObject[] petAdds;
		[SerializeField]
		RideModel rideModel;
		[SerializeField]
		GameObject addRideImg;
		[SerializeField]
		GameObject rideAdd;
		[SerializeField]
		Transform rideIconParen;

		CommonCell rideCell;

		void Start () {
		
		}

		#region load
		public override void loadHero()
		{
			List<TowerPetVO> listTower = towerFormat.voManage.GetListPetPositionVO();

			// After sorting, positions are renumbered 1..n in list order, overwriting stored
			// slots; three pets get 1, 2 and 3.
			GameInfo.SortRoleFormation(listTower);

			if (listHeroModel == null)
			{
				listHeroModel = new List<HeroModel>();
			}
			List<HeroModel> listH = new List<HeroModel>();

			for (int i = 0; i < listTower.Count; i++)
			{
				listTower[i].positionTower = i + 1;
			}

			for (int i = 0; i < standS.Length; ++i)
			{
				// A stand shows, with its HP bar set, only if some pet maps to it; blood is
				// divided by 100 for the bar.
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
				// A model matching the pet id is taken out of the old list for reuse; setting j to
				// Count ends the search after the first match.
				for (int j = 0; j < listHeroModel.Count; j++)
				{
					if (listHeroModel[j].Data.id == listTower[i].pvo.id)
					{
						hm = listHeroModel[j];
						listHeroModel.RemoveAt(j);
						j = listHeroModel.Count;
					}
				}
				if (hm == null)
				{
					// New models lose FollowObjRes before their data is set.
					hm = GameObject.Instantiate(heroModleRes);
					FollowObjRes fRes = hm.GetComponent<FollowObjRes>();
					if (fRes)
					{
						Destroy(fRes);
					}
					hm.Data = listTower[i].pvo;
				}


				standS[listTower[i].positionTower - 1].SetActive(true);
				// Reparenting only when the stand differs leaves placed models alone; false keeps
				// their local layout.
				if (hm.transform.parent != standS[listTower[i].positionTower - 1].transform)
					hm.transform.SetParent(standS[listTower[i].positionTower - 1].transform, false);


				listH.Add(hm);
			}
			// Models still left in the old list belong to pets no longer in the formation.
			for (int j = 0; j < listHeroModel.Count; ++j)
			{
				Destroy(listHeroModel[j].gameObject);
			}
			// Fixed at three, so petAdds and standS need at least three entries; each add button
			// shows where its stand is empty.
			for (int i = 0; i < 3; ++i)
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
				addRideImg.gameObject.SetActive(false);
				rideModel.gameObject.SetActive(true);
				rideModel.Data = vo.pvo.BaseRide;
			}
			else
			{
				addRideImg.gameObject.SetActive(true);
				rideModel.Data = null;
				rideModel.gameObject.SetActive(false);
			}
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
			// rideModel is active only while a ride is in the formation, so its Data id identifies
			// that ride.
			if (rideModel.gameObject.activeSelf)
			{
				youji = towerFormat.voManage.GetRideBaseID(rideModel.Data.id);
			}
			// With no ride found, the click only keeps the ride view open.
			if (youji == null)
			{
				towerFormat.setRideView();
			}
			else
			{
				towerFormat.voManage.setRideFormatUpDown(youji);
			}
		}

		public void onClickRideCell(CommonCell cell)
		{
			onClickRide();
		}

		protected override void OnDestroy()
		{
			if(rideCell != null)
			{
				rideCell.Clear();
			}
			base.OnDestroy();
		}
	}
}
