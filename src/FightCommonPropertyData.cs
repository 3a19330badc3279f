/*
 * Applies the common-battle bonus to a fighter. Enemies pass through unchanged. For other
 * fighters, the pet's Property becomes its FightProperty, raised by science-person bonuses when
 * the stored data has a "plv" entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 挑战属性加成
/// </summary>
public class FightCommonPropertyData : FightBasePropertyData
{
    public FightCommonPropertyData()
        : base()
    {

    }
    protected override void Init()
    {
        base.Init();
        fightType = FightPropetyType.Common;
    }
    public override void SetData(object obj)
    {
        base.SetData(obj);
    }
    public override object Work(object obj, object otherdata = null)
    {
        FightRoleVo vo = obj as FightRoleVo;
        if (roleType=="enemy")
        {
            return vo;
        }
        User_pet petData = vo.userPet;
        Dictionary<string, System.Object> sData = data as Dictionary<string, System.Object>;
        Property p = petData.Property;
        // The "plv" string is parsed into science-person levels. Flat bonuses (last argument 0)
        // are added first, and the percentage set (argument 1) is then applied with *=.
        if (sData != null&&sData.ContainsKey("plv"))
        {
            User_sciencePerson userPerson = new User_sciencePerson();
            userPerson.SetData((string)sData["plv"]);
            Property userPersonProperty = DataPort.sciencePerson.GetFightProperty(userPerson.ListUserPerson, FightStartTypeEnum.Common, 0);
            Property userPersonPropertyPer = DataPort.sciencePerson.GetFightProperty(userPerson.ListUserPerson, FightStartTypeEnum.Common, 1);
            Property targetP = petData.Property.Copy();

            p = p + userPersonProperty;
            p *= userPersonPropertyPer;
        }
        petData.FightProperty = p;
        return vo;
    }
}
