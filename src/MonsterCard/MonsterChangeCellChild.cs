/*
 * Shows one monster as a CommonCell icon with its name and its card value from the base data.
 * Clicking passes the monster to the exchange screen's tip panel through the static
 * MonsterChange.instances reference.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace MonsterCard
{
    public class MonsterChangeCellChild : MonoBehaviour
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
            // The icon is created once and reused, so the click handler is assigned only once.
            if (cell == null)
            {
                cell = CommonCell.Create(contCell);
                cell.onPointerClick = onClickCell;
            }
            cell.Data = new CommonCellData(vo);
            txt_name.text = vo.name;
            txt_num.text = vo.card.ToString();
        }
        private void onClickCell(CommonCell _cell)
        {
            onClick();
        }

        public void onClick()
        {
            // This depends on a live MonsterChange view, since instances is set in its Awake and
            // cleared in its OnDestroy.
            MonsterChange.instances.changeTip.setData(vo);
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
