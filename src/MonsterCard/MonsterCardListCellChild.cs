/*
 * Displays one monster as a CommonCell icon with its name and the count the player owns, greying
 * the icon and the count when none are owned. Clicking the icon opens the MonsterInfo view with
 * this monster's base data. The CommonCell is created on the first setData and cleared when this
 * object is destroyed.
 */
using LitJson;
using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;

namespace MonsterCard
{
    public class MonsterCardListCellChild : MonoBehaviour
    {
        [SerializeField]
        private Text txt_name;
        [SerializeField]
        private Text txt_num;
        [SerializeField]
        private RectTransform contCell;

        private CommonCell cell;
        private Base_monster vo;

       
        private void Start()
        {

        }

        public void setData(Base_monster _vo)
        {
            vo = _vo;
            updataUI();
        }

        private void updataUI()
        {
            // The icon is created once and reused on later setData calls, so the click handler is
            // assigned only once.
            if (cell == null)
            {
                cell = CommonCell.Create(contCell);
                cell.onPointerClick = onClickCell;
            }
            cell.Data = new CommonCellData(vo);
            txt_name.text = vo.name;
            // A missing user record counts as zero owned and takes the greyed branch.
            User_monster usm = DataPort.monsterC.GetMonsterBuyMid(vo.id);
            int num = 0;
            if (usm != null)
            {
                num = usm.num;
            }
            if (num > 0)
            {
                txt_num.color = Color.white;
                cell.setGrey(false,true);
            }
            else
            {
                txt_num.color = Color.gray;
                cell.setGrey(true,true);
            }
            txt_num.text = num.ToString();
        }
        private void onClickCell(CommonCell _cell)
        {
            onClick();
        }

        public void onClick()
        {
            MainController.OpenUI("MonsterInfo", MainController.ContainerFrontTop, vo);
        }
        private void OnDestroy()
        {
            if (cell)
            {
                cell.Clear();
            }
            cell = null;
        }
    }
}
