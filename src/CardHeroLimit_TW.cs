/*
 * Shows a browsable carousel of hero cards. putIDs appends pet ids from a comma-separated string
 * and falls back to the base_cardShow table if the list is still empty. setUI then picks a random
 * starting index. updataUI loads the selected base pet, swaps the card art and quality effects,
 * and requests a 3D model; complete places that model on the UI layer. The left and right buttons
 * and horizontal swipes step the index and wrap at both ends. heroWin plays the win pose and
 * lights the stand effect that matches the quality.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CardHeroLimit_TW : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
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
	private GameObject[] StandLightEffs;

	private Base_pet vo;

	private PersonModel heroModel;

	private List<string> listPIDS;

	private int currID;

	[SerializeField]
	private GameObject[] QualityReadEffs;

	[SerializeField]
	private GameObject[] QualityOrangeEffs;

	/// <summary>
	/// Minimum horizontal pointer travel, in screen pixels, for a drag to count as a page turn.
	/// </summary>
	private float dragXValueOnDrag = 20f;

	private Vector3 beginPos;

	private Vector3 endPos;

	private float dragX;

	/// <summary>
	/// True only while a drag that did not start on a Button is in progress; it gates OnDrag and
	/// OnEndDrag.
	/// </summary>
	private bool candDraw;

	public static CardHeroLimit_TW instances;

	/// <summary>
	/// Stays true until Start has run. Before then putIDs leaves setUI to Start, so the UI is not
	/// built twice.
	/// </summary>
	private bool isAwake = true;

	private void Awake()
	{
		instances = this;
	}

	private void Start()
	{
		cardHero.GetComponent<FollowObjDrag>().enabled = false;
		setUI();
		isAwake = false;
	}

	/// <summary>
	/// Appends rather than replaces, so ids from repeated calls accumulate. The table fallback runs
	/// only when the list is still empty after the append.
	/// </summary>
	internal void putIDs(string ids)
	{
		if (listPIDS == null)
		{
			listPIDS = new List<string>();
		}
		string[] array = ids.ToArray(',');
		foreach (string item in array)
		{
			listPIDS.Add(item);
		}
		if (listPIDS.Count == 0)
		{
			List<Base_cardShow> list = Singleton.Instance.DBH.SelectDB<Base_cardShow>("base_cardShow", "1");
			if (list != null)
			{
				for (int j = 0; j < list.Count; j++)
				{
					listPIDS.Add(list[j].pid.ToString());
				}
			}
		}
		if (!isAwake)
		{
			setUI();
		}
	}

	private void setUI()
	{
		if (listPIDS == null || listPIDS.Count == 0)
		{
			return;
		}
		currID = Random.Range(0, listPIDS.Count - 1);
		ssr.Quality = -1;
		setStandEff(-1);
		updataUI();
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
	/// Returns early and keeps the current model when the id has no base pet. Otherwise the old
	/// model's sound is stopped and the model destroyed before a new one is requested.
	/// </summary>
	private void updataUI()
	{
		if (listPIDS == null || listPIDS.Count == 0)
		{
			return;
		}
		print("cardID" + currID);
		Base_pet base_pet = DataPort.pet.SelectFirstBase(int.Parse(listPIDS[currID]));
		if (base_pet == null)
		{
			return;
		}
		if (heroModel != null)
		{
			ssr.Quality = -1;
			heroModel.StopPetWinSound();
			UnityEngine.Object.Destroy(heroModel.gameObject);
			heroModel = null;
		}
		vo = base_pet;
		// Only the first two entries of each effect array are used. Quality 4 shows the orange
		// pair, quality 5 the QualityReadEffs pair, and any other quality leaves both hidden.
		for (int i = 0; i < 2; i++)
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
		cardHero.BasePet = base_pet;
		cardImgBG.sprite = LoadManager.GetBundleAsset<Sprite>("icon/hero", vo.urlPic);
		dloadHero();
		animCardReturn.PlayInFixedTime("fx_卡牌旋转");
	}

	private void dloadHero()
	{
		PersonModel.CreatePersonModel(vo.urlSwf + "_1", string.Empty, true, StandPoint.transform, complete);
	}

	private void complete(PersonModel _heroModel)
	{
		heroModel = _heroModel;
		// The negative x mirrors the model at 80x scale. Layer 5 is Unity's built-in UI layer, and
		// it is applied to every child so the whole model renders with the UI.
		heroModel.transform.localScale = new Vector3(-80f, 80f, 80f);
		heroModel.gameObject.layer = 5;
		heroModel.gameObject.SetLayerRecursively(heroModel.gameObject.layer);
		goStandAnim.PlayInFixedTime("cardGoStand");
		heroModel.SetAction("Run");
	}

	/// <summary>
	/// Switching through Idle restarts the Run loop; the stand lights are cleared as well. The
	/// reveal screen calls this on close.
	/// </summary>
	public void onVisible()
	{
		if (heroModel != null)
		{
			heroModel.SetAction("Idle");
			heroModel.SetAction("Run");
		}
		setStandEff(-1);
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
		// Wraps from the first index to the last: currID 0 becomes Count, and the decrement lands
		// on Count-1. With 5 ids, 0 becomes 5 and then 4.
		if (currID <= 0)
		{
			currID = listPIDS.Count;
		}
		setStandEff(-1);
		currID--;
		updataUI();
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
		// Wraps from the last index to the first: currID becomes -1, so the increment lands on 0.
		if (currID >= listPIDS.Count - 1)
		{
			currID = -1;
		}
		setStandEff(-1);
		currID++;
		updataUI();
	}

	/// <summary>
	/// Turns on only the effect at index; -1 or any out-of-range index turns all of them off.
	/// </summary>
	private void setStandEff(int index)
	{
		for (int i = 0; i < StandLightEffs.Length; i++)
		{
			if (i == index)
			{
				StandLightEffs[i].gameObject.SetActive(true);
			}
			else
			{
				StandLightEffs[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Quality q lights StandLightEffs[q-1], so quality 5 lights index 4.
	/// </summary>
	public void heroWin()
	{
		if (!(heroModel == null))
		{
			heroModel.AnimationComplete = aninComp;
			heroModel.SetAction("Win");
			heroModel.PlayPetWinSound();
			ssr.Quality = vo.quality;
			setStandEff(vo.quality - 1);
		}
	}

	/// <summary>
	/// Unhooks itself once the completed state is Win, so later completions no longer reach it.
	/// </summary>
	private void aninComp(PersonModel p, Animator a)
	{
		if (a.GetCurrentAnimatorStateInfo(0).IsName("Win"))
		{
			p.AnimationComplete = null;
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (eventData.pointerPress != null && eventData.pointerPress.GetComponent<Button>() != null)
		{
			candDraw = false;
		}
		else
		{
			candDraw = true;
			beginPos = Input.mousePosition;
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (candDraw)
		{
			endPos = Input.mousePosition;
		}
	}

	/// <summary>
	/// dragX is start x minus end x, so a leftward swipe is positive and shows the next card.
	/// Example: begin 400, end 370 gives 30, which is at least 20, so the page turns right; an end
	/// of 385 gives 15 and is ignored.
	/// </summary>
	public void OnEndDrag(PointerEventData eventData)
	{
		if (candDraw)
		{
			candDraw = false;
			endPos = Input.mousePosition;
			dragX = beginPos.x - endPos.x;
			Debug.Log("OnDrag Input.mousePosition:" + dragXValueOnDrag + ",Mathf.Abs(dragX" + Mathf.Abs(dragX));
			if (!(Mathf.Abs(dragX) < dragXValueOnDrag))
			{
				if (dragX > 0f)
				{
					MasterAudio.PlaySound("Paging");
					OnClickRight();
				}
				else
				{
					MasterAudio.PlaySound("Paging");
					OnClickLeft();
				}
			}
		}
	}

	private void OnDestroy()
	{
		if (listPIDS != null)
		{
			listPIDS.Clear();
		}
		listPIDS = null;
		heroModel = null;
		instances = null;
	}
}
