/*
 * Cell components for route entries in the GetWayTo panel. GetWayCellTo shows one route: its
 * gotoType picks a background sprite and, for VIP and stage routes, the button state and label;
 * its buttons jump to the route or to recharge. GetWayCellToCopy is a collapsible table of stage
 * rows whose own height follows the row count and visibility. GetWayCellItem only holds
 * references.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
namespace GetWayTo
{
    public class GetWayCellItem : MonoBehaviour
    {
        [SerializeField]
        private GameObject icoParent;
        [SerializeField]
        private Text txt_name;
        [SerializeField]
        private Text txt_info;

        void Start()
        {
        }

        void Update()
        {

        }
    }

    public class GetWayCellTo : MonoBehaviour
    {
        [SerializeField]
        private Sprite[] sprites;
        [SerializeField]
        private Image BG;
        [SerializeField]
        private LanguageLabel txt_name;
        [SerializeField]
        private LanguageLabel txt_info;
        [SerializeField]
        private LanguageLabel txt_btn;
        [SerializeField]
        private Button btn_go;
        [SerializeField]
        private Button btn_Recharge;


        private GetWayToVo vo;
        private string award = string.Empty;

        public GetWayToVo VO
        {
            get
            {
                return vo;
            }
        }

        void Start()
        {

        }
        public void setData(GetWayToVo _vo,string _award = "")
        {
            award = _award;
            vo = _vo;
            updataUI();
        }

        void updataUI()
        {
            // Button state is reset first because the same cell may be rebound to a different
            // route, and only the VIP and stage branches change it again.
            btn_Recharge.gameObject.SetActive(false);
            btn_go.interactable = true;
            txt_btn.text = Language.Get(4);
            string copyTypeName = string.Empty;
            if (vo.gotoType == GoToType.CardHero ||
                   vo.gotoType == GoToType.CardEquip ||
                   vo.gotoType == GoToType.CardPokedex )
            {
                setToTypeBG(1);
            }
            else if (vo.gotoType == GoToType.LadderShop)
            {
                setToTypeBG(2);
            }
            else if (vo.gotoType == GoToType.Vip)
            {
                setToTypeBG(3);
                // The VIP level needed for the award decides the button: below it, the recharge
                // button shows and the label is swapped.
                int viplv = DataPort.vip.AwardInVipLv(award);
                if (DataPort.user.data.vip < viplv)
                {
                    btn_Recharge.gameObject.SetActive(true);
                    txt_btn.text = Language.Get(11033);
                }
            }
            else if (vo.gotoType == GoToType.SignIn)
            {
                setToTypeBG(4);
            }
            else if (vo.gotoType == GoToType.Shop)
            {
                setToTypeBG(5);
            }
            else if (vo.gotoType == GoToType.Maid)
            {
                setToTypeBG(6);
            }
            else if(vo.gotoType == GoToType.Pig)
            {
                setToTypeBG(7);
            }
            else if (vo.gotoType == GoToType.Magic)
            {
                setToTypeBG(8);
            }
            else if (vo.gotoType == GoToType.Tower)
            {
                setToTypeBG(9);
            }
            else if (vo.gotoType == GoToType.Kill)
            {
                setToTypeBG(10);
            }
            else if (vo.gotoType == GoToType.Gulf)
            {
                setToTypeBG(11);
            }
            else if (vo.gotoType == GoToType.Monster)
            {
                setToTypeBG(12);
            }
            else if (vo.gotoType == GoToType.MonsterChange)
            {
                setToTypeBG(13);
            }
            else if (vo.gotoType == GoToType.GuildShop)
            {
                setToTypeBG(14);
            }
            else if (vo.gotoType == GoToType.GuildFight)
            {
                setToTypeBG(15);
            }
            else if (vo.gotoType == GoToType.WorldBoss)
            {
                setToTypeBG(16);
            }
			else if (vo.gotoType == GoToType.Copy)
			{
				setToTypeBG(0);
				copyTypeName = vo.name + " - " + (vo.copyType == Base_copy.TYPE_MAIN ? Language.Get(11034) : Language.Get(11035));	
				// A closed stage gets a suffix on its name and a disabled go button.
				if(!vo.isOpen)
				{
					copyTypeName += Language.Get(11036);
					btn_go.interactable = false;
				}
			}
            else
            {
                setToTypeBG(0);
            }
            // Only stage routes build a composite name; every other route shows vo.name.
            txt_name.text = copyTypeName.Equals(string.Empty) ? vo.name : copyTypeName;
            txt_info.text = vo.info;
        }

        /// <summary>
        /// Maps a route to a sprite index; ids past the end of sprites leave the background
        /// unchanged. Name and info text show only on the generic background 0, e.g. Tower uses
        /// sprites[9] with both texts hidden.
        /// </summary>
        void setToTypeBG(int id)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                if (id == i)
                {
                    BG.sprite = sprites[i];
                }
            }
            txt_name.gameObject.SetActive(id == 0);
            txt_info.gameObject.SetActive(id == 0);
        }

        public void onClickTo()
        {
            DataPort.getWay.ToSys(vo);
            // The tip key is the prefix joined with gotoType's text, so each route type passes its
            // own key.
            WeakTip.onClickBtnNext(this.gameObject, "GetWayTo" + vo.gotoType);
        }
        public void onClickToRecharge()
        {
			UIView ui = UIViewManager.FindPanel("Charge");
			// If a Charge panel is already open only a tip is shown; otherwise the GetWayTo panel
			// is closed first, when present, and Charge is opened.
			if (null!= ui)
			{
				DataPort.tip.ViewSys (Language.Get (11037), false);
				return;
			}
			if(GetWayTo.instance){
					GetWayTo.instance.OnClickClose ();
			}
			MainController.OpenUI("Charge",null,null);
            WeakTip.onClickBtnNext(this.gameObject, "GetWayTo" + vo.gotoType);
        }

    }

    public class GetWayCellToCopy : MonoBehaviour
    {
        [SerializeField]
        private GameObject bg1;
        [SerializeField]
        private GameObject bg2;
        [SerializeField]
		private TableView tbView;
        [SerializeField]
        private Button btn_go;

        [SerializeField]
		private GetWayCellToCopyBtn cellRes;

        private List<GetWayToVo> dataList;
        private bool isActiv;
		private Vector2 OldSizeDelta;
		private RectTransform rect;
        /// <summary>
        /// Last awakened instance; cleared in OnDestroy.
        /// </summary>
        public static GetWayCellToCopy instance;
        void Awake()
        {
            instance = this;
			// Rows are 90 units high and share one reuse identifier, and dataList must be set
			// before the table is reloaded.
			tbView.delegateNumberOfCells = (t) =>
			{
				return dataList.Count;
			};
			tbView.delegateSizeOfIndex = (t, i) =>
			{
				return 90;
			};
			tbView.delegateIdentifierOfIndex = (t, i) =>
			{
				return "copyCell";
			};
			tbView.delegateTransformOfIndex = (t, i) =>
			{
				RectTransform iTransform = t.DequeueReusabelCell(i);
				GetWayCellToCopyBtn dataItem;
				if (iTransform == null)
				{
					// New rows are cloned from cellRes; recycled rows are found by their component
					// and rebound.
					dataItem = Instantiate(cellRes) as GetWayCellToCopyBtn;
				}
				else
				{
					dataItem = iTransform.gameObject.GetComponent<GetWayCellToCopyBtn>();
				}
				dataItem.setData(dataList[i]);
				return dataItem.gameObject.GetComponent<RectTransform>();
			};
        }
        void Start()
		{
			updataUI ();
        }

        /// <summary>
        /// The first setData skips updataUI because Start reloads the table; later calls refresh at
        /// once.
        /// </summary>
        private bool isFrist = true;
        public void setData(List<GetWayToVo> _voList, bool _isActiv = false)
        {
            dataList = _voList;
            isActiv = _isActiv;
			setSize ();
			if(!isFrist){
				updataUI();
			}
            isFrist = false;
        }
		private void setSize()
		{
			// The original size is cached on the first call, so later resizes always start from
			// the original height.
			if (rect == null) {
				rect = this.gameObject.GetComponent<RectTransform> ();
				OldSizeDelta = new Vector2 (rect.sizeDelta.x, rect.sizeDelta.y);
			}
			// A collapsed list fixes the height at 155. Otherwise each row under four removes 90
			// from the original height: with an original height of 400, two rows give 400 - 180 =
			// 220, and four or more keep 400.
			if (tbView.gameObject.activeSelf == false) {
				rect.sizeDelta = new Vector2 (OldSizeDelta.x, 155);
				return;
			}
			if (dataList.Count == 1) {
				rect.sizeDelta = new Vector2 (OldSizeDelta.x, OldSizeDelta.y - 270);
			} else if (dataList.Count == 2) {
				rect.sizeDelta = new Vector2 (OldSizeDelta.x, OldSizeDelta.y - 180);
			} else if (dataList.Count == 3) {
				rect.sizeDelta = new Vector2 (OldSizeDelta.x, OldSizeDelta.y - 90);
			} else {
				rect.sizeDelta = new Vector2 (OldSizeDelta.x, OldSizeDelta.y);
			}
		}
        void updataUI()
        {
			tbView.ReloadData(-2,false);
            setToTypeBG();
        }

		public void onClickShowHide()
		{
			// Toggling visibility changes this cell's height, so after resizing, the GetWayTo
			// panel is reloaded.
			tbView.gameObject.SetActive(!tbView.gameObject.activeSelf);
			setSize ();
			GetWayTo.instance.reload ();
		}
		public bool tbViewAct()
		{
			return tbView.gameObject.activeSelf;
		}
        void setToTypeBG()
        {
            // isActiv picks which of the two backgrounds shows; exactly one is visible.
            bg1.gameObject.SetActive(!isActiv);
            bg2.gameObject.SetActive(isActiv);
        }

        void OnDestroy()
        {
            instance = null;
        }

    }
  

}
