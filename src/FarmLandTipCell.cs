/*
 * Marks one locked plot slot and its unlock price. `setPro` compares the slot index with the
 * player's owned plot count. Owned slots are hidden. The next slot shows level and gold, and later
 * slots show only the marker. `isCanOpen` uses the same comparison, so only the next slot can be
 * unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleSQL;

public class FarmLandTipCell : MonoBehaviour
{
    [SerializeField]
    private GameObject lvAndGold;
    [SerializeField]
    private Text lvText;
    [SerializeField]
    private Text needGold;
    public GameObject initPrizePos;
    public GameObject endPrizePos;

    private int index = 0;
    private int userFarms = 0;
    /// <summary>
    /// Parts of the base row's `money` split on ':'. Index 1 is shown as the gold price and parsed
    /// by Farm.openWasteland.
    /// </summary>
    public string[] openGold;
    private Base_farm basefarm;
    public Base_farm Basefarm
    {
        get
        {
            return this.basefarm;
        }
        set
        {
            this.basefarm = value;
        }
    }

    public void setPro(int _index)
    {
        this.index = _index;
        // Owned plot count. If 3 plots are owned, slots 0 to 2 stay hidden, slot 3 shows its
        // price, and slots from 4 on show only the marker.
        this.userFarms = DataPort.farm.GetUserFarmNum();
        this.gameObject.SetActive(false);
        // Level-1 rows skip price parsing, so `openGold` is only set for rows above level 1.
        if (this.basefarm.openLv != 1)
        {
            this.openGold = this.basefarm.money.ToArray<string>(':');
            this.lvText.text = "L" + this.basefarm.openLv.ToString();
            this.needGold.text = this.openGold[1];
        }
        if (this.userFarms <= this.index)
        {
            this.gameObject.SetActive(true);
            if (this.userFarms == this.index)
            {
                this.lvAndGold.gameObject.SetActive(true);
            }
            else
            {
                this.lvAndGold.gameObject.SetActive(false);
            }
        }
    }

    public void clickOpenLand()
    {
        // Sends the index back to Farm, which checks again whether this slot can be opened.
        Farm.instance.openWasteland(this.index);
    }

    public bool isCanOpen()
    {
        if (this.userFarms == this.index)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

}
