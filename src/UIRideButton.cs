/*
 * Skill button for the mount. ViewCd forces a full mask and hides the ready glow when the bound
 * role has no skill under skillId; otherwise the glow tracks the cleared mask. SetCell loads the
 * icon for GameInfo.rideUIId from the base_ride table and the icon/ride bundle, or hides the icon
 * when the id is 0.
 */
using Battle;
using UnityEngine;

public class UIRideButton : UISkillButton
{
    [SerializeField]
    private GameObject canEff;

    void Awake()
    {
        if (canEff != null)
        {
            canEff.SetActive(false);
        }
    }

    protected override void ViewCd(bool mustView = false)
    {
        base.ViewCd(mustView);
        bool hasRideSkill = true;
        // Null data, a null Data, or a missing skillId key all count as having no ride skill.
        if (data == null || data.Data == null || !data.Data.skills.ContainsKey(skillId))
        {
            hasRideSkill = false;
        }

        if (!hasRideSkill)
        {
            if (canEff != null)
            {
                canEff.SetActive(false);
            }
            // fillAmount 1 draws the button fully masked, overriding whatever base.ViewCd set.
            mask.fillAmount = 1;
        }
        else if (canEff != null)
        {
            canEff.SetActive(mask.fillAmount == 0);
        }
    }

    protected override void SetCell()
    {
        if (icon == null)
        {
            return;
        }
        if (GameInfo.rideUIId != 0)
        {
            // The table row is read before the bundle load starts; the sprite is assigned in the
            // load callback.
            Base_ride s = Singleton.Instance.DBH.SelectFirstDB<Base_ride>("base_ride", "id=" + GameInfo.rideUIId, string.Empty);
            AppLoad.LoadAsset("icon/ride", "Fight", () =>
            {
                icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/ride", s.urlPic);
            });
        }
        else
        {
            icon.gameObject.SetActive(false);
        }
    }
}
