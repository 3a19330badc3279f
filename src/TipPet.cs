/*
 * Detail panel for a pet given either as a User_pet or a Base_pet. UpdateUI fills the card, stats,
 * career and quality text and skill icons, building stats and a skill list when only the base pet
 * is known. Pressing a skill icon shows a brief tooltip until release, and isOpeningTipBrief keeps
 * one open at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ViewConfig("TipPet", ViewType.Normal, ViewPriority.Mid, false, 0, "prefab/fightingok/UI/setting/petPanel")]
public class TipPet : UIViewController<object>
{
    [SerializeField]
    HeroCard card;
    [SerializeField]
    Text txtBase;
    [SerializeField]
    Text txtProp;
    [SerializeField]
    Text txtInfo;
    [SerializeField]
    GameObject prefabSkillIcon;
    [SerializeField]
    GameObject prefabSkillIconMystery;
    [SerializeField]
    Transform skillCon;

    bool isOpeningTipBrief=false;

    public override void UpdateUI()
    {
        WeakTip.onClickBtnNext(gameObject, "TipPetPanel");
        // Types are matched exactly, so a subclass of either type shows nothing.
        if (data.GetType() == typeof(User_pet))
        {
            var p = data as User_pet;
            card.UserPet = p;
            UpdateUIProperty(p.Property);
            UpdateUIBasePet(p.BasePet);
            UpdateUISkills(p.Skills);
        }else if (data.GetType() == typeof(Base_pet))
        {
            var p = data as Base_pet;
            card.BasePet = p;
            var pParent = new Property(p,false);
            UpdateUIProperty(pParent);
            UpdateUIBasePet(p);
            var skills = new List<User_skill>();
            // Builds one User_skill per base skill, passing 1, the pet id, the skill id and a
            // counter that starts at 1.
            var num = 1;
            foreach(var s in p.skills)
            {
              var us=  new User_skill(1, p.id, s.id, num++);
                skills.Add(us);
            }
            UpdateUISkills(skills);
        }
    }

    void UpdateUIBasePet(Base_pet bPet)
    {
        txtBase.text = Language.Get(113) + ": " + LanguageKit.GetLabel(Number2String.CAREER[bPet.career])+ "\n"+
            Language.Get(114) + ": " + LanguageKit.GetLabel(Number2String.QUALITY[bPet.quality]);
        txtInfo.text = LanguageKit.GetLabel(bPet.info);
    }
    void UpdateUIProperty(Property prop)
    {
        txtProp.text =
            Property.GetFieldName(PropertyField.Hp) + ": " + prop.hp.ToString("N0")+ "\n" +
            Property.GetFieldName(PropertyField.Attack) + ": " + prop.attack.ToString("N0")+ "\n" +
            Property.GetFieldName(PropertyField.PDef) + ": " + prop.pDef.ToString("N0")+ "\n" +
            Property.GetFieldName(PropertyField.MDef) + ": " + prop.mDef.ToString("N0")
        ;
    }

    void UpdateUISkills(List<User_skill> skills)
    {
        // Only children carrying a HeroSkillIcon are removed, so other children of skillCon stay.
        foreach (Transform child in skillCon)
        {
            if (child.GetComponent<HeroSkillIcon>() != null)
                Destroy(child.gameObject);
        }
        foreach(var s in skills)
        {
            // Only skills with equip above zero get an icon, and type 3 uses the mystery prefab.
            if (s.equip > 0)
            {
                // Icons are rebuilt on every UpdateUI after the old ones are removed from skillCon.
                var trans = s.BSkill.type == 3 ? Instantiate(prefabSkillIconMystery).transform : Instantiate(prefabSkillIcon).transform;
                trans.SetParent(skillCon, false);
                trans.localScale = Vector3.one;
                var icon = trans.GetComponent<HeroSkillIcon>();
                icon.UserSkill = s;
                icon.CanDrag(false);
                icon.onPointerDownIcon = OnPointDownSkillIcon;
                icon.onPointerUpIcon = OnPointUpSkillIcon;
            }
        }
    }

    private void OnPointDownSkillIcon(HeroSkillIcon sIcon)
    {
        // Repeated presses while a tooltip is open are ignored until the pointer goes up.
        if (!isOpeningTipBrief)
        {
            var b = sIcon.UserSkill;
            string info = b.Info;
            var vo = new TipBriefVO(b.BSkill.name, info, sIcon.transform.position);
            DataPort.tip.ViewBriefShow(vo);
            isOpeningTipBrief = true;
        }
    }

    private void OnPointUpSkillIcon(HeroSkillIcon sIcon)
    {
        isOpeningTipBrief = false;
        DataPort.tip.ViewBriefHide();
    }

    void HideTipBrief()
    {
        isOpeningTipBrief = false;
        UIViewSwitcher.SetState("TipBrief", ViewState.Hide);
    }

}
