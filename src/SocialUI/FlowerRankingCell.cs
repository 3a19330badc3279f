/*
 * One row of the flower ranking list. SetData fills the name, flower count and rank, and shows the
 * reward for that rank in a CommonCell. The cell is created under cellPArent on first use and
 * reused on later calls. The reward comes from TipFlowerRanking.instance, so that instance must
 * exist first. Ranks 1 to 3 show a medal sprite and a matching background. Every other rank shows
 * the alternate image, the rank text and the fourth background. OnDestroy clears the reward cell.
 */
using SocialUI;
using UnityEngine;
using UnityEngine.UI;

namespace SocialUI
{
    public class FlowerRankingCell : MonoBehaviour
    {
        [SerializeField]
        private Image rankImg;
        [SerializeField]
        private Image rankImg1;
        [SerializeField]
        private Image rankBgImg;
        [SerializeField]
        private Text txtName;
        [SerializeField]
        private Text txtGetNum;
        [SerializeField]
        private Text txtRank;
        /// <summary>
        /// cell 空间用来需奖励cell
        /// </summary>
        [SerializeField]
        private Transform cellPArent;

        /// <summary>
        /// Indexed by rank minus one, so the array needs at least three entries.
        /// </summary>
        [SerializeField]
        private Sprite[] spRanks;                   //名次图片
        /// <summary>
        /// Ranks 1 to 3 use entries 0 to 2 and all other ranks use entry 3, so four entries are
        /// needed.
        /// </summary>
        [SerializeField]
        private Sprite[] spBgs;                     //底图

        RankingVo data;
        CommonCell cell;

        public void SetData(RankingVo _data)
        {
            data = _data;

            gameObject.SetActive(true);

            txtName.text = data.name;
            txtGetNum.text = data.getNum.ToString();
            txtRank.text = data.rank.ToString();

            Base_flower_ranking awardVO = TipFlowerRanking.instance.getLayerBuyRankVO(data.rank);
            // With no reward for this rank, the reward cell is not updated and keeps what an
            // earlier SetData put in it.
            if (awardVO != null)
            {
                if (cell == null)
                {
                    cell = CommonCell.Create(cellPArent);
                }
                CommonCellData cellData = new CommonCellData(awardVO.award, 0);
                cell.Data = cellData;
            }

            // Visibility is reset on every call, so a reused row does not keep the layout of its
            // previous rank.
            rankImg.gameObject.SetActive(true);
            rankImg1.gameObject.SetActive(false);
            txtRank.gameObject.SetActive(false);


            switch (data.rank)
            {
                case 1:
                    rankImg.sprite = spRanks[0];
                    rankBgImg.sprite = spBgs[0];
                    rankImg.SetNativeSize();
                    break;
                case 2:
                    rankImg.sprite = spRanks[1];
                    rankBgImg.sprite = spBgs[1];
                    rankImg.SetNativeSize();
                    break;
                case 3:
                    rankImg.sprite = spRanks[2];
                    rankBgImg.sprite = spBgs[2];
                    rankImg.SetNativeSize();
                    break;
                default:
                    // Ranks other than 1 to 3, including 0 or negative values, take this branch.
                    rankImg.gameObject.SetActive(false);
                    rankImg1.gameObject.SetActive(true);
                    txtRank.gameObject.SetActive(true);
                    rankBgImg.sprite = spBgs[3];
                    break;
            }
        }

        private void OnDestroy()
        {
            if (cell != null)
            {
                // Only the reward cell is cleared here; the row's other fields are left as they
                // are.
                cell.Clear();
            }
            cell = null;
        }

    }
}
