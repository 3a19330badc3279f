/*
 * Fills one mission reward slot from a colon-separated award string, showing its count and an
 * icon. Currency-style ids use a sprite on the container's own Image; other ids use a CommonCell
 * that is created once and reused.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionAwardCellViewPresenter : MonoBehaviour
{
    public Transform picCont;

    public Text num;

    private CommonCell cell;

    public void init(string award, Transform _parent)
    {
        gameObject.SetActive(true);
        Image icon = picCont.GetComponent<Image>();

        // Index 1 holds the count, so a string with no colon throws here.
        string[] temp = award.ToArray(':');
        //奖励数量

        num.text = "X" + Func.NumAddUintComm(int.Parse(temp[1]), true);

        CommonCellData data = new CommonCellData(award);

        data.num = 0;
        // Ids up to 10 and id 12 load their sprite from the money bundle, keyed by urlPic.
        if (data.baseId <= 10 || data.baseId == 12)
        {
            //当奖励是金币、钻石、体力值时加载额外加载icon
            icon.enabled = true;

            icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/money", data.urlPic.ToString());

            if (cell != null)
            {
                cell.gameObject.SetActive(false);
            }
        }
        else
        {
            icon.enabled = false;

            if (cell == null)
            {
                cell = CommonCell.Create(picCont);
                cell.onPointerClick = p =>
                {
                };

            }


            cell.Data = data;
            cell.gameObject.SetActive(true);
        }


        transform.SetParent(_parent, false);
    }

    private void OnDestroy()
    {
        //清除指向数据的指针
        if (this.cell != null)
        {
            this.cell.Clear();
        }

        // This destroys only this component, not the GameObject.
        Destroy(this);
    }
}
