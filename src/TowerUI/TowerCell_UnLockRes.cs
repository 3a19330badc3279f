/*
 * Shows the rewards unlocked at one tower layer, with a got mark once the player is past it. Ride
 * unlocks from openRide are listed before intervalAward. updataCommCell, the item list's callback,
 * shows the tip label only on those first entries.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TowerUI
{
    public class TowerCell_UnLockRes : MonoBehaviour
    {
        [SerializeField] private Text txt_layer;
        [SerializeField] private CellItemList itemList;
        [SerializeField] private GameObject getImg;
        private Base_copyActivityTower vo;
        private int rideLength = -1;

        void Start()
        {
        }

        public void setData(Base_copyActivityTower _vo)
        {
            vo = _vo;
            updataUI();
        }

        private void updataUI()
        {
            if (vo == null)
            {
                return;
            }

            txt_layer.text = Language.Get(27026, new string[] { vo.layer.ToString() });
            User_copyActTower curvo = DataPort.tower.getCurrLayer();
            if (curvo != null)
            {
                // Layers below the current one count as got. Layer 100 counts only when the
                // current layer is 100 and marked passed.
                if (vo.layer < curvo.layer || (vo.layer == 100 && curvo.layer == 100 && curvo.isPass))
                {
                    getImg.gameObject.SetActive(true);
                }
                else
                {
                    getImg.gameObject.SetActive(false);
                }
            }
            else
            {
                getImg.gameObject.SetActive(false);
            }

           string lockAward = vo.intervalAward;
            // Reset on every draw so a layer without rides shows no tips. E.g. two openRide
            // entries give rideLength 2, so items 0 and 1 show the tip.
            rideLength = -1;
            if (vo.openRide != null && !vo.openRide.Equals(string.Empty))
            {
                string[] strr = vo.openRide.ToArray(',');
                rideLength = strr.Length;
                lockAward = vo.openRide + "," + lockAward;
            }

            itemList.setData(lockAward, ',', true, true, true);
            itemList.newObjCB = updataCommCell;
        }

        public void updataCommCell(GameObject obj, CommonCell cell, int i)
        {
            // Each item's cell goes under the template child named cont, and a txt_tip child must
            // exist beside it.
            cell.transform.SetParent(obj.transform.FindChild("cont").transform, false);
            Text tip = obj.transform.FindChild("txt_tip").GetComponent<Text>();
            if (rideLength != -1 && i < rideLength)
            {
                tip.gameObject.SetActive(true);
            }
            else
            {
                tip.gameObject.SetActive(false);
            }
        }
    }
}
