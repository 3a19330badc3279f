/*
 * Shows one farm plot: an unlock board when empty, or a growing plant whose sprite changes with
 * growth stage. It also shows a tip icon for harvest or watering and a short-lived output
 * countdown. The `UserFarm` setter resets cached state and loads the seed's Base_item, and
 * `setPro` then redraws the plot. An outside per-tick call to `landShowtime` advances the stage
 * until the plant matures. Awake renames the object to `landName`, which is the name a drag
 * raycast reports.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleSQL;

public class FarmLand : MonoBehaviour
{
    [SerializeField]
    private Sprite[] sprites;

    [SerializeField]
    private SpriteRenderer tipIconBg;
    [SerializeField]
    private SpriteRenderer tipIcon;

    [SerializeField]
    private GameObject board;

    [SerializeField]
    private SpriteRenderer plant;

    [SerializeField]
    private string landName;

    // 显示产出倒计时
    [SerializeField]
    private GameObject timeTipObj;
    [SerializeField]
    private Text timeTipText;

    /// <summary>
    /// Growth stage suffix: "_1", "_2", "_3", or empty before the first evaluation. It is joined to
    /// the seed id to form the sprite key.
    /// </summary>
    private string plantStatus = string.Empty;

    private bool isShowTimeTip = false; // 浇水后多少时间显示 倒计时提示
    /// <summary>
    /// Number of `setStatus` calls the countdown tip stays visible after `setShowTimeTip` shows it.
    /// </summary>
    private int showTipTime = 5;

    /// <summary>
    /// Cached harvest output parsed from the seed's "gain" property. Clearing it in the `UserFarm`
    /// setter makes a new seed parse again.
    /// </summary>
    private CommonCellData baseData;

    private int curShowTipTime = 0;

    private Base_item baseItem;

    private Base_farm baseFarm;
    public Base_farm BaseFarm
    {
        get
        {
            return this.baseFarm;
        }
        set
        {
            baseFarm = value;
        }
    }

    private User_farm userFarm;
    public User_farm UserFarm
    {
        get
        {
            return this.userFarm;
        }
        set
        {
            userFarm = value;
            plantStatus = string.Empty;
            baseData = null;
            // `baseItem` is only replaced when the new plot is seeded. An empty plot keeps the
            // previous value, but `setStatus` never reads it then.
            if (userFarm != null && userFarm.seedid != 0)
            {
                baseItem = Singleton.Instance.DBH.SelectFirstDB<Base_item>("base_item", "id = " + userFarm.seedid);
            }
        }
    }

    private void Awake()
    {
        this.gameObject.name = this.landName;
        this.timeTipObj.SetActive(this.isShowTimeTip);
    }

    public void landShowtime()
    {
        // Mature plots ("_3") are skipped, so stage and countdown work stops once the plant is
        // ready.
        if (userFarm != null && userFarm.seedid != 0 && plantStatus != "_3")
        {
            this.setStatus();
        }
    }

    public void setPro()
    {
        this.tipIcon.gameObject.SetActive(false);
        this.tipIconBg.gameObject.SetActive(false);
        this.plant.gameObject.SetActive(false);
        this.board.gameObject.SetActive(false);
        // A null `userFarm` means the plot is locked and shows the board. A plot with no seed
        // shows nothing.
        if (this.userFarm == null)
        {
            this.board.gameObject.SetActive(true);
        }
        else
        {
            if (userFarm.seedid != 0)
            {
                this.plant.gameObject.SetActive(true);
                this.setStatus();
            }
        }
        // The countdown tip is cancelled on other players' plots.
        if (this.userFarm != null && this.userFarm.uid != DataPort.user.data.uid)
        {
            this.curShowTipTime = 0;
            this.isShowTimeTip = false;
        }
        this.timeTipObj.SetActive(this.isShowTimeTip);
    }

    public void setShowTimeTip()
    {
        // A call while a countdown is running is ignored, so the timer does not restart.
        if (this.curShowTipTime > 0)
        {
            return;
        }
        if (userFarm.matureET > Singleton.Instance.curServerTime) {
            this.isShowTimeTip = true;
            this.curShowTipTime = this.showTipTime;
            this.timeTipObj.SetActive(this.isShowTimeTip);
        }
    }

    // 设置产出倒计时文本 
    private void setTimeTipText(int _currTime)
    {
        if (this.baseData == null)
        {
            // `baseItem` must be loaded before this runs, which the `UserFarm` setter does for
            // seeded plots.
            baseData = new CommonCellData(this.baseItem.propertyData["gain"].ToString());
        }
        timeTipText.text = Func.dateFormat("xx:xx:xx", _currTime) + " 后\n产出:" + this.baseData.num + (this.baseData.originData as Base_item).name;
    }

    private void setIcon()
    {
        // The sprite key is the seed id plus the stage suffix in the "icon/farm" bundle.
        this.plant.sprite = LoadManager.GetBundleAsset<Sprite>("icon/farm", this.userFarm.seedid.ToString() + this.plantStatus);
        if (Farm.curView == Farm.WAREHOUSETYPESEED)
        {
            this.setTipShow();
        }
    }

    public void setTipShow(bool _type = true)
    {
        this.tipIcon.gameObject.SetActive(false);
        this.tipIconBg.gameObject.SetActive(false);
        if (!_type)
        {
            return;
        }
        // On the player's own plot, a mature plant shows `sprites[1]`. On another player's plot, a
        // growing plant the player has not watered shows `sprites[0]`.
        if (this.userFarm.uid == DataPort.user.data.uid)
        {
            if (this.userFarm.matureET <= Singleton.Instance.curServerTime && this.userFarm.seedid != 0)
            {
                this.tipIcon.sprite = this.sprites[1];
                this.tipIcon.gameObject.SetActive(true);
                this.tipIconBg.gameObject.SetActive(true);
            }
        }
        else
        {
            if (this.userFarm.matureET > Singleton.Instance.curServerTime && this.userFarm.seedid != 0 && !this.userFarm.waterids.Contains(DataPort.user.data.uid.ToString()))
            {
                this.tipIcon.sprite = this.sprites[0];
                this.tipIcon.gameObject.SetActive(true);
                this.tipIconBg.gameObject.SetActive(true);
            }
        }
    }

    private void setStatus()
    {
        var index = string.Empty;
        if (userFarm.seedid != 0)
        {
            if (userFarm.matureET > Singleton.Instance.curServerTime)
            {
                var currTime = userFarm.matureET - Singleton.Instance.curServerTime;
                // Growth fraction is elapsed time over the seed's `needTime`. With a needTime of
                // 1000, 800 seconds left gives 0.2 ("_1") and 500 left gives 0.5 ("_2").
                var percent = 1 - float.Parse(currTime.ToString()) / float.Parse(baseItem.propertyData["needTime"].ToString());
                if (percent < 0.3)
                {
                    index = "_1";
                }
                else
                {
                    index = "_2";
                }
                this.setTimeTipText(userFarm.matureET - Singleton.Instance.curServerTime);
                // Each call uses up one count of the tip duration, and the tip hides after
                // reaching zero.
                if (curShowTipTime > 0)
                {
                    curShowTipTime--;
                }
                else if (curShowTipTime == 0 && isShowTimeTip)
                {
                    this.isShowTimeTip = false;
                    this.timeTipObj.SetActive(this.isShowTimeTip);
                }
            }
            else
            {
                index = "_3";
            }
            // The sprite is reloaded only on the first evaluation or when the stage changes, not
            // every tick.
            if (plantStatus == string.Empty)
            {
                plantStatus = index;
                this.setIcon();
            }
            if (plantStatus != index)
            {
                plantStatus = index;
                this.setIcon();
            }
        }
    }

    private void OnDestroy()
    {

    }

}
