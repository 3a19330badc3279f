/*
 * Drives one skill button in the fight HUD: its icon, lock state, cooldown text, radial fill and
 * ready effect. SetData binds a role and a lock flag, sets the icon, lock and tip once, and then
 * draws immediately. Update redraws every frame, but only while GameInfo.isStartFight is set. The
 * slot number selects the skill: -1 and -2 map to fixed keys, and other values index
 * GameInfo.uiSkills.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UISkillButton : MonoBehaviour {

    [SerializeField] private int _skillId;
    [SerializeField] private Text txtSkillCd;
    [SerializeField] protected Image mask;
    [SerializeField] protected Image icon;
    [SerializeField] protected GameObject layerTip;
    [SerializeField] protected Transform tip;
    [SerializeField] protected GameObject _lock;
    [SerializeField] protected ParticleSystem skillCdEff;

    /// <summary>
    /// Returns null when the slot is past the end of GameInfo.uiSkills; for example, slot 3 with 3
    /// entries. hasData then reports false.
    /// </summary>
    protected string skillId {
        get {
            if (_skillId == -1) {
                return "Aoyi";
            }
            if (_skillId == -2) {
                return "Mount";
            }
            if (GameInfo.uiSkills.Count <= _skillId) {
                return null;
            }
            return GameInfo.uiSkills[_skillId];
        }
    }

    private bool isLock;
    public void SetData(IUIRole _data, bool _isLock) {
        data = _data;
        isLock = _isLock;
        SetCell();
        SetLock();
        SetTip();
        View(true);
    }

    /// <summary>
    /// True only when a skill key exists, a role with data is bound, and that role's skills contain
    /// the key.
    /// </summary>
    public bool hasData {
        get {
            if (skillId == null) {
                return false;
            }
            if (data == null || data.Data == null || !data.Data.skills.ContainsKey(skillId)) {
                return false;
            }
            return true;
        }
    }
    protected IUIRole data;

    private void SetTip() {
        if (tip == null) {
            return;
        }
        layerTip.SetActive(false);
    }

    protected virtual void SetLock() {
        if (layerTip != null) {
            layerTip.SetActive(!isLock);
        }
        if (_lock != null) {
            _lock.SetActive(isLock);
        }
    }

    /// <summary>
    /// Exceptions are caught and ignored. After the icon null check, the mask is emptied; without
    /// data, the sprite is cleared and the icon's parent object hidden.
    /// </summary>
    protected virtual void SetCell() {
        try {
            if (icon == null) {
                return;
            }
            mask.fillAmount = 0;
            if (!hasData) {
                icon.sprite = null;
                icon.transform.parent.gameObject.SetActive(false);
                return;
            }
            var vo = data.Data.skills[skillId].bs;
            icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/skill", vo.urlPic);
            icon.transform.parent.gameObject.SetActive(true);
        } catch {
        }
    }

    /// <summary>
    /// The Aoyi slot still shows cooldown in change-play fights even when hasData is false. The
    /// text is rewritten only when the whole-second value changes or mustView is set. The fill is
    /// cd divided by cdMax; for example, 3 of 12 gives 0.25.
    /// </summary>
    protected virtual void ViewCd(bool mustView = false) {
        bool isAoyi = false;
        if (data != null && GameInfo.fightSType.isChangePlay) {
            if (skillId == "Aoyi") {
                isAoyi = true;
            }
        }
        if (!isAoyi && !hasData) {
            if (txtSkillCd != null) {
                txtSkillCd.text = string.Empty;
            }
            return;
        }
        int cd = (int)data.GetCd(skillId);
        if (txtSkillCd != null) {
            if (cd != (int)lastCd || mustView) {
                txtSkillCd.text = cd == 0 ? string.Empty : cd.ToString();
            }
        }
        float fill = 1f * data.GetCd(skillId) / data.GetCdMax(skillId);
        if (mask.fillAmount != fill) {
            mask.fillAmount = fill;
        }
        // Fires on the frame the cooldown goes from non-zero to zero, so the ready effect plays
        // once per cooldown.
        if (skillCdEff != null && lastCd != 0 && data.GetCd(skillId) == 0) {
            ViewCdEff();
        }
        lastCd = data.GetCd(skillId);
    }

    /// <summary>
    /// Stop and Clear before Play restart the particles from the beginning, even if they were still
    /// running.
    /// </summary>
    private void ViewCdEff() {
        skillCdEff.gameObject.SetActive(true);
        skillCdEff.Stop();
        skillCdEff.Clear();
        skillCdEff.Play();
    }

    public void ShowCdEff() {
        if (hasData && data.GetCd(skillId) == 0) {
            ViewCdEff();
        }
    }

    /// <summary>
    /// Hides the effect object once its playback time equals its duration.
    /// </summary>
    private void UpdateSkillCdEff() {
        if (skillCdEff != null && skillCdEff.time == skillCdEff.duration) {
            skillCdEff.gameObject.SetActive(false);
        }
    }

    protected float lastCd;
    private float timeCur = -1f;
    private float timeMax = 1f;

    protected virtual void Update() {
        View(false);
    }

    private void View(bool mustView = false) {
        if (GameInfo.isStartFight) {
            ViewCd(mustView);
            UpdateSkillCdEff();
        }
    }
}
