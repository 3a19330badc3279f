/*
 * Drives the main-screen farm shortcuts: wish status and countdown, a can-plant badge, and a
 * countdown for the latest-maturing plot. Awake loads wish config row 1, starts `wishShowtime` on
 * a one-second repeat, and subscribes to DataPort.farm change events. OnDestroy cancels the repeat
 * and unsubscribes. The per-second tick updates both countdowns. Land and wish change events
 * rebuild the badges.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleSQL;

public class FarmBtnController : MonoBehaviour
{
    // 许愿时间
    [SerializeField]
    private UISliderController progress;
    [SerializeField]
    private Text progressTimeT;
    // 许愿完成
    [SerializeField]
    private Button wishFinish;
    // 领取 许愿  奖池
    [SerializeField]
    private Image getWishAwardBg;
    [SerializeField]
    private Image getWishAward;
    // 田地种植
    [SerializeField]
    private Image canPlantBg;
    [SerializeField]
    private Image canPlant;
    [SerializeField]
    private Sprite[] plantIcon;

    // 倒计时相关
    [SerializeField]
    private Text wishFinishTxt;

    [SerializeField]
    private GameObject progressTipPlant;
    [SerializeField]
    private Text progressTipPlantTxt;
    [SerializeField]
    private UISliderController progressTipPlantImg;

    /// <summary>
    /// Seconds left until the current wish ends, recomputed every tick.
    /// </summary>
    private int progressTime = 0;
    private Base_wish baseWish;

    // 标记最晚的到时间
    private int progressPlantTimeED = 0;
    /// <summary>
    /// The tracked seed's full growth time, used as the denominator of the progress bar.
    /// </summary>
    private int progressPlantTimeBase = 0;
    private int progressPlantTime = 0;

    private void Awake()
    {
        if (this.baseWish == null)
        {
            this.baseWish = Singleton.Instance.DBH.SelectFirstDB<Base_wish>("base_wish", "id = 1");
        }
        // Starts with zero delay, so the countdown text is set right away and then refreshed once
        // per second.
        this.InvokeRepeating("wishShowtime", 0, 1);
        this.setWishStatus();
        this.setPlantStatus();
        this.plantShowTime();
        DataPort.farm.onValueChanged += this.changeFarmLand;
        DataPort.farm.onValueChangedWish += this.changeFarmWish;
    }

    private void changeFarmWish(User_wish obj)
    {
        this.setWishStatus();
    }

    private void changeFarmLand(int obj)
    {
        this.setPlantStatus();
        this.plantShowTime();
    }

    public void setWishStatus()
    {
        this.wishFinish.gameObject.SetActive(false);
        this.getWishAward.gameObject.SetActive(false);
        this.getWishAwardBg.gameObject.SetActive(false);
        // A nonzero wish id means a wish exists. Before its end time the finish button shows, and
        // afterwards the claim-award icon shows. With no wish, all three are hidden.
        if (DataPort.farm.wishData.wid != 0)
        {
            if (DataPort.farm.wishData.wishET > Singleton.Instance.curServerTime)
            {
                this.wishFinish.gameObject.SetActive(true);
            }
            else
            {
                this.getWishAward.gameObject.SetActive(true);
                this.getWishAwardBg.gameObject.SetActive(true);
            }
        }
    }

    public void setPlantStatus()
    {
        // `isCanPlant` returns an index into `plantIcon`, and -1 hides the badge.
        var index = DataPort.farm.isCanPlant();
        if (index == -1)
        {
            this.canPlantBg.gameObject.SetActive(false);
        }
        else
        {
            this.canPlantBg.gameObject.SetActive(true);
            this.canPlant.sprite = this.plantIcon[index];
        }
    }

    private void plantShowTime()
    {
        var userFarmList = DataPort.farm.GetAllUserFarm();
        var listCount = userFarmList.Count;
        Base_item bitem = null;
        // Looks only at seeded plots that are still growing. It keeps the latest maturity time
        // found, together with that seed's base `needTime`.
        for (int i = 0; i < listCount; i++)
        {
            if (userFarmList[i].seedid != 0)
            {
                if (userFarmList[i].matureET > Singleton.Instance.curServerTime)
                {
                    // The comparison is against the stored field, so a later event never moves the
                    // countdown to an earlier-maturing plot while the tracked one is still
                    // pending.
                    if (progressPlantTimeED < userFarmList[i].matureET)
                    {
                        bitem = Singleton.Instance.DBH.SelectFirstDB<Base_item>("base_item", "id = " + userFarmList[i].seedid);
                        this.progressPlantTimeED = userFarmList[i].matureET;
                        this.progressPlantTimeBase = int.Parse(bitem.propertyData["needTime"].ToString());
                    }
                }
            }
        }
        this.progressTipPlant.gameObject.SetActive(false);
        if (progressPlantTimeED > 0)
        {
            this.progressTipPlant.gameObject.SetActive(true);
        }
    }

    private void wishShowtime()
    {
        // The tick can fire before the farm data or singleton exists, so it returns early until
        // they are ready.
        if (DataPort.farm == null || DataPort.farm.wishData == null || Singleton.Instance == null)
        {
            return;
        }
        if (DataPort.farm.wishData.wishET >= Singleton.Instance.curServerTime)
        {
            this.progressTime = DataPort.farm.wishData.wishET - Singleton.Instance.curServerTime;
            this.progressTimeT.text = Func.dateFormat("xx:xx:xx", this.progressTime);
            // Progress is the elapsed fraction of the configured wish time. For example, with a
            // time of 3600 and 900 seconds left, the fill is 1 - 900/3600 = 0.75.
            this.progress.fillAmount = 1 - float.Parse(this.progressTime.ToString()) / float.Parse(this.baseWish.time.ToString());

            // Finish cost is the remaining minutes rounded up, times the speed-up rate. For
            // example, 90 seconds left gives ceil(1.5) = 2 minutes times the speed-up rate.
            this.wishFinishTxt.text = ((int)(System.Math.Ceiling(this.progressTime / 60f) * float.Parse(this.baseWish.speedup.ToString()))).ToString();

            // The status is refreshed at the exact second the wish ends; the else branch below
            // covers ticks that land past wishET.
            if (DataPort.farm.wishData.wishET == Singleton.Instance.curServerTime)
            {
                this.setWishStatus();
            }
        }
        else if (this.wishFinish.gameObject.activeSelf)
        {
            this.setWishStatus();
        }
        if (this.progressPlantTimeED >= Singleton.Instance.curServerTime)
        {
            this.progressPlantTime = progressPlantTimeED - Singleton.Instance.curServerTime;
            this.progressTipPlantTxt.text = Func.dateFormat("xx:xx:xx", this.progressPlantTime);
            // Same elapsed-fraction formula as the wish bar, using the tracked seed's growth time.
            this.progressTipPlantImg.fillAmount = 1 - float.Parse(this.progressPlantTime.ToString()) / float.Parse(this.progressPlantTimeBase.ToString());
            // When the tracked plot matures, the field resets to zero. A later `plantShowTime` can
            // then pick any growing plot again.
            if (progressPlantTimeED == Singleton.Instance.curServerTime)
            {
                this.progressTipPlant.gameObject.SetActive(false);
                progressPlantTimeED = 0;
            }
        }
        else if (this.progressPlantTimeED > 0)
        {
            this.progressTipPlant.gameObject.SetActive(false);
            progressPlantTimeED = 0;
        }
    }

    public void WishFinishBtn()
    {
        // Sets a flag that Farm.OnAfterEnter reads to finish the wish after the farm view has
        // opened.
        Farm.WishFinishBtn = "WishFinishBtn";
        MainController.instance.OnClickGotoFarmWish();
    }

    private void OnDestroy()
    {
        this.CancelInvoke();
        DataPort.farm.onValueChanged -= this.changeFarmLand;
        DataPort.farm.onValueChangedWish -= this.changeFarmWish;
    }

}
