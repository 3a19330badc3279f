/*
 * Base for formation loaders. setData stores the owning screen and subscribes to the static
 * HeroModel click event, which OnDestroy removes. Subclasses supply loadHero, loadRide and
 * onClickRide.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TowerUI
{
	public class TowerLoadHero : MonoBehaviour {

		protected TowerFormation towerFormat;

		protected List<HeroModel> listHeroModel;
		protected int currTime;
		public virtual void setData(TowerFormation _towerFormat)
		{
			towerFormat = _towerFormat;

			HeroModel.onClickModel += new System.Action<HeroModel> (onClickHeroModel);
		}

		public virtual void loadHero()
		{
		}

		public virtual void loadRide()
		{

		}


		void onClickHeroModel(HeroModel obj)
		{
			if(Singleton.Instance.curServerTime - currTime < 6)
			{
				return;
			}
			DarkTonic.MasterAudio.MasterAudio.PlaySound("Click2");
			// A click while the pet view is hidden only switches to that view; a second click acts
			// on the model.
			if (!towerFormat.ViewPet.gameObject.activeSelf)
			{
				towerFormat.setHeroView();
				return;
			}
			towerFormat.setHeroView();
			           
			// The role's own model cannot be moved out of the formation.
			if(obj.Data.IsRole() == true)
			{
				return;
			}
			           
			if (listHeroModel != null)
			{
				for (int i = 0; i < listHeroModel.Count; i++)
				{
					if (obj == listHeroModel[i])
					{
						// Only models this loader placed toggle their pet's formation slot; the
						// manager's change event then triggers a reload.
						TowerPetVO vo = towerFormat.voManage.GetPetBuyID(listHeroModel[i].Data.id);
						towerFormat.voManage.setPetFormatUpDown(vo);
						return;
					}
				}
			}
		}

		public virtual void onClickRide()
		{
			
		}

		protected virtual void OnDestroy(){
			// A new delegate for the same method removes the earlier subscription, because
			// delegate equality compares target and method.
			HeroModel.onClickModel -= new System.Action<HeroModel> (onClickHeroModel);
		}
	}
}
