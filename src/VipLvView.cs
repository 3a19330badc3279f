/*
 * Shows VIP progress: the current level, a bar of spar total against the next level's requirement,
 * and the amount still missing. Whether a next level's base_vip row exists decides the case. With
 * none, the view shows the cap level, a full bar and the total spent. Each UI reference is
 * null-checked, so any subset of them can be wired.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VipLvView : MonoBehaviour {
    [SerializeField]
    private Text _vipLvText;
    [SerializeField]
    private UISliderController _vipProgress;
    [SerializeField]
    private Text _vipProgressText;
    [SerializeField]
    private Text _vipNextLvMoneyText;
    [SerializeField]
    private Text _vipNextLvText;
    [SerializeField]
    Image _vipNextImg;

    [HideInInspector]
    public int nowVipLv;

    private int maxValue = 1;
    void Start () {
	}

    public void UpdateVipLv()
    {
        // Looks up the row for the next level; null means there is no level above the player's.
        Base_vip temp = Singleton.Instance.DBH.SelectFirstDB<Base_vip>("base_vip", "lv = " + (DataPort.user.data.vip + 1));
        if (temp == null)
        {
            //满级
            Base_vip tBase = DataPort.vip.SelectFirstBase(VipController.vipMax);
            nowVipLv = tBase.lv;

            if (_vipLvText != null)
                _vipLvText.text = VipController.vipMax.ToString();
            if (_vipProgress != null)
                _vipProgress.fillAmount = 1;
            if (_vipProgressText != null)
                _vipProgressText.text = "m";
            // At the cap the money text shows text 41004 followed by RMBTotal with thousand
            // separators.
            if (_vipNextLvMoneyText != null)
                _vipNextLvMoneyText.text = Language.Get(41004) + DataPort.user.data.RMBTotal.ToString("N0");
            if (_vipNextLvText != null)
                _vipNextLvText.text = string.Empty;
            if (_vipNextImg != null) _vipNextImg.gameObject.SetActive(false);
        }
        else
        {
            // The current level is taken as one below the next row's level.
            nowVipLv = temp.lv - 1;

            if (_vipLvText != null)
                _vipLvText.text = nowVipLv.ToString();
            float tempValue = (DataPort.user.data.spartotal / temp.needspar);
  
            if (_vipProgress != null)
                _vipProgress.fillAmount = tempValue;
            if (_vipProgressText != null)
                _vipProgressText.text = DataPort.user.data.spartotal.ToString("N0") + "/" + temp.needspar.ToString("N0");
            // Shows the spar still missing: 1000 needed with 750 held shows 250.
            if (_vipNextLvMoneyText != null)
                _vipNextLvMoneyText.text = Language.Get(41005, (temp.needspar - DataPort.user.data.spartotal).ToString("N0"));
            if (_vipNextLvText != null)
                _vipNextLvText.text = temp.lv.ToString();
        }
    }
}
