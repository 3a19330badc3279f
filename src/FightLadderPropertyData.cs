/*
 * Applies Ladder-battle bonuses. The pet's Property becomes its FightProperty, plus the Ladder
 * science-person bonuses when the stored data holds "plv". Unlike the common variant, enemies are
 * not skipped.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 阿努比斯属性加成
/// </summary>
public class FightLadderPropertyData : FightBasePropertyData
{
    public FightLadderPropertyData()
        : base()
    {

    }
    protected override void Init()
    {
        base.Init();
        fightType = FightPropetyType.Ladder;
    }
    public override void SetData(object obj)
    {
        base.SetData(obj);
    }
    public override object Work(object obj, object otherdata = null)
    {
        FightRoleVo vo = obj as FightRoleVo;
        User_pet petData = vo.userPet;
        Dictionary<string, System.Object> sData = data as Dictionary<string, System.Object>;
        Property p = petData.Property;
        if (sData != null && sData.ContainsKey("plv"))
        {

            User_sciencePerson userPerson = new User_sciencePerson();
            userPerson.SetData((string)sData["plv"]);
            Property userPersonProperty = DataPort.sciencePerson.GetFightProperty(userPerson.ListUserPerson, FightStartTypeEnum.Ladder, 0);
            Property userPersonPropertyPer = DataPort.sciencePerson.GetFightProperty(userPerson.ListUserPerson, FightStartTypeEnum.Ladder, 1);
            Property targetP = petData.Property.Copy();

            // Flat bonuses are summed into p before the percentage set is applied with *=, and the
            // result replaces FightProperty.
            p = p + userPersonProperty;
            p *= userPersonPropertyPer;
        }
        petData.FightProperty = p;
        return vo;
    }
}
