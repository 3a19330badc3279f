/*
 * Shows one hero from a card-show list loaded in Awake, and the player pages through the list with
 * the left and right buttons or a horizontal swipe. Each page change goes through setVo. setVo
 * resolves the base pet, destroys the previous model and sets the quality effects and card art. It
 * then starts async model creation, and the model is handed back to complete. complete plays the
 * stand animation, and heroWin later plays the win pose, its sound and the quality-ranked stand
 * light. The static instances field exposes the live panel and is cleared on destroy.
 */
using FluorineFx.Messaging.Endpoints;
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CardHeroPanel : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

		[SerializeField]
		private HeroCard cardHero;
		[SerializeField]
		private Image cardImgBG;
		[SerializeField]
		private Animator animCardReturn;
		[SerializeField]
		private GameObject StandPoint;
		[SerializeField]
		private GameObject StandLight;
		[SerializeField]
		private Animator goStandAnim;
		[SerializeField]
		private Button btnLeft;
		[SerializeField]
		private Button btnRight;
		[SerializeField]
		private QualityImage ssr;

		[SerializeField]
		private GameObject []StandLightEffs;
		private Base_pet vo;
		private PersonModel heroModel;
		private List<Base_cardShow> listPIDS;
		private int currID;
		[SerializeField]
		private GameObject []QualityReadEffs;
		[SerializeField]
		private GameObject []QualityOrangeEffs;

		private void Awake()
		{
				instances = this;
				// The rows of base_cardShow are loaded once here, and each row's pid selects the
				// base pet shown for that index.
				listPIDS = Singleton.Instance.DBH.SelectDB<Base_cardShow>("base_cardShow", "1", string.Empty);
				currID = UnityEngine.Random.Range(0, listPIDS.Count - 1);
				ssr.Quality = -1;
				// With an index of -1 no element matches, so every stand light starts hidden.
				setStandEff(-1);
		}
		// Use this for initialization
		void Start()
		{
				// The shown card must not follow drags, so the panel's own drag handlers receive
				// the swipe.
				cardHero.GetComponent<FollowObjDrag>().enabled = false;
				setVo();
		}

		private void OnDisable()
		{
				if (heroModel != null)
				{
						heroModel.StopPetWinSound();
				}
				ssr.Quality = -1;
		}

		/// <summary>
		/// Returns early and keeps the current model when the list is empty or the pid has no base
		/// pet. The old model is destroyed only after a valid pet is found, and its win sound is
		/// stopped first.
		/// </summary>
		private void setVo()
		{
				if (listPIDS == null || listPIDS.Count == 0)
				{
						return;
				}
				Debug.Log("cardID" + currID);
				Base_pet temBase_t_pet=DataPort.pet.SelectFirstBase(listPIDS[currID].pid);
				if (temBase_t_pet == null)
				{
						return;
				}
				if (heroModel != null)
				{ 
						ssr.Quality = -1;
						heroModel.StopPetWinSound();
						Destroy(heroModel.gameObject);
						heroModel = null;
				}
				vo = temBase_t_pet;
				// Only the first two entries of each effect array are touched. Quality 4 enables
				// the orange pair, quality 5 enables the QualityReadEffs pair, and any other
				// quality leaves both pairs off.
				for(int i=0;i<2;i++)
				{
						QualityOrangeEffs[i].gameObject.SetActive(false);
						QualityReadEffs[i].gameObject.SetActive(false);
						if (vo.quality == 4)
						{
								QualityOrangeEffs[i].gameObject.SetActive(true);
								QualityReadEffs[i].gameObject.SetActive(false);
						}
						else if (vo.quality == 5)
						{
								QualityOrangeEffs[i].gameObject.SetActive(false);
								QualityReadEffs[i].gameObject.SetActive(true);
						}
				}
				cardHero.BasePet = temBase_t_pet;
				cardImgBG.sprite = LoadManager.GetBundleAsset<Sprite>("icon/hero", vo.urlPic);
				dloadHero();
				animCardReturn.PlayInFixedTime("fx_卡牌旋转");
		}
		private void dloadHero()
		{
				// Creation is asynchronous; heroModel stays null until complete runs, so heroWin
				// does nothing before then.
				PersonModel.CreatePersonModel(vo.urlSwf + "_1", string.Empty, true, StandPoint.transform,complete, false);
		}
		public void onVisible()
		{
				if (heroModel != null)
				{
						heroModel.SetAction ("Idle", false);
						heroModel.SetAction ("Run", false);
				}
				setStandEff(-1);
		}

		private void complete(PersonModel _heroModel)
		{
				heroModel =_heroModel;
				// The negative x scale mirrors the model horizontally, and 80 sizes it for the UI
				// canvas.
				heroModel.transform.localScale = new Vector3(-80, 80, 80);
				heroModel.gameObject.layer=5;
				// Layer 5 is Unity's built-in UI layer, and it is applied to every child so the
				// whole model renders with the UI.
				heroModel.gameObject.SetLayerRecursively(heroModel.gameObject.layer);
				goStandAnim.PlayInFixedTime("cardGoStand");
				heroModel.SetAction ("Run", false);
		}

		public void OnClickLeft()
		{
				if (listPIDS == null)
				{
						return;
				}
				if (listPIDS.Count == 0)
				{
						return;
				}
				// Wraps to the end: with 5 entries and currID 0, it is set to 5 and then
				// decremented to 4.
				if (currID <= 0)
				{
						currID = listPIDS.Count;
				}
				setStandEff(-1);
				currID--;
				setVo();
		}
		public void OnClickRight()
		{
				if (listPIDS == null)
				{
						return;
				}
				if (listPIDS.Count == 0)
				{
						return;
				}
				// Wraps to the start: with 5 entries and currID 4, it is set to -1 and then
				// incremented to 0.
				if (currID >= listPIDS.Count-1)
				{
						currID = -1;
				}
				setStandEff(-1);
				currID++;
				setVo();
		}

		/// <summary>
		/// Activates only StandLightEffs[index] and hides the rest; an index outside the array
		/// hides all of them.
		/// </summary>
		private void setStandEff(int index)
		{
				for (int i=0;i<StandLightEffs.Length;i++)
				{
						if(i==index)
						{
								StandLightEffs[i].gameObject.SetActive(true);
						}
						else 
						{
								StandLightEffs[i].gameObject.SetActive(false);
						}
				}
		}
		public void heroWin()
		{
				if (heroModel == null)
				{
						return;
				}
				heroModel.AnimationComplete = aninComp;
				heroModel.SetAction ("Win", false);
				heroModel.PlayPetWinSound();
				ssr.Quality = vo.quality;
				// Quality q lights StandLightEffs[q-1]; for example, quality 5 lights index 4.
				setStandEff(vo.quality-1);
		}

		/// <summary>
		/// Removes itself from AnimationComplete once the current state on layer 0 is Win.
		/// </summary>
		private void aninComp(PersonModel p,Animator a)
		{
				if (a.GetCurrentAnimatorStateInfo(0).IsName("Win"))
				{
						p.AnimationComplete=null;
				}
		}

	#region IBeginDragHandler implementation

		public void OnBeginDrag (PointerEventData eventData)
		{
				// A press that started on a Button is not treated as a swipe, so button clicks do
				// not also page.
				if ((eventData.pointerPress != null) && (eventData.pointerPress.GetComponent<Button>() != null))
				{
						candDraw=false;
						return;
				}
				candDraw=true;
				beginPos=Input.mousePosition;
		}
		#endregion

		#region IDragHandler implementation

	public void OnDrag (PointerEventData eventData)
	{
		if (!candDraw)
		{
			return;
		}
			endPos=Input.mousePosition;
	}
		private void OnDestroy()
		{
				if (listPIDS != null)
				{
						listPIDS.Clear ();
				}
				listPIDS = null;
				heroModel = null;
				instances = null;
		}
		#endregion

	#region IEndDragHandler implementation

	public void OnEndDrag (PointerEventData eventData)
	{
		if (!candDraw)
		{
			return;
		}
		candDraw=false;
		endPos=Input.mousePosition;
		// Positive dragX means the pointer moved left. For example, starting at x 300 and ending
		// at x 250 gives 50, which is at least 20, so the panel pages right.
		dragX=beginPos.x-endPos.x;
			Debug.Log("OnDrag Input.mousePosition:"+dragXValueOnDrag+",Mathf.Abs(dragX"+Mathf.Abs(dragX));
			if(Mathf.Abs(dragX) < dragXValueOnDrag)  
			{
				return;
		}
		if (dragX > 0)
		{
				DarkTonic.MasterAudio.MasterAudio.PlaySound ("Paging", 1f, null, 0f, null, false, false);
				OnClickRight();
		}
		else 
		{
				DarkTonic.MasterAudio.MasterAudio.PlaySound ("Paging", 1f, null, 0f, null, false, false);
				OnClickLeft();
		}
	}
		#endregion
	private Vector3 beginPos;
	private Vector3 endPos;
	private float dragX;
	private bool candDraw;
	public static CardHeroPanel instances;
	/// <summary>
	/// The drag x value on drag.拖动触发值
	/// </summary>
	private float dragXValueOnDrag=20;
}
