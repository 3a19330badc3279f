/*
 * Fills the result panel shown after a pet's growth stage rises, and plays a sound when it starts.
 * UpdateUI binds the pet to the model, then picks one of two layouts. When the new stage unlocks a
 * skill and the pet is not the role, it moves and resizes the base to the skill layout and fills
 * in the skill icon, name and text. Otherwise it uses the plain layout and hides the skill block.
 * It then compares the pet with a copy one stage lower to show the old, new and gained property
 * values.
 */
using DarkTonic.MasterAudio;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class HeroUpFosterSucceed : UIViewController<User_pet>
{
    [SerializeField]
    private HeroModel model;
    [SerializeField]
    private RectTransform baseTransform;
    [SerializeField]
    private RectTransform initBaseTransform;
    [SerializeField]
    private RectTransform skillBaseTransform;
    [SerializeField]
    private GameObject skillObj;
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Text txtInfo;
    [SerializeField]
    private Text txtName;
    /// <summary>
    /// Skill-unlock entry for the current growth stage, or null when this stage unlocks none; it is
    /// looked up again on every UpdateUI.
    /// </summary>
    private Base_skill_open baseSkillOpen;
    [SerializeField]
    private Text[] txt_Property;

    private void Start()
    {
        MasterAudio.PlaySound("StarUp", 1f, null, 0f, null, false, false);
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        this.model.Data = base.data;
        // Only entries of type 1 whose level equals the pet's growth stage count, and the first
        // match wins.
        this.baseSkillOpen = DataPort.pet.ListBaseSkillOpen.Find(d => (d.lv == this.data.grow) && (d.type == 1));
        if ((this.baseSkillOpen != null) && !base.data.IsRole())
        {
            this.baseTransform.SetSize(this.skillBaseTransform.rect.width, this.skillBaseTransform.rect.height);
            this.baseTransform.transform.position = this.skillBaseTransform.position;
            this.skillObj.SetActive(true);
            // sort is one-based, so a sort of 1 reads the pet's first skill.
            User_skill us = base.data.Skills[this.baseSkillOpen.sort - 1];
            Base_skill bs = us.BSkill;
            this.icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/skill", bs.urlPic);
            this.txtInfo.text = us.Info;
            // The verbatim pattern is a backslash followed by n, and each one becomes a real line
            // break.
            this.txtInfo.text = this.txtInfo.text.Replace(@"\n", "\n");
            this.txtName.text = LanguageKit.GetLabel(bs.name);
        }
        else
        {
            this.baseTransform.SetSize(this.initBaseTransform.rect.width, this.initBaseTransform.rect.height);
            this.baseTransform.transform.position = this.initBaseTransform.position;
            this.skillObj.SetActive(false);
        }
        // A copy lowered by one stage gives the before-state without changing the pet being shown.
        User_pet copy = base.data.Copy();
        copy.grow--;
        Property property = new Property(base.data.BasePet, true);
        Property deltaProperty = base.data.Property - copy.Property;
        // Both values scale the same base stats by one stage's phaseUp times growUp. For example,
        // base hp 100 with a factor of 1.5 now and 1.2 before shows 150.0 as the new value and
        // 120.0 as the old one.
        Property maxProperty = property * (base.data.BGrow.phaseUp * base.data.BGrow.growUp);
        Property curProperty = property * (copy.BGrow.phaseUp * copy.BGrow.growUp);
        string suffix = Language.Get(12048, null, '#');
        this.txt_Property[0].text = Property.GetFieldName(PropertyField.Hp) + suffix + ":" + curProperty.hp.ToString("N1") + "\n" + Property.GetFieldName(PropertyField.Attack) + suffix + ":" + curProperty.attack.ToString("N1") + "\n" + Property.GetFieldName(PropertyField.PDef) + suffix + ":" + curProperty.pDef.ToString("N1") + "\n" + Property.GetFieldName(PropertyField.MDef) + suffix + ":" + curProperty.mDef.ToString("N1");
        this.txt_Property[1].text = maxProperty.hp.ToString("N1") + "\n" + maxProperty.attack.ToString("N1") + "\n" + maxProperty.pDef.ToString("N1") + "\n" + maxProperty.mDef.ToString("N1");
        // Gains come from the full properties of the two pets, not from the scaled base figures,
        // and are rounded to whole numbers.
        this.txt_Property[2].text = Property.GetFieldName(PropertyField.Hp) + ": +" + deltaProperty.hp.ToString("N0") + "\n" + Property.GetFieldName(PropertyField.Attack) + ": +" + deltaProperty.attack.ToString("N0") + "\n" + Property.GetFieldName(PropertyField.PDef) + ": +" + deltaProperty.pDef.ToString("N0") + "\n" + Property.GetFieldName(PropertyField.MDef) + ": +" + deltaProperty.mDef.ToString("N0");
    }
}
