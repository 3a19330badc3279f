/*
 * Fills one ranking row from a RankingVo: name, level, fight value, rank, max layer, and the box
 * count that TipTowerRanking gives for that rank. Ranks 1 to 3 use medal sprites, and other ranks
 * show the number instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TowerUI
{
    public class TowerRankingCell : MonoBehaviour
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
        private Text txtLv;
        [SerializeField]
        private Text txtFight;
        [SerializeField]
        private Text txtNum;
        [SerializeField]
        private Text txtBoxNum;
        [SerializeField]
        private Text txtLayer;
        [SerializeField]
        private Sprite[] spRanks;
        [SerializeField]
        private Sprite[] spBgs;
        private RankingVo data;
        /// <summary>
        /// Visibility is reset on every call, so a reused row switches correctly between medal and
        /// numbered ranks.
        /// </summary>
        public void SetData(RankingVo _data)
        {
            this.data = _data;
            this.gameObject.SetActive(true);
            txtName.text = data.name;
            txtLv.text = Language.Get(47) + data.lv.ToString();
            txtFight.text = Language.Get(48) + data.fight;
            txtNum.text = data.rank.ToString();
            Base_towerRanking brank = TipTowerRanking.instance.getLayerBuyRankVO(data.rank);
            // A rank with no matching ranking row shows 0 boxes.
            if(brank!=null)
            { 
                txtBoxNum.text = brank.box.ToString();
            }
            else
            {
                txtBoxNum.text = "0";
            }
            txtLayer.text = data.maxLayer + Language.Get(27036);
            this.rankImg.gameObject.SetActive(true);
            this.rankImg1.gameObject.SetActive(false);
            this.txtNum.gameObject.SetActive(false);
            // Ranks 1, 2 and 3 map to spRanks and spBgs indices 0, 1 and 2 and are sized natively.
            // Any other rank, including 0 or a negative value, shows rankImg1 with the number and
            // uses spBgs[3], so spBgs needs four entries.
            switch (data.rank)
            {
                case 1:
                    this.rankImg.sprite = spRanks[0];
                    rankBgImg.sprite = spBgs[0];
                    this.rankImg.SetNativeSize();
                    break;
                case 2:
                    this.rankImg.sprite = spRanks[1];
                    rankBgImg.sprite = spBgs[1];
                    this.rankImg.SetNativeSize();
                    break;
                case 3:
                    this.rankImg.sprite = spRanks[2];
                    rankBgImg.sprite = spBgs[2];
                    this.rankImg.SetNativeSize();
                    break;
                default:
                    this.rankImg.gameObject.SetActive(false);
                    this.rankImg1.gameObject.SetActive(true);
                    this.txtNum.gameObject.SetActive(true);
                    rankBgImg.sprite = spBgs[3];
                    break;
            }
        }
        private void OnDestroy()
        {
        }
    }
}
