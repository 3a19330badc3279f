/*
 * Shows a leaderboard of three kinds (fight, pk and lv) with the player's own row under it.
 * beforeEnter reads the kind to open from UIViewPipeline. Init turns that kind into a tab number
 * and calls selectTab, which stores the kind and asks the server through GetData. ServerCb turns
 * the reply into RankingVo rows, hands them to the inherited table and calls ViewMine for the
 * player's row. OnUpdateCell fills each visible row, and tapping a row opens that user's info tip
 * through OnSelectCell.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Rank{
	/// <summary>
	/// dataList and tbView, used below, come from DataListController; OnUpdateCell is the base
	/// class's per-row hook.
	/// </summary>
	public class Ranking : DataListController<RankingVo>{

		[SerializeField]private Text txtRank;
		
		[SerializeField]private Text txtLv;
		[SerializeField]private Text txtName;
		[SerializeField]private Text txtFight;

		[SerializeField]private Button togFight;
		[SerializeField]private Button togPk;
		[SerializeField]private Button togLv;

		[SerializeField]private TabController tabController;
		
		/// <summary>
		/// 正在看的榜单
		/// </summary>
		private RankType type;
		
		/// <summary>
		/// 数据
		/// </summary>
		private List<RankingVo> listData;

		private List<RankingCell> listCell;
		private PoolManage<RankingCell> pool;
		private RankingVo selectData;
		private int myRank = 0,myLp = -1;
		/// <summary>
		/// 进入时要看的榜单
		/// </summary>
		private RankType _enter_from;
		private Transform thisT;
		
		protected override void Awake(){
			base.Awake();
			thisT = this.transform;
		}
		/// <summary>
		/// 控制显示
		/// </summary>
		/// <param name="cell">显示对象的预设</param>
		/// <param name="i">显示第几个数据</param>
		protected override void OnUpdateCell(RectTransform cell, int i){
			RankingCell _cell = cell.GetComponent<RankingCell>();
			// The shown rank is the row index plus one, so index 0 is rank 1.
			_cell.SetData(dataList[i], i+1, OnSelectCell);

		}		
		/// <summary>
		/// 设置要看的榜单
		/// </summary>
		/// <param name="_type">Type.</param>
		 public void Open(RankType _type){
			this.type = _type;
		 }
        bool isAwake = true;
		public void beforeEnter(){
			if(UIViewPipeline.Get("Ranking") != null){
				// If the pipeline holds nothing, _enter_from keeps its last value, which is the
				// enum default on first entry. The stored object is unboxed here, so anything
				// other than a boxed RankType or its underlying integer makes the cast throw.
				_enter_from = (RankType)UIViewPipeline.Get("Ranking");
			}
			Open(_enter_from);

			this.Init();
		}
		
		/// <summary>
		/// 从服务器获取数据
		/// </summary>
		private void Init(){
			// selectTab counts tabs from 1 while the tab controller gets the raw enum value, hence
			// the +1 here.
			selectTab((int)type+1);
			tabController.OnSwitchTab((int)type);
		}
		
		/// <summary>
		/// 当销毁对象的时候
		/// </summary>
		private void OnDestroy(){
			//销毁对象池的 物体
			if(pool != null){
				pool.Each(false,	(RankingCell item)=>{
					GameObject.Destroy(item.gameObject);
				});
				pool.Each(true, (RankingCell item)=>{
					GameObject.Destroy(item.gameObject);
				});
			}
		}

		/// <summary>
		/// 选中跳转
		/// </summary>
		private void OnSelectCell(RankingVo d){
			selectData = d;
			// Only the tapped row's uid, turned into a string, goes into the tip request.
			TipUserInfoVo vo = new TipUserInfoVo();
			vo.uid = d.uid.ToString();
			DataPort.tip.ViewUserInfo(vo);
		}
		/// <summary>
		/// 切换排行榜tab
		/// </summary>
		/// <param name="_type">Type.</param>
		public void selectTab(int _type){
			if(_type == 1){ //战力
				this.type = RankType.Fight;
			}else if(_type == 2){ //竞技
				this.type = RankType.Pk;
			}else if(_type == 3){ //等级
				this.type = RankType.Lv;
			}
			// Any other number leaves type unchanged and still requests that board again.
			this.GetData();
		}
		
		
		private void GetData(){
			LitJson.JsonData dt = new LitJson.JsonData();
			dt["type"] = type.ToString();
			// The board is named by the enum's name, e.g. RankType.Pk sends "Pk"; the reply is
			// handled in ServerCb.
			SocketController.api("Ranking.getRanking", dt, ServerCb,true);
		}
		
		private void ServerCb(LitJson.JsonData data){
			listData = new List<RankingVo>();
			RankingVo vo;
			// The reply must hold a ranking array. Each entry becomes one RankingVo in server
			// order, and that order is the displayed rank.
			for(var i=0;i<data["ranking"].Count;i++){
				vo = new RankingVo();
				vo.SetDataForUser(data["ranking"][i]);
				listData.Add(vo);
			}
			if(listData.Count==0){
				// An empty list still goes on to reload the table, which then shows no rows.
				DataPort.tip.ViewSys(Language.Get(36004),false);
			}
			if(((IDictionary)data).Contains("myRank")){ //判断有没有这个属性
				if(data["myRank"] != null){ //判断是非是空值
					// myRank keeps its previous value when the key is missing or null; this uses
					// LitJson's explicit int conversion.
					myRank = (int)data["myRank"];
				}
			}
			
			dataList = listData;
			
			if(isAwake){
				isAwake = false;
				// The first reply for this instance reloads with -2 and later replies use the
				// default argument; isAwake is never set back.
				tbView.ReloadData(-2);
			}else{
				tbView.ReloadData();
			}
			
			//刷新自己的显示
			this.ViewMine();
		}
		
		/// <summary>
		/// 刷新自己在榜单中的显示
		/// </summary>
		private void ViewMine(){
			// Pk and Lv boards both show User_pet.UserLadderPower; only the Fight board shows the
			// user's fight value.
			txtFight.text = Language.Get(36005)+ (type==RankType.Fight? DataPort.user.data.fight.ToString(): User_pet.UserLadderPower.ToString());
			txtLv.text = Language.Get(36006) + DataPort.user.data.lv.ToString();
			txtName.text = DataPort.user.data.name;
			txtRank.text = myRank.ToString();
		}
		
		public void OnClickClose(){
			MainController.CloseUI("Ranking");
		}
		
	}
}
