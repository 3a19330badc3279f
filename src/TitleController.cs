/*
 * Drives a three-page title list (normal, special and flower). It rebuilds a pooled list of
 * TitleMessageCellVo entries from DataPort.title data, filters and sorts them for the page, and
 * feeds them to a TableView through delegates registered in Awake. UIAfterEnterState chooses the
 * page and then runs BaseDataInit, UIHeroUpdate and UIUpdateView; the tab buttons repeat that
 * chain through UpdateAll, and the equip replies go through dataFresh instead. _listMessageVo is
 * the shared state: BaseDataInit replaces it, the table reads it by row index, and each
 * TitleMessageCell shows one entry. On the special page a one-second repeating invoke refreshes
 * the cell title text.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine.UI;
using System;
using Viz.PoolManage;


public class TitleController : MonoBehaviour
{
	[SerializeField]
	protected TableView view = null;

	[SerializeField]
	protected Transform _playerContainer = null;

	[SerializeField]
	private TitleMessageCell cellRes = null;

	[SerializeField]
	private  Text[] txtProperty = null;

	[SerializeField]
	private Text textHeroName = null;
	
	[SerializeField] 
	private Image imgSpecialIcon = null;
	
	[SerializeField]
	private  GameObject containerHero = null;
	
	[SerializeField] 
	private  GameObject canDressTip = null;
	
	private GameObject titleEff = null;

	/// <summary>
	/// Stays true until the first UIUpdateView call with a value other than -2, so that first
	/// reload passes -2 and later ones pass -1.
	/// </summary>
	private bool isAwake = true;

	private bool isOpenProperty;


	[SerializeField]
	private  TipProperty panel_property = null;
	
	[SerializeField]
	private  PointerButton buttonAdd = null;
	
	private PersonModel person = null;
	private String _currentPage = null;
	private List<TitleMessageCellVo> _listMessageVo = null;
	/// <summary>
	/// Cells collected from under the table on the special page; UIUpdateFresh walks them every
	/// second.
	/// </summary>
	private TitleMessageCell[] _listMeesageCellVo = null;
	/// <summary>
	/// Recycles vo objects: ClearAllVo hands them back with ToPool before BaseDataInit pops fresh
	/// ones.
	/// </summary>
	private PoolManage<TitleMessageCellVo> poolvo;

	/// <summary>
	/// Table delegates are registered first so the view can query _listMessageVo. num caches the
	/// title-order count, which SortFunc uses as the number of genres to scan from 1000 upward.
	/// </summary>
	void Awake()
	{
		updataview();
		poolvo = new PoolManage<TitleMessageCellVo> (() => {
			return new TitleMessageCellVo();
		});
		num = DataPort.title.ListBaseTitleOrder.Count;
		DataPort.title.titleController = this;
	}

	void Start()
	{

	}

	

	protected void UIUpdatePlayerView()
	{
			// Clears the title on the user's role pet when DataPort.pet reports that this pet has
			// no title.
			User_pet userPetModelByTid = DataPort.pet.GetUserPetNoContainTid(DataPort.user.GetUser().role_tid);
			
			if(!DataPort.pet.IsPetHaveTitle(userPetModelByTid) ){
				userPetModelByTid.userTitle = null;
			}
	}

	/// <summary>
	/// On the first call this only creates the list. Later calls stop the special-page timer, call
	/// remove() on each vo, and return the vos to the pool.
	/// </summary>
	void ClearAllVo ()
	{
		if (IsInvoking ("UIUpdateFresh")) {
			CancelInvoke("UIUpdateFresh");
		}

		if (_listMessageVo == null) {
			_listMessageVo = new List<TitleMessageCellVo> ();
		} else {
			_listMessageVo.ForEach((d) => {
				d.remove();
			});
			_listMessageVo.Clear ();
			poolvo.ToPool ();
		}
	}

	/// <summary>
	/// Makes one vo per base title and applies the user's progress through dataSet. dataSet also
	/// sets isOpen across a whole genre, so it runs on the full list before the page filter narrows
	/// it.
	/// </summary>
	void BaseDataInit ()
	{
		ClearAllVo ();

		List<Base_title> listBaseTitle = DataPort.title.GetBaseTitle;
		int _length = listBaseTitle.Count;
		for (int i = 0; i < _length; i++) {
			Base_title bt = listBaseTitle [i];
			var mo = poolvo.Pop ();
			mo.setBaseDataFromBaseTitle (bt);
			_listMessageVo.Add (mo);
		}

		List<User_title> listUtd = DataPort.title.user_title_manager.ListUserTitleData;
		foreach (User_title ud in listUtd) {
			dataSet (ud);
		}

		// Special page keeps type 1 vos. The user title with tid 18 is passed on only while its
		// status is 1; otherwise it is removed before GetLastSpecial1002Title ranks the genre 1002
		// titles.
		if (_currentPage == TitleConst.PAGE_SPECIAL) {
			_listMessageVo = _listMessageVo.FindAll ((d) => {
				return d.type == GetType(_currentPage);
			});

			User_title u18 = listUtd.Find ((d) => {
				return d.tid == 18;
			});

			List<User_title> tempList;

			if (u18 != null) {
				if (u18.status == 1) {
					tempList = listUtd;
				} else {
					tempList = listUtd.FindAll ((d) => {
						return !(d.tid == 18);
					});
				}
			} else {
				tempList = listUtd.FindAll ((d) => {
					return !(d.tid == 18);
				});
			}

			listUserTitle1002 = GetLastSpecial1002Title (tempList);

			_listMessageVo = _listMessageVo.FindAll (SpecialTitleHandler);

			// One-second countdown refresh; ClearAllVo and OnDestroy cancel it.
			InvokeRepeating ("UIUpdateFresh", 1f, 1f);	

		} 
		else if (_currentPage == TitleConst.PAGE_NORMAL) {
			
			// Normal page keeps type 0 vos whose id appears in the group that
			// GetLastTitleAndNextTitleGroup returns for argument 0.
			_listMessageVo = _listMessageVo.FindAll ((d) => {
				return d.type == GetType(_currentPage);
			});

			List<User_title> listNormal = DataPort.title.GetLastTitleAndNextTitleGroup(DataPort.title.user_title_manager.ListUserTitleData,0);
			_listMessageVo = _listMessageVo.FindAll ((d) => {
				return listNormal.FindIndex((User_title dd)=>{
					return d.id == dd.tid;
				}) != -1;
			});

		} 
		else if (_currentPage == TitleConst.PAGE_FLOWER) {

			// Flower page keeps only vos that match a user title whose base type is 2, so the
			// match itself does the type filtering.
			List<User_title> listFlower = new List<User_title> ();
			foreach (User_title ud in listUtd) {
				if (ud.baseTitle.type == 2) {
					listFlower.Add (ud);
				}
			}

			_listMessageVo = _listMessageVo.FindAll ((d) => {
				int index = listFlower.FindIndex((u)=>{
					return u.baseTitle.id == d.id;
				});
				return index != -1;
			});
		}

		// Runs last because SortFunc refills the list in place.
		SortFunc (_listMessageVo,_currentPage);
	}

	/// <summary>
	/// Keeps a vo when it is outside genre 1002 and not type 2. A genre 1002 vo is kept when
	/// listUserTitle1002 lists it or when it ends its chain (nextId 0). Example: a genre 1002 vo
	/// with nextId 5 that is not listed is dropped.
	/// </summary>
	private bool SpecialTitleHandler (TitleMessageCellVo d) {
		bool f1 = d.bt.genre != 1002 && d.bt.type != 2;
		bool f2 = d.bt.genre == 1002 && (listUserTitle1002.FindIndex ((dd) => {
			return dd.tid == d.bt.id;
		}) != -1);
		bool f3 = d.bt.genre == 1002 && d.bt.nextId == 0;
		 
		return f1 || f2 || f3;
	}
	/// <summary>
	/// Sorts the genre 1002 user titles by base sort, highest first, and keeps the top one; when
	/// that top one has status 0, the next one is kept too. Example: sorts 3, 2, 1 with status 0 on
	/// the top title return the titles with sort 3 and 2. With two or more entries and a top status
	/// other than 0 or 1, the result is empty.
	/// </summary>
	private List<User_title> GetLastSpecial1002Title (List<User_title> utd) {
		
		List<User_title> tempList = new List<User_title> ();
		
		List<User_title> listLast = utd.FindAll ((d) => {
			return d.baseTitle.genre == 1002;
		});

		listLast.Sort ((User_title x, User_title y) => {
			return (x.baseTitle.sort - y.baseTitle.sort) * -1;
		});

		if (listLast.Count >= 2) {
			if (listLast [0].status == 1) {
				tempList.Add (listLast [0]);
			} else if (listLast [0].status == 0) {
				tempList.Add (listLast [0]);
				tempList.Add (listLast [1]);
			}
		} else if (listLast.Count == 1) {
			tempList.Add (listLast [0]);
		}
		return tempList;
	}
	/// <summary>
	/// Maps a page name to a title type: normal gives 0, special 1, flower 2, and any other name
	/// gives 0.
	/// </summary>
	private int GetType (string value) {
		 
		switch (value) {
		case TitleConst.PAGE_NORMAL:
			return 0;
		//特殊标题
		case TitleConst.PAGE_SPECIAL:
			return 1;
		//鲜花标题
		case TitleConst.PAGE_FLOWER:
			return 2;
		default:
			return 0;
		}

	}

	void dataSet(User_title data){
		setCount (_listMessageVo, data);
	}

	/// <summary>
	/// Copies the matching user title into its vo and sets isEquip when that tid is the user's
	/// equipped tid. The later branches set count and isOpen from the status and order pair; a user
	/// title with no matching vo changes nothing.
	/// </summary>
	public void setCount (List<TitleMessageCellVo> list,User_title utd) {
		TitleMessageCellVo vo = list.Find((d)=>{
			return d.id == utd.tid;
		});

		if (vo != null) {
			vo.setData(utd);

			int tid = DataPort.user.GetUser().tid;
			if(utd.tid == tid){
				vo.isEquip = true;
			}
			else{
				vo.isEquip = false;
			}
			
			// Example: num 3 gives count 3, while num 1 with totalCount 10 gives count 10, so an
			// unlocked title shows a full bar.
			if (utd.status == 1 && vo.order == 1) {
				if(vo.num > 1){
					vo.count = vo.num;
				}
				else{
					vo.count = vo.totalCount;
				}
				vo.isOpen = 1;
			} else if(utd.status == 0 && vo.order == 1){
				vo.count = setCountData(vo,utd.progress);

				// Opens every vo in the genre whose sort is at or below this one. Higher ones stay
				// open if an earlier dataSet call opened them; otherwise they are set to 0.
				List<TitleMessageCellVo> listVoInSameGroup = list.FindAll((d)=>{
					return vo.genre == d.genre;
				});

				foreach(TitleMessageCellVo ce in listVoInSameGroup){
					if(ce.sort > vo.sort){
						if(ce.isOpen != 1){
							ce.isOpen = 0;
						}

					}
					else{
						ce.isOpen = 1;
					}
				}
				

			}else if(utd.status == 1 && vo.order == -1){
				if(vo.num > 1){
					vo.count = vo.num;
				}
				else{
					vo.count = vo.totalCount;
				}
				vo.isOpen = 1;
			}else if(utd.status == 0 && vo.order == -1 && vo.num == 1){
				List<TitleMessageCellVo> listVoInSameGroup = list.FindAll((d)=>{
					return vo.genre == d.genre;
				});
				
				foreach(TitleMessageCellVo ce in listVoInSameGroup){
					if(ce.sort > vo.sort){
						if(ce.isOpen != 1){
							ce.isOpen = 0;
						}
						
					}
					else{
						ce.isOpen = 1;
					}
				}
			}
		}
	}

	/// <summary>
	/// Genre 1002 counts the user's vip, 1006 the user's social value, and 1005 the owned pets
	/// minus one; every other genre returns the given progress. The pet list is cached on first use
	/// and cleared only in OnDestroy, so later calls reuse that first set.
	/// </summary>
	private int setCountData(TitleMessageCellVo vo,int progress){
		int count = progress;

		switch (vo.genre) {
		case 1000:
			return count;
		case 1001:
			return count;
		case 1002:
			return DataPort.user.GetUser().vip;
		case 1003:
			return count;
		case 1004:
			return count;
		case 1005:

			if(listUserPet == null){
				listUserPet = DataPort.pet.GetAllUserPet().FindAll((d)=>{
					return DataPort.pet.IsPetUserHave(d);
				});
			}

			return listUserPet.Count - 1;
		case 1006:
			return DataPort.user.GetUser().social;
		default:
			return count;
		}
	}

	/// <summary>
	/// Runs every second and once after each view update. Outside the special page it does nothing,
	/// and it only touches cells already collected in _listMeesageCellVo.
	/// </summary>
	void UIUpdateFresh () {
		
		if(_currentPage != TitleConst.PAGE_SPECIAL){
			return;
		}

		if(_listMeesageCellVo != null){
			foreach(TitleMessageCell t in _listMeesageCellVo){
				t.UpdateUITitle();
			}
		}
	}
	
	/// <summary>
	/// The panel is filled from GetOwnUserProperty(0), wrapped in a new TipPropertyVo.
	/// </summary>
	public void UpdateUITextProperty(Property prop){
		
		Property temp = DataPort.title.GetOwnUserProperty(0);

		TipPropertyVo vo = new TipPropertyVo();
		vo.propData = temp;
		panel_property.Data = vo;
	}

	/// <summary>
	/// Builds the output genre by genre, from 1000 to 1000 + num - 1. Each group is sorted by sort
	/// times its orderfunc, so sorts 1, 3, 2 with orderfunc -1 come out 3, 2, 1. Vos whose genre is
	/// outside that range are dropped. The list is then split by completion, and a page name
	/// matching no branch leaves the list empty.
	/// </summary>
	void SortFunc (List<TitleMessageCellVo> list,string titleType) {
		int genreid;

		List<TitleMessageCellVo> temp = new List<TitleMessageCellVo> ();

		for (int i = 0; i < num; i++) {
			genreid = 1000 + i;
			List<TitleMessageCellVo> listGenre = list.FindAll((d)=>{
				return d.genre == genreid;
			});
			if(listGenre.Count == 0){
				continue;
			}
			Base_title_order baseTitleOrder = DataPort.title.ListBaseTitleOrder.Find((d)=>{
				return d.genre == genreid;
			});
			
			listGenre.Sort ((d1,d2) => {
				return (d1.sort - d2.sort)*baseTitleOrder.orderfunc;
			});
			
			temp.AddRange (listGenre);
		}
		
		list.Clear ();
		// Normal lists incomplete entries first. Special lists completed entries first. Flower
		// lists incomplete entries first, then completed ones by sort descending across all
		// genres.
		if (titleType == TitleConst.PAGE_NORMAL) {
			list.AddRange (temp.FindAll ((d) => {
				return !d.isComplete ();
			}));
			list.AddRange (temp.FindAll ((d) => {
				return d.isComplete ();
			}));
		} else if (titleType == TitleConst.PAGE_SPECIAL) {
			list.AddRange (temp.FindAll ((d) => {
				return d.isComplete ();
			}));
			list.AddRange (temp.FindAll ((d) => {
				return !d.isComplete ();
			}));
		} else if (titleType == TitleConst.PAGE_FLOWER) {
			//特殊处理需求
			list.AddRange (temp.FindAll ((d) => {
				return !d.isComplete ();
			}));
			List<TitleMessageCellVo> completeT = temp.FindAll ((d) => {
				return d.isComplete ();
			});
			completeT.Sort ((x,y) => {
				return y.sort -x.sort;
			});
			list.AddRange (completeT);
		}
	}

	/// <summary>
	/// A value of -2 always reloads with -2; other values reload with -2 only on the first call
	/// after Awake and with -1 after that. The timer text, property panel and dress-up tip are then
	/// refreshed.
	/// </summary>
	protected void UIUpdateView (int value = 0) {

		UpdateUIView ();

		if (value == -2) {
			view.ReloadData (-2,false);
		} else {
			if (isAwake) {
				isAwake = false;
				view.ReloadData (-2,false);
			} else {
				view.ReloadData (-1,false);
			}
		}
		UIUpdateFresh ();
		UpdateUITextProperty (DataPort.title.GetOwnUserProperty(0));
		UpdateUICanDressUpTip ();
	}

	[SerializeField] 
	private  GameObject flowerPanel = null;

	[SerializeField] 
	private  Text txtFlowerNum = null;

	[SerializeField] 
	private  RectTransform transformView = null;

	private void UpdateUIView () {

		// Shows the user's social value in N0 format, grouped digits and no decimals, and passes
		// 82 to SetTop to make room for the flower panel; other pages hide the panel and pass 0.
		if(_currentPage == TitleConst.PAGE_FLOWER){
			flowerPanel.SetActive (true);
			txtFlowerNum.text = DataPort.user.GetUser ().social.ToString ("N0");
			transformView.SetTop (82);
		}
		else{
			flowerPanel.SetActive (false);
			transformView.SetTop (0);
		}
	}

	/// <summary>
	/// Shows the tip when the user owns at least one status 1 title of base type 1 and the equipped
	/// tid is not among them. It is hidden when there are none or when one of them is equipped.
	/// </summary>
	private void UpdateUICanDressUpTip () {

		List<User_title> listCanDressUp = DataPort.title.user_title_manager.ListUserTitleData.FindAll((d)=>{
			return d.status == 1;
		});

		List<Base_title> lbt = DataPort.title.GetBaseTitle.FindAll((d)=>{
			return d.type == 1;
		});

		listCanDressUp = listCanDressUp.FindAll((d)=>{
			Base_title temp = lbt.Find((dd)=>{
				return dd.id == d.tid;
			});
			if(temp != null){
				return true;
			}
			return false;
		});

		if(listCanDressUp.Count == 0){
			canDressTip.SetActive(false);
			return;
		}

		int tid = DataPort.user.GetUser().tid;

		int pos = listCanDressUp.FindIndex((d)=>{
			return d.tid == tid;
		});

		canDressTip.SetActive(pos != -1 ? false : true);

	}

	void Update()
	{

	}

	/// <summary>
	/// Cancels the repeating refresh before tearing down the lists it reads, then calls remove() on
	/// the listed vos and on both pool partitions, Each with true and then false.
	/// </summary>
	void OnDestroy () {
		CancelInvoke ("UIUpdateFresh");
		
		if(_listMessageVo != null){
			_listMessageVo.ForEach ((d) => {
				d.remove ();
			});
			_listMessageVo.Clear ();
		}
		_listMessageVo = null;

		if (poolvo != null) {
			poolvo.Each (true, (d) => {
				d.remove();
			});
			poolvo.Each (false, (d) => {
				d.remove();
			});
		}
		poolvo = null;


		Destroy (titleEff);


		if(listUserPet != null){
			listUserPet.Clear();
		}
		listUserPet = null;

		DataPort.title.remove ();
	}

	/// <summary>
	/// Row count comes from _listMessageVo and each row is CELL_HEIGHT (167) tall. Each row reuses
	/// a dequeued cell or instantiates cellRes.
	/// </summary>
	private void updataview () {

		view.delegateNumberOfCells = (t) => {
			return _listMessageVo.Count;	
		}; 	

		view.delegateSizeOfIndex = (TableView t, int i) => {
		
			return TitleConst.CELL_HEIGHT;
		
		};

		view.delegateTransformOfIndex = (TableView t, int i) => {
			
			RectTransform rect = t.DequeueReusabelCell (i);
			
			TitleMessageCell o;
			if (rect == null) {

				o = Instantiate(cellRes);
				rect = o.GetComponent<RectTransform>();

			} else {
			
				o = rect.GetComponent<TitleMessageCell>();
			}

			// Setting vo runs the cell's Init, which redraws the cell for this entry.
			o.vo = _listMessageVo [i];
			
			// Dress callbacks are attached only for unlocked type 1 entries.
			if(o.vo.status == 1 && o.vo.type == 1){
				o.actionClickDressDown = OnClickDressDown;
				o.actionClickDressUp = OnClickDressUp;
			}

			if(_currentPage == TitleConst.PAGE_SPECIAL){
				// Recollects all child cells, inactive ones included, for the per-second refresh.
				_listMeesageCellVo = view.GetComponentsInChildren<TitleMessageCell>(true);
			}
			
			return rect;
		};
	}

	public void OnClickBtnNormalTitle () {

		// Each tab rebuilds only when the page actually changes.
		if(_currentPage != TitleConst.PAGE_NORMAL){
			_currentPage = TitleConst.PAGE_NORMAL;
			UpdateAll();
		}
	}

	public void OnClickBtnSpecialTitle () {
	
		if(_currentPage != TitleConst.PAGE_SPECIAL){
			_currentPage = TitleConst.PAGE_SPECIAL;
			UpdateAll();
		}
	}

	public void OnClickBtnFlowerTitle () {
		
		if(_currentPage != TitleConst.PAGE_FLOWER){
			_currentPage = TitleConst.PAGE_FLOWER;
			UpdateAll();

			// Marks the flower tab as seen in redMessage, then refreshes the red-dot chain.
			DataPort.redMessage.onUpdateTitleRec("menu/title/flower",0);

			UpdateRedMessage();
		}
	}

	/// <summary>
	/// Refreshes the red-dot markers from the flower tab path up through its parent paths to role.
	/// </summary>
	private void UpdateRedMessage () {
		DataPort.redMessage.UpdateMessageByName ("menu/title/flower", null);
		DataPort.redMessage.UpdateMessageByName ("menu/title", null);
		DataPort.redMessage.UpdateMessageByName ("role/property/title", null);
		DataPort.redMessage.UpdateMessageByName ("role/property", null);
		DataPort.redMessage.UpdateMessageByName ("role", null);
	}

	public void OnClickOpenSocial () {
		
		MainController.CloseUI ("title", false);
		
		MainController.OpenUI ("Social");
	}

	/// <summary>
	/// UIHeroUpdate and the table both read the list that BaseDataInit just rebuilt, so
	/// BaseDataInit must run first.
	/// </summary>
	void UpdateAll () {
		BaseDataInit ();
		UIHeroUpdate ();
		UIUpdateView (0);
	}

	/// <summary>
	/// Looks up the equipped title only when it is on the current page's list. Normal and flower
	/// pages need that title to show the hero, while special needs only the equipped tid among the
	/// user's titles. When a title is found, its icon loads and the name sits at y 22.8 for ids
	/// 1002 and up outside the flower page, otherwise at 49.
	/// </summary>
	void UIHeroUpdate () {

		Base_title bt = null;
		if(_listMessageVo != null){
			int tid = DataPort.user.GetUser().tid;


			int index = _listMessageVo.FindIndex((d)=>{
				return d.id == tid;
			});

			if(index != -1){
				bt = DataPort.title.GetBaseTitle.Find((d)=>{
					return d.id == tid;
				});
			}

		}
		
		string n = "";
		
		if (bt != null) {
			n = bt.name;
		}

		
		bool active = false;
		if(_currentPage == TitleConst.PAGE_NORMAL){
			if(bt != null){
				active = true;
			}
			textHeroName.text = n;
		}
		else if(_currentPage == TitleConst.PAGE_SPECIAL){
			int tid = DataPort.user.GetUser().tid;
			int pos = DataPort.title.user_title_manager.ListUserTitleData.FindIndex((d)=>{
				return d.tid == tid;
			});
			if(pos != -1){
				active = true;
			}
		}else if(_currentPage == TitleConst.PAGE_FLOWER){
			if(bt != null){
				active = true;
			}
			textHeroName.text = n;
		}
		containerHero.SetActive(active);
		
		if (bt != null) {
			
			ResourceLoadManager.DownLoadAndGetTitleImg(bt.icon,imgSpecialIcon,false);
			
			if (bt.id >= 1002 && _currentPage != TitleConst.PAGE_FLOWER) {
				textHeroName.transform.localPosition = new Vector3(-100f, 22.8f, 0f);
			}
			else{
				textHeroName.transform.localPosition = new Vector3(-100f, 49f, 0f);
			}
		}
	}

	/// <summary>
	/// Sends Title.EquipTitle with equip 1. The reply refreshes equip data, reapplies user titles
	/// on the special page, redraws the hero and reloads the table with -2.
	/// </summary>
	public void OnClickDressUp (TitleMessageCellVo vo) {
		JsonData _param = new JsonData();
		_param["tid"] = vo.id;
		_param["equip"] = 1;

		//change hero title
		
		SocketController.api ("Title.EquipTitle", _param, (JsonData _backData) => {

			DataPort.title.UpdateEquipTitle();
			dataFresh();
			UIHeroUpdate ();
			UIUpdateView (-2);
		}, true);
	}

	/// <summary>
	/// Reapplies user titles to the existing vos without rebuilding or refiltering, and only on the
	/// special page.
	/// </summary>
	void dataFresh () {
		if(_currentPage == TitleConst.PAGE_SPECIAL){
			List<User_title> listUtd = DataPort.title.user_title_manager.ListUserTitleData;
			foreach (User_title ud in listUtd) {
				dataSet (ud);
			}
		}
	}

	/// <summary>
	/// Same request with equip 0, which removes the title.
	/// </summary>
	public void OnClickDressDown (TitleMessageCellVo vo) {
		JsonData _param = new JsonData();
		_param["tid"] = vo.id;
		_param["equip"] = 0;

		//change hero title
		SocketController.api ("Title.EquipTitle", _param, (JsonData _backData) => {

			DataPort.title.UpdateEquipTitle();
			dataFresh();
			UIHeroUpdate ();
			UIUpdateView (-2);
		}, true);
	}

	public void OnClickClose () {
		MainController.CloseUI ("title", false);
	}

//--------------page lifecycle----------------------

	public void UIAfterEnterState () {

		// The page comes from the pipeline entry "title" when one is set; otherwise it falls back
		// to normal.
		String from = (String)UIViewPipeline.Get ("title", false);
		if (from != null) {
			_currentPage = from;
		} else {
			_currentPage = TitleConst.PAGE_NORMAL;
		}

		UpdateTabController();

		UISettingButtonAdd();

		UIUpdatePlayerView();

		// The rebuild order matches UpdateAll, after the tab, button and pet setup.
		BaseDataInit ();

		UIHeroUpdate ();

		UIUpdateView ();

		UpdateRedMessage ();

	}

	/// <summary>
	/// An unknown page name leaves the tabs unchanged.
	/// </summary>
	private void UpdateTabController () {

		switch (_currentPage) {
		case TitleConst.PAGE_NORMAL:
			tabController.OnSwitchTab(0);
			break;
		case TitleConst.PAGE_SPECIAL:
			tabController.OnSwitchTab(1);
			break;
		case TitleConst.PAGE_FLOWER:
			tabController.OnSwitchTab(2);
			break;
		}
	}

	/// <summary>
	/// Each handler is hooked only when it is still null. Press shows the property panel and
	/// release hides it.
	/// </summary>
	private void UISettingButtonAdd () {
		
		if (buttonAdd.OnBeginPointerDownEvent == null) {
			buttonAdd.OnBeginPointerDownEvent = () => {
				this.OnPropertyVisible (true);
			};
		}
		
		if (buttonAdd.OnEndPointerDownEvent == null) {
			buttonAdd.OnEndPointerDownEvent = () => {
				this.OnPropertyVisible (false);

			};
		}
	}

	public void UIBeforeLeaveState () {

	}
	
	public void OnPropertyVisible(bool value){
		if(value){
			panel_property.setDirection(1);
		}
		else{
			panel_property.setDirection(-1);
		}
	}
	
	[SerializeField]
	private  TabController tabController = null;

	/// <summary>
	/// Owned pets cached by setCountData for genre 1005.
	/// </summary>
	private List<User_pet> listUserPet = null;

	/// <summary>
	/// Genre 1002 user titles picked by GetLastSpecial1002Title and read by SpecialTitleHandler.
	/// </summary>
	private List<User_title> listUserTitle1002 = null;

	private int num = 0;
	
}
/// <summary>
/// Page names here are the values held in _currentPage and matched in the switches.
/// </summary>
public class TitleConst {
	public const float FRESH_TIME = 1f;
	public const float REPEAT_TIME = 1f;
	
	public const float CELL_HEIGHT = 167f;
	
	public const string PAGE_NORMAL = "normal";
	public const string PAGE_SPECIAL = "special";
	public const string PAGE_FLOWER = "flower";
	
	public const int RIDE_NON = 65;
	public const int RIDE = 50;
}
