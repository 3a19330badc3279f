/*
 * Lists the possible drops of a turntable, grouped by quality with the highest first, in a
 * recycling TableView. BeforeShow takes the pipeline data as a comma-separated award string, and
 * Start turns it into rows and reloads the table. The table delegates then size, identify and fill
 * each row from listViewVo. Each quality yields a title row followed by a content row, and the
 * content row lays its items out in a grid of child cells that are reused and trimmed between
 * fills.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TurnDisc;
using LitJson;

public class TurnDiscList : UIViewController<object>
{

	[SerializeField]
	private TableView tableView;

	[SerializeField]
	private Transform prefabTitle;

    [SerializeField]
    private Transform prefabInfo;

 	/// <summary>
 	/// Set in Awake and cleared in OnDestroy, giving static access to the open list.
 	/// </summary>
 	public static TurnDiscList instances;

 	/// <summary>
 	/// 存放viewList
 	/// </summary>
 	private List<TurnDiscListCell_VO> listViewVo;

 	private List<Base_monster_copy> listCopy = null;

 	/// <summary>
 	/// 掉落奖赏列表
 	/// </summary>
 	private List<CommonCellData> listAward = null;

 	private int currNum = 1;

	private void Start(){

		 updataUI();
		 tableView.ReloadData();
	}

	protected override void Awake()
	{
		instances = this;
		// The prefabs serve only as templates; each clone is activated when it is created.
		prefabTitle.gameObject.SetActive(false);
	    prefabInfo.gameObject.SetActive(false);
		tableView.delegateNumberOfCells		= (numberOfCellsInTableView);
		tableView.delegateSizeOfIndex		= (sizeOfCellAtIndex);
		tableView.delegateIdentifierOfIndex	= (identifierOfRowAtIndex);
		tableView.delegateTransformOfIndex	= (transformOfCellAtIndex);
	}


	public void BeforeShow()
	{
        data = (string)GetPinelineData();
	}

	private void updataUI(){

		if(data == null){

			return;
		}

		if(data.GetType() != typeof(string)){

			return;
		}

		if(listAward == null){

			listAward = new List<CommonCellData>();
		
		}else{
            
			listAward.Clear();
		}

        // Only the first '|' part of each entry is used. Its first ':' field is the key for
        // dropping duplicates, so the first entry for each key wins.
        string[] awardsz = ((string)data).ToArray(',',true,true);

		string[] award;

		string str = string.Empty;

		List<string> tempList = new List<string>();

		for(int i = 0 ; i < awardsz.Length ; i++){

            award = awardsz[i].ToArray('|',true,true);

			str = award[0].ToArray(':',true,true)[0];

			if(tempList.IndexOf(str) != -1){

				continue;
			}

			tempList.Add(str);

			listAward.Add(new CommonCellData(award[0],0));
		}

        var dictAward = new Dictionary<int, List<CommonCellData>>();

        for(int i = 0 ; i < listAward.Count ; i++){
            if (dictAward.ContainsKey (listAward[i].quality))            
            {                
                dictAward[listAward[i].quality].Add (listAward[i]);
            }                        
            else
            {
                var data = new List<CommonCellData>();
                data.Add (listAward[i]);
                dictAward.Add (listAward[i].quality, data);
            }
        }

        listViewVo = new List<TurnDiscListCell_VO> ();
        // Rebuilt from the keys sorted high to low. Rows are then appended in this dictionary's
        // key order: one title row and one content row per quality.
        dictAward = dictAward.OrderByDescending (p => p.Key).ToDictionary (p => p.Key, o => o.Value);

        foreach (var key in dictAward.Keys)
        {
            listViewVo.Add  ( new TurnDiscListCell_VO (1, null, key) );
            listViewVo.Add  ( new TurnDiscListCell_VO (2, dictAward [key], key) );
        }
    }
    
    public void onClickClose(){
		MainController.CloseUIToView("TurnDiscList",true,true,false);
	}

	void OnDestroy(){
		instances = null;
	}

	#region ==================== TableView Index setting ==================
	int numberOfCellsInTableView(TableView table)
	{
		return listViewVo.Count;
	}

	float sizeOfCellAtIndex(TableView table,int index)
	{
		return listViewVo[index].height;
	}

	string identifierOfRowAtIndex(TableView table,int index)
	{
		// Identifiers differ by row type so that title rows and content rows are recycled
		// separately.
		return "M_Cell"+listViewVo[index].typeOf;
	}

	RectTransform transformOfCellAtIndex(TableView table,int index)
	{
		// A recycled row is reused as it is; a new row is cloned from the prefab for its type and
		// activated.
		RectTransform rect = table.DequeueReusabelCell(index);

		int type = listViewVo[index].typeOf;

		if(rect == null)
		{
			if(type == 1){

				rect = Instantiate(prefabTitle) as RectTransform;

			}else if(type == 2){

				rect = Instantiate(prefabInfo) as RectTransform;
			}

			rect.gameObject.SetActive(true);
			
		}

		TurnDiscListCell cell		= rect.GetComponent<TurnDiscListCell>();

		if(cell)
		{
			cell.setData(listViewVo[index]);
		}

		return rect;
	}
	#endregion
}
namespace TurnDisc{
	public class TurnDiscListCell : MonoBehaviour{

		[SerializeField]
		private UnityEngine.UI.Text txt_title;

		[SerializeField]
		private RectTransform cont;

		[SerializeField]
		private GameObject prefabCell;

		private List<TurnDiscListCellChild> listChild;

		private RectTransform rect;

		private void Awake(){
			if(prefabCell){
				prefabCell.gameObject.SetActive(false);
			}
		}

		private void Start(){
			
		}

		public void setData(TurnDiscListCell_VO vo){
			
			// Title rows only set their text and keep their prefab height.
			if(vo.typeOf == 1){
				txt_title.text = vo.titleName;
				return;
			}

			for(int i = 0 ; i < vo.listBase.Count ; i++){
				if(listChild == null){
					listChild = new List<TurnDiscListCellChild>();
				}

				// Existing children are refilled in place, and only the missing ones are cloned
				// under cont.
				if(listChild.Count > i){
					listChild[i].setData(vo.listBase[i]);
				}else{
					GameObject go = Instantiate(prefabCell) as GameObject;
					go.gameObject.SetActive(true);
					go.transform.SetParent(cont,false);
                    TurnDiscListCellChild comp = go.GetComponent<TurnDiscListCellChild>();
					comp.setData(vo.listBase[i]);

					listChild.Add(comp);
				}
			}

			if(listChild != null && listChild.Count > vo.listBase.Count){
				// RemoveAt shifts later items down, so i-- makes the loop revisit the same index
				// until the child count matches the award count.
				for(int i = vo.listBase.Count ; i < listChild.Count ; i++){
					Destroy(listChild[i].gameObject);
					listChild.RemoveAt(i);
					i--;
				}
			}

			if(rect == null){
				rect = gameObject.GetComponent<RectTransform>();
			}
			// Keeps the current width and applies the row height computed by the view object.
			rect.sizeDelta = new Vector2(rect.rect.width,vo.height);
		}
	}
    
	public class TurnDiscListCellChild : MonoBehaviour{

		[SerializeField]
		private UnityEngine.UI.Text txt_name;

		[SerializeField]
		private RectTransform contCell;

		private CommonCell cell;

		private CommonCellData award;

		private void Start(){
			
		}

		public void setData(CommonCellData _award){
			award = _award;

			updataUI();
		}

		private void updataUI(){
			if(cell == null){
				cell = CommonCell.Create(contCell);
			}
            // Sets hideNum on the passed award object itself before assigning it, so the cell
            // draws without a count.
            award.hideNum = true;
            cell.Data = award;

            if (cell.Data.strType.Equals ("pf")) {
                txt_name.text = cell.Data.name + Language.Get(22016);
            }
            else {

                txt_name.text = cell.Data.name;
            }
			
		}

		private void onClickCell(CommonCell _cell){
			
		}

		private void OnDestroy(){
			if(cell)
			{
				cell.Clear();
			}
			cell = null;
		}
	}

	public class TurnDiscListCell_VO{

		private int type;

		private static List<Base_monster> staticListMonster;

		private List<CommonCellData> listAeards;

		private int chapter;

		private string info;

		private string _titleName = string.Empty;

        public TurnDiscListCell_VO(int _type,List<CommonCellData> _awards,int _quality){
			listAeards = _awards;
			type       = _type;
            // The title is built for every row, content rows included, so the quality must be a
            // valid index into QUALITY_CH.
            _titleName = Number2String.QUALITY_CH[_quality] + " " + Language.Get (108);

			setData();
		}

		/// <summary>
		/// 设置数据
		/// </summary>
		private void setData(){
			if(type == 1){
				return;
			}

			// A content row with no awards becomes a title-type row carrying the 48086 text, so it
			// is sized and drawn as a title.
			if(listAeards == null || (listAeards != null && listAeards.Count == 0)){
                info = Language.Get(48086);
				type = 1;
			}else{
				type = 2;
			}
		}

		public string infoStr{
			get{ return info; }
		}
		
		public int typeOf{
			get{ return type; }
		}

		public List<CommonCellData> listBase{
			get{ return listAeards; }
		}

		public string titleName{
			get{ return _titleName; }
		}

		public int height{
			get{
				switch(type)
				{
					case 1: return 50; 
				}

				int len = listAeards.Count;

				// Items sit four per line, so 3 or 4 items take 1 line, 6 take 2 and 9 take 3.
				// Each line is 148 high, so 9 items give 444.
				int value = len / 4;

				if(value <= 0){
					value = 1;
				}
				
				if(len > 4 && (len % 4) > 0){
					value ++;
				}

				return value * 148;
			}
		}
	}
}
