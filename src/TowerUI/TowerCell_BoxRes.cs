/*
 * Shows a reward box that can be opened. TowerBoxResVo holds the award string and records whether
 * the box is open and whether its opening animation has played. TowerCell_BoxRes draws either the
 * closed box or the award cell from those flags. Opening runs the box animation, and its
 * completion calls updataUI again to show the award.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TowerUI
{
    public class TowerBoxResVo
    {
        public bool isOpened;
        public string award;
        public bool isPlayAnim;
        public bool isPlayAnimed;

        public TowerBoxResVo(string _award)
        {
            this.award = _award;
        }
    }

    public class TowerCell_BoxRes : MonoBehaviour
    {
        [SerializeField] private GameObject cont;
        [SerializeField] private MaidBoxEffAnim boxAnim;
        private CommonCell cell;

        private TowerBoxResVo vo;

        void Start()
        {
        }

        public void setData(TowerBoxResVo _vo)
        {
            vo = _vo;
            updataUI();
        }

        private void updataUI()
        {
            if (cell == null)
            {
                cell = CommonCell.Create(cont.transform, new CommonCellData(vo.award));
            }
            else
            {
                cell.Data = new CommonCellData(vo.award);
            }

            // A queued animation plays once. The flags are changed before returning, so the redraw
            // from the animation callback falls through to the opened state.
            if (vo.isPlayAnim && !vo.isPlayAnimed)
            {
                playOpenAnim();
                vo.isPlayAnim = false;
                vo.isPlayAnimed = true;
                return;
            }

            if (vo.isOpened)
            {
                boxAnim.gameObject.SetActive(false);
                cont.gameObject.SetActive(true);
            }
            else
            {
                boxAnim.gameObject.SetActive(true);
                boxAnim.playNormal();
                cont.gameObject.SetActive(false);
            }
        }

        public void playOpenAnim()
        {
            boxAnim.gameObject.SetActive(true);
            boxAnim.playOpen(updataUI);
            // isOpened is set right away, so the redraw after the animation shows the award.
            vo.isOpened = true;
            vo.isPlayAnimed = true;
        }

        public void onClickOpen()
        {
            // Clicks on an opened box, or on one whose animation has played, are ignored.
            if (vo.isOpened || vo.isPlayAnimed)
            {
                return;
            }

            playOpenAnim();
        }

        private void OnDestroy()
        {
            if (cell != null)
            {
                cell.Clear();
            }

            cell = null;
        }
    }
}
