/*
 * Drives the tower formation screen. Awake hides the CH loader, activates the TW loader and hands
 * it this controller. Start replaces any existing TowerVoManage with a new one, subscribes to its
 * pet and ride changes, has the loader place models, then computes power. OnBeforeShow fetches the
 * floor record that updataUI reads. Pet and ride changes reload through the loader unless a fight
 * is loading. Fight and close share a throttle of 6 server-time units through currTime.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;


namespace TowerUI
{
	public class TowerFormation : UIViewController
	{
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
		GameObject heroCont;
		[SerializeField]
		GameObject raidsCont;
		[SerializeField]
		TowerViewPets viewPet;
		[SerializeField]
		TowerViewRide viewRide;
		[SerializeField]
		UnityEngine.UI.Text txt_powerNeed;
		[SerializeField]
		UnityEngine.UI.Text txt_power;
		[SerializeField]
		LanguageLabel txt_TowerLayer;
		[SerializeField]
		GameObject addRideImg;
		[SerializeField]
		GameObject topBar;
		[SerializeField]
		UnityEngine.UI.Button btnFight;
		[SerializeField]
		TowerLoadHeroCH loadHeroCH;
		[SerializeField]
		TowerLoadHeroTW loadHeroTW;

		List<User_ride> listRide;

		public TowerViewPets ViewPet{ get { return viewPet; } }
		public TowerViewRide ViewRide{ get { return viewRide; } }
		public List<TowerPetVO> listPet;
		public TowerVoManage voManage;

		/// <summary>
		/// Floor record set in OnBeforeShow; updataUI reads its advised fight power, so it must be
		/// set before updataUI runs.
		/// </summary>
		User_copyActTower vo;

		/// <summary>
		/// Active loader that every model reload goes through; Awake sets it before Start uses it.
		/// </summary>
		TowerLoadHero currLoad;
		protected override void Awake()
		{
			// Only the TW loader gets setData, which subscribes it to HeroModel clicks.
			this.loadHeroCH.gameObject.SetActive(false);
			this.loadHeroTW.gameObject.SetActive(true);
			currLoad = this.loadHeroTW;
			currLoad.setData(this);
			base.Awake();
		}

		void Start()
		{
			// Clears a manager left by an earlier screen before building this screen's own.
			if (TowerVoManage.instance != null)
			{
				TowerVoManage.instance.remove();
			}
			voManage = new TowerVoManage();
			// Subscribed before the first load so that later formation changes refresh the models
			// and the power.
			voManage.onPetValueChanged += ChangePet;
			voManage.onRideValueChanged += ChangeRide;
			currLoad.loadHero();
			currLoad.loadRide();
			updataUI();
		}

		void updataUI()
		{
			// The top bar shows only when MainController.instance is absent.
			topBar.gameObject.SetActive(!MainController.instance);
			txt_powerNeed.text = Language.Get(49) + ":" + vo.baseData.fightAdvice.ToString("N0");

			// Power is the sum of FightPower over the positioned pets; for example, 1200 and 800
			// give 2000, which N0 prints with group separators.
			power = 0;
			List<TowerPetVO> listTower = voManage.GetListPetPositionVO();
			for (int i = 0; i < listTower.Count; i++)
			{
				power += listTower[i].pvo.FightPower;
			}

			txt_power.text = power.ToString("N0");
		}

		void ChangeRide(TowerRideVO obj)
		{
			// While a fight is loading and not yet finished, changes neither rebuild models nor
			// recompute power.
			if(GameInfo.isLoadFight == true && GameInfo.isFightEnd == false)
			{
				return;
			}
			currLoad.loadRide();
			updataUI();
		}

		void ChangePet(TowerPetVO obj)
		{
			if(GameInfo.isLoadFight == true && GameInfo.isFightEnd == false)
			{
				return;
			}
			currLoad.loadHero();
			updataUI();
		}

		public static void ShowTowerFormat(Transform trans)
		{
			UIViewSwitcher.LoadToState(trans, "TowerFormation", ViewState.Show, null, true, false, false, null, false);
		}

		protected override void OnBeforeShow()
		{
			// Data passed through the pipeline takes priority, then the current tower layer; with
			// neither, the screen keeps its previous state.
			object json = UIViewPipeline.Get("TowerFormation", false);
			if (json == null)
			{
				json = DataPort.tower.getCurrLayer();
			}
			if (json == null)
				return;
			// An object of any other type becomes null here.
			vo = json as User_copyActTower;
			setHeroView();

			txt_TowerLayer.text = Language.Get(27037,vo.layer.ToString());

		}

		protected override void OnAfterShow ()
		{
			// TowerPanel stays hidden while this screen shows; onClickClose shows it again.
			if (TowerPanel.instance)
				TowerPanel.instance.gameObject.SetActive(false);
		}

		//设置切换宠物或者坐骑界面
		public void setHeroView()
		{
			viewPet.gameObject.SetActive(true);
			viewRide.gameObject.SetActive(false);
		}

		public void setRideView()
		{
			viewRide.gameObject.SetActive(true);
			viewPet.gameObject.SetActive(false);
		}

		public void onClickHeroAdd()
		{
			// Clicks within 6 of the last fight request's server time are ignored.
			if(Singleton.Instance.curServerTime - currTime < 6)
			{
				return;
			}
			DarkTonic.MasterAudio.MasterAudio.PlaySound("Click2");
			if (!viewPet.gameObject.activeSelf)
			{
				setHeroView();
				return;
			}
		}

		void rideDown(JsonData js)
		{
			setRideView();
		}

		public void onClickClose()
		{
			if(Singleton.Instance.curServerTime - currTime < 6)
			{
				return;
			}
			if (TowerPanel.instance)
				TowerPanel.instance.gameObject.SetActive(true);
			MainController.CloseUI("TowerFormation", true);
			// Without a main controller, the battle scene is closed as well.
			if (MainController.instance == null)
			{
				GameInfo.CloseBattleScene(false);
			}
		}

		int power;
		/// <summary>
		/// Server time of the last fight request, starting at 0.
		/// </summary>
		int currTime;
		public void onClickFight()
		{
			// CanFight is checked before the throttle, so a rejected formation does not reset
			// currTime.
			if(DataPort.tower.CanFight(voManage, true) == false)
			{
				return;
			}
			List<TowerPetVO> listTower = voManage.GetListPetPositionVO();

			if(Singleton.Instance.curServerTime - currTime < 6)
			{
				DataPort.tip.ViewSys(Language.Get(10), false);
				return;
			}
			// Recorded before Fight, so taps in the next 6 units show a tip instead of sending
			// again.
			currTime = Singleton.Instance.curServerTime;
			DataPort.tower.Fight(voManage);
		}

		public static bool isCanFight()
		{
			// Returns false and shows a tip when this function is not open.
			if(OpenFunc.IsOpen(BtnFuncCellType.t通天魔塔) == false)
			{
				DataPort.tip.ViewSys(Language.Get(9), false);
				return false;
			}
			return true;
		}

		void OnDestroy()
		{
			// Unsubscribing before remove leaves the manager no callbacks into this destroyed
			// screen.
			voManage.onPetValueChanged -= ChangePet;
			voManage.onRideValueChanged -= ChangeRide;
			voManage.remove();
			voManage = null;
		}
	}
}
