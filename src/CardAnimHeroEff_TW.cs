/*
 * Presents the results of a card draw two items at a time. setData records the results through
 * setShowData and starts the first pair. onPlayNext then takes the next two items and picks
 * status, and onPlayAnim uses it to activate the matching animation root, while birthHero and
 * birthHeroTwoHero create 3D hero models that getHeroModel keeps in heroModel. showCard shows the
 * 2D card and buttons, and onClickGoOn or onClickSkip advance to the next pair or to the summary.
 * A draw of more than two items switches to ten mode, where the summary lists every item through
 * tenHero2D, and the static instance is set in Start and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using DarkTonic.MasterAudio;
/// <summary>
/// 抽卡动画
/// </summary>
public class CardAnimHeroEff_TW : MonoBehaviour
{
	/// <summary>
	/// 1个英雄1个经验动画
	/// </summary>
	[SerializeField]
	private GameObject oneHeroAnim;
	/// <summary>
	/// 2个道具动画
	/// </summary>
	[SerializeField]
	private GameObject twoItemAnim;
	/// <summary>
	/// 2个英雄动画
	/// </summary>
	[SerializeField]
	private GameObject twoHeroAnim;

	/// <summary>
	/// 2d展示一个卡片物品
	/// </summary>
	[SerializeField]
	private CardOneHero2D_TW oneHero2D;

	/// <summary>
	/// 2d展示10个卡片
	/// </summary>
	[SerializeField]
	private CardTenHero2D_TW tenHero2D;
	[SerializeField]
	private GameObject tenHero2DEff;

	/// <summary>
	/// 英雄出现点
	/// </summary>
	[SerializeField]
	private GameObject heroStandBirth;
	[SerializeField]
	private GameObject heroStandBirthTwoHer;
	/// <summary>
	/// 英雄退场
	/// </summary>
	[SerializeField]
	private GameObject heroStandOut;

	[SerializeField]
	private GameObject boatObj;
	/// <summary>
	/// 卡池
	/// </summary>
	[SerializeField]
	private GameObject cardObj;
	[SerializeField]
	private GameObject btns1;
	[SerializeField]
	private GameObject btnAgain;
	[SerializeField]
	private UnityEngine.UI.Button btn_goOn;
	[SerializeField]
	private UnityEngine.UI.Button btn_skip;

	[SerializeField]
	private Camera cameraBack;
	[SerializeField]
	private Canvas canvasBack;
	/// <summary>
	/// 六星特效
	/// </summary>
	[SerializeField]
	private ParticleSystem[] particlesOneBuyOne;

	/// <summary>
	/// The pair currently on screen, taken from the head of itemVOs.
	/// </summary>
	private CardPlayVO_TW itemA;
	private CardPlayVO_TW itemB;
	/// <summary>
	/// 抽出来的英雄半身
	/// </summary>
	private CardAnimCtrl_TW cardAnimCtrl;
	/// <summary>
	/// Items not yet shown; onPlayNext removes two per call.
	/// </summary>
	private List<CardPlayVO_TW> itemVOs;
	private CardPlayVO_TW currPet;
	private PersonModel heroModel;

	public static CardAnimHeroEff_TW instance;

	private Action againFunc;
	private Action closeCB;
	/// <summary>
	/// Full list in draw order, used by the ten-item summary.
	/// </summary>
	private List<CardPlayVO_TW> oldListVO;

	/// <summary>
	/// True when more than two items were drawn.
	/// </summary>
	private bool isTen;
	/// <summary>
	/// 是否是进化
	/// </summary>
	public bool isEvolution;

	/// <summary>
	/// 剧情动画第几个
	/// </summary>
	public int status;

	/// <summary>
	/// 剧情动画出生次数
	/// </summary>
	private int birthHeroNum;

	void Awake()
	{
		//关闭所有的主场景背景音乐
		MasterAudio.StopAllPlaylists ();
		btn_skip.gameObject.SetActive (false);
	}
	void Start()
	{
		instance = this;
		cardAnimCtrl = GetComponent<CardAnimCtrl_TW> ();
		btn_goOn.gameObject.SetActive (false);
		CardAnimManager_TW.instance.playSound ("ChouCardBGM", true);
		// When isEvolution is already set at Start, the animation is skipped straight to the
		// result.
		if (isEvolution)
		{
			onClickSkip ();
		}
	}

	void delayPlaySound()
	{
		CardAnimManager_TW.instance.playSound ("ChouCardBGM", true);
	}
	/// <summary>
	/// 设置数据
	/// </summary>
	public void setData(List<CardPlayVO_TW> _items, Action _againFunc, bool _isEvolution, Action _closeCB = null)
	{
		// A null list returns before any state is reset, so the previous draw's data stays.
		if (_items == null)
		{
			return;
		}
		birthHeroNum = 0;
		closeCB = _closeCB;
		isEvolution = _isEvolution;
		againFunc = _againFunc;
		isTen = false;
		currPet = null;
		if (_items.Count > 2)
		{
			isTen = true;
		}
		setShowData(_items);
		btn_goOn.gameObject.SetActive (false);
		cameraBack.gameObject.SetActive (false);
		canvasBack.gameObject.SetActive (false);
		// The skip button is offered only outside the tutorial.
		if (!TeachStepManage.IsTeach ())
		{
			btn_skip.gameObject.SetActive (true);
		}
		onPlayNext ();
	}
	/// <summary>
	/// 设置抽卡展示数据
	/// </summary>
	private void setShowData(List<CardPlayVO_TW> _items)
	{
		itemVOs = new List<CardPlayVO_TW> ();
		oldListVO = new List<CardPlayVO_TW> ();
		// Maps pid to {accumulated stones, level}, where a level of 0 means the hero is not owned
		// yet. The loop reads and updates it as it goes, so later items see earlier items of the
		// same draw.
		Dictionary<int,int[]> oldList = CardAnimManager_TW.getListOld();
		for (int i = 0; i < _items.Count; i++)
		{
			//有卡片
			if (_items [i].isPet)
			{
				if (oldList.ContainsKey (_items [i].pet.pid))
				{
					// For a hero card the stone count is the stored stones plus the hero's
					// BasePet.card. The hero counts as new when the stored level was 0, and the
					// stored level is then set to the hero's level.
					_items [i].totalStone = oldList [_items [i].pet.pid] [0] + _items [i].pet.BasePet.card;
					_items [i].isNewPet = oldList [_items [i].pet.pid] [1] == 0;
					oldList [_items [i].pet.pid] [1] = _items [i].pet.lv;
				} else
				{
					_items [i].totalStone = 0;
					_items [i].isNewPet = true;
					oldList.Add (_items [i].pet.pid, new int[2] { 0, _items [i].pet.lv });
				}
			}
			//1是卡片，2是经验
			else if (_items [i].isPF)
			{
				if (oldList.ContainsKey (_items [i].pet.pid))
				{
					// Example: a stored record of {10, 0} and a fragment item with num 4 give
					// totalStone 14, which is stored back as {14, 0}, and isHeroPF is false
					// because the level is 0.
					_items [i].totalStone = oldList [_items [i].pet.pid] [0] + _items [i].cellData.num;
					oldList [_items [i].pet.pid] [0] = _items [i].totalStone;
					//将转为经验
					_items [i].isHeroPF = oldList [_items [i].pet.pid] [1] > 0;

				} else
				{
					_items [i].totalStone = _items [i].cellData.num;
					_items [i].isHeroPF = false;
					// The first fragment for an unknown pid starts the record with its own count
					// and level 0.
					oldList.Add (_items [i].pet.pid, new int[2] { _items [i].totalStone, 0});
				}
			}
			itemVOs.Add (_items [i]);
			oldListVO.Add (_items [i]);
		}
	}
	/// <summary>
	/// 开始下一颗展示
	/// </summary>
	public void onPlayNext()
	{
		CardAnimManager_TW.instance.playSound("ChouCardStart",false);

		oneHero2D.gameObject.SetActive (false);
		tenHero2D.gameObject.SetActive (false);
		tenHero2DEff.gameObject.SetActive (false);

		// With fewer than two items left, no new pair is started, so a trailing single item is not
		// played as a pair.
		if (itemVOs.Count < 2)
		{
			return;
		}
		itemA = itemVOs [0];
		itemB = itemVOs [1];
		itemVOs.RemoveAt (0);
		itemVOs.RemoveAt (0);
		// Resets the two-hero counter for the new pair.
		birthHeroNum = 0;

		//英雄+经验
		if ((itemA.isPet && !itemB.isPet) || (!itemA.isPet && itemB.isPet))
		{
			// Exactly one hero gives status 0, no hero gives 1 and two heroes give 2; onPlayAnim
			// maps these to oneHeroAnim, twoItemAnim and twoHeroAnim.
			status = 0;
		}
		//经验
		else if (!itemA.isPet && !itemB.isPet)
		{
			status = 1;
		}
		//英雄
		else if (itemA.isPet && itemB.isPet)
		{
			status = 2;
		}
		btns1.gameObject.SetActive (false);

		onPlayAnim();
	}
	/// <summary>
	/// 播放出生特效动画
	/// </summary>
	public void onPlayAnim()
	{
		//初始化动画状态
		oneHeroAnim.gameObject.SetActive (false);
		twoItemAnim.gameObject.SetActive (false);
		twoHeroAnim.gameObject.SetActive (false);
		if (status == 0)
		{
			oneHeroAnim.gameObject.SetActive (true);
		}
		else if(status == 1)
		{
			twoItemAnim.gameObject.SetActive (true);
		}
		else if(status == 2)
		{
			twoHeroAnim.gameObject.SetActive (true);
		}
	}
	/// <summary>
	/// 英雄出生动画
	/// </summary>
	public void birthHero(GameObject _parent = null)
	{
		nextHeroA (_parent, getHeroModel);
	}
	/// <summary>
	/// 展示卡片
	/// </summary>
	public void showCard()
	{
		oneHero2D.gameObject.SetActive (true);
		oneHero2D.setData(itemA, itemB, itemVOs);
		// Ten mode hides the result buttons and offers go-on instead. A single draw shows the
		// buttons, hides the again button for an evolution and removes skip.
		if (isTen)
		{
			btns1.gameObject.SetActive (false);
		}
		else
		{
			btns1.gameObject.SetActive (true);
			if (isEvolution)
			{
				btnAgain.gameObject.SetActive (false);
			}
			btn_skip.gameObject.SetActive (false);
		}
		if (isTen)
		{
			btn_goOn.gameObject.SetActive (true);
		}
	}
	/// <summary>
	/// test
	/// </summary>
	/// <param name="value">Value.</param>
	private void tweenValue(float value)
	{

	}

	/// <summary>
	/// 两个英雄出现
	/// </summary>
	public void birthHeroTwoHero()
	{
		btn_skip.gameObject.SetActive (isTen);
		// Called once per hero in a two-hero pair. birthHeroNum picks itemA first and itemB
		// second, and is reset in setData, onPlayNext (each new pair) and onClickSkip.
		if (birthHeroNum == 0 && itemA.isPet)
		{
			currPet = itemA;
			birthHeroNum++;
		}
		else if (birthHeroNum == 1 && itemB.isPet)
		{
			currPet = itemB;
			birthHeroNum++;
		}
		// If neither branch matched, currPet keeps the hero chosen by the previous call.
		print (currPet.pet.pid + currPet.pet.BasePet.name);
		PersonModel.CreatePersonModelDirect (currPet.pet, heroStandBirthTwoHer.transform,true, getHeroModel);
	}
	/// <summary>
	/// 特效展示
	/// </summary>
	public void showQualityEff()
	{
	}

	public void hideAllQualityEff()
	{
	}
	/// <summary>
	/// 英雄走开动画
	/// </summary>
	public void heroGo()
	{
		// Unity's bool conversion also treats an already destroyed model as absent.
		if (heroModel)
		{
			heroModel.StopPetWinSound ();
			Destroy (heroModel.gameObject);
		}
	}
	/// <summary>
	/// 隐藏back
	/// </summary>
	public void hideBtn()
	{
		// Resets the stand animator to its start state and hides every stand light.
		cardAnimCtrl.setStandAnimHero (CardAnimCtrl_TW.STATUS_GO_START);
		cardAnimCtrl.setStandLightHero (false, false, 1);
		btn_goOn.gameObject.SetActive (false);

	}

	public void heroIdle()
	{

	}



	private void aninComp(PersonModel p, Animator a)
	{
		// Once layer 0 is in the Win state, tutorial step 9 is advanced and the callback is
		// cleared so it does not fire again.
		if (a.GetCurrentAnimatorStateInfo ( 0 ).IsName("Win"))
		{
			Teach.StepNext (9);
			p.AnimationComplete = null;
		}
	}
	/// <summary>
	/// 再来一次
	/// </summary>
	public void onClickAgain()
	{
		if (againFunc != null)
		{
			againFunc ();
		}
	}
	/// <summary>
	/// 返回
	/// </summary>
	public void onClickBack()
	{
		if (CardAnimManager_TW.instance)
		{
			CardAnimManager_TW.instance.Close ();
		}
		if (closeCB != null)
		{
			closeCB ();
		}
	}
	/// <summary>
	/// 跳过动画点击
	/// </summary>
	public void onClickSkip()
	{
		birthHeroNum = 0;
		hideAllQualityEff ();
		MasterAudio.StopBus ("card");
		if (isTen)
		{
			btn_goOn.gameObject.SetActive (false);
			twoHeroAnim.gameObject.SetActive (false);
			twoItemAnim.gameObject.SetActive (false);
			oneHeroAnim.gameObject.SetActive (false);
			btns1.gameObject.SetActive (true);
			btn_skip.gameObject.SetActive (false);

			tenHero2D.gameObject.SetActive (true);
			// The summary receives oldListVO, so it lists every drawn item, including those
			// already shown in pairs.
			tenHero2D.setData (oldListVO);
			tenHero2DEff.gameObject.SetActive (true);
			cardAnimCtrl.skipAnimTenHero ();
			oneHero2D.gameObject.SetActive (false);

			cameraBack.gameObject.SetActive (true);
			canvasBack.gameObject.SetActive (true);
		}
		else
		{
			showCard ();
			heroGo ();
			// The back camera and canvas appear only for a hero-plus-item pair.
			if (status == 0)
			{
				cameraBack.gameObject.SetActive (true);
				canvasBack.gameObject.SetActive (true);
			}
			cardAnimCtrl.skipAnimOneHero ();
		}
	}
	/// <summary>
	/// 继续剧情
	/// </summary>
	public void onClickGoOn()
	{
		hideAllQualityEff ();
		MasterAudio.StopBus ("card");
		btn_goOn.gameObject.SetActive (false);
		// In ten mode, reaching the last pair leads to the summary. Otherwise the current model is
		// removed, the stand lights and animators are reset and the next pair starts.
		if (isTen && itemVOs.Count < 2)
		{
			onClickSkip ();
		}
		else
		{
			instance.oneHero2D.gameObject.SetActive (true);
			if (instance.heroModel)
			{
				instance.heroModel.StopPetWinSound ();
				Destroy (instance.heroModel.gameObject);
			}
			instance.heroModel = null;

			instance.cardAnimCtrl.setStandLightHero (false, false, 1);
			instance.cardAnimCtrl.playAgainHero ();
			onPlayNext ();
		}
	}
	/// <summary>
	/// 获得英雄的3d模型
	/// </summary>
	/// <param name="per">Per.</param>
	private void getHeroModule2(PersonModel per)
	{
		getHeroModel (per);
		// Keeps the model as heroModel but hides it.
		per.gameObject.SetActive (false);
	}
	private void nextHeroA(GameObject _parent, Action<PersonModel> _func)
	{
		btn_skip.gameObject.SetActive (isTen);
		// itemA is preferred. At least one item of the pair is expected to be a hero, otherwise
		// currPet stays as before.
		if (itemA.isPet)
		{
			currPet = itemA;
		}
		else if (itemB.isPet)
		{
			currPet = itemB;
		}
		print (currPet.pet.BasePet.id + currPet.pet.BasePet.name);
		PersonModel.CreatePersonModelDirect (currPet.pet, _parent == null ? heroStandBirth.transform : _parent.transform,true, _func);
	}

	private void getHeroModel(PersonModel per)
	{
		// Only one model is kept, so a previous one is destroyed before the new one replaces it.
		if (heroModel)
		{
			Destroy (heroModel.gameObject);
			heroModel = null;
		}
		heroModel = per;
		heroModel.transform.localScale = new Vector3 (1, 1, 1);
		heroModel.SetAction ("Idle", false);
		// The model and all its children move to the UI layer.
		heroModel.gameObject.layer = LayerMask.NameToLayer ("UI");
		heroModel.gameObject.SetLayerRecursively(heroModel.gameObject.layer);
	}
	/// <summary>
	/// 获取熟练度
	/// </summary>
	/// <returns>The grow.</returns>
	/// <param name="data">Data.</param>
	private string getGrow(User_pet data)
	{
		// Returned when base_grow has no row for the next grow level, or when its material has no
		// pf entry.
		string re = "1";
		User_pet old = data.Copy ();
		Base_grow growData = Singleton.Instance.DBH.SelectFirstDB<Base_grow>("base_grow",
			"`grow`=" + (data.grow + 1), string.Empty);
		if (growData != null)
		{
			old.grow++;
			// material is a comma-separated list of name:value entries; for "gold:100,pf:5" the
			// gold entry is skipped and "5" is returned. With several pf entries, the last one
			// wins.
			string[] grows = growData.material.ToArray (',', true, true);
			for (int i = 0; i < grows.Length; i++)
			{
				if (grows [i].Contains ("gold"))
				{
					continue;
				}
				else if (grows [i].Contains ("pf"))
				{
					re = grows [i].ToArray (':', true, true) [1];
				}
			}
		}
		return re;
	}

	private void softPass(List<CardPlayVO_TW> list)
	{
		// Bubble sort, ascending by quality. Swapping only when strictly greater keeps equal
		// qualities in their original order; for example, qualities [3, 1, 2] become [1, 2, 3].
		for (int j = 0; j < list.Count; j++)
		{
			for (int i = list.Count-1; i > j; i--)
			{
				if (list [i-1].quality > list [i].quality)
				{
					CardPlayVO_TW temp = list [i-1];
					list [i-1] = list [i];
					list [i] = temp;
				}
			}
		}
	}

	void OnDestroy()
	{
		// Clears the static instance and the callbacks, gives the main scene its audio back and
		// advances tutorial step 10.
		MasterAudio.StopBus ("card");
		closeCB = null;
		instance = null;
		//重置背景音乐
		if (MainController.instance)
		{
			MainController.instance.setAudio ();
		}
		Teach.StepNext (10);
	}
	/// <summary>
	/// Works on the static instance rather than on this object, and returns false when no instance
	/// exists. setData is called without a close callback, so closeCB is cleared and isEvolution is
	/// set to false.
	/// </summary>
	public bool chouAgain(List<CardPlayVO_TW> _pets, Action _againFunc)
	{
		if(instance)
		{
			MasterAudio.StopBus ("card");
			instance.oneHero2D.gameObject.SetActive (true);
			if (instance.heroModel)
			{
				instance.heroModel.StopPetWinSound ();
				Destroy (instance.heroModel.gameObject);
			}
			instance.heroModel = null;
			instance.cardAnimCtrl.setStandLightHero (false, false, 1);
			instance.cardAnimCtrl.playAgainHero ();
			instance.setData (_pets, _againFunc, false);
			return true;
		}
		return false;
	}
}
