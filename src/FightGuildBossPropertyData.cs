/*
 * Computes guild-trial fight stats. The pet's Property gets the BossGuild science-person bonuses
 * when "plv" is present. It is then multiplied by an attack-rate Property, summed from guild
 * courage science and an optional "inspire" value.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///公会试炼属性数据
/// </summary>
public class FightGuildBossPropertyData : FightBasePropertyData
{
    public FightGuildBossPropertyData()
        : base()
    {
        
    }
    protected override void Init()
    {
        base.Init();
        fightType = FightPropetyType.BossGuild;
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
            Property userPersonProperty = DataPort.sciencePerson.GetFightProperty(userPerson.ListUserPerson, FightStartTypeEnum.BossGuild, 0);
            Property userPersonPropertyPer = DataPort.sciencePerson.GetFightProperty(userPerson.ListUserPerson, FightStartTypeEnum.BossGuild, 1);

            p = p + userPersonProperty;
            p *= userPersonPropertyPer;
        }
        //公会试炼的军团科研加成
        Property guildScienceP = new Property();
        if (DataPort.guild.userGuild != null)
        {
			// Count() * 100f / 100f / 100f equals Count() / 100, so 5 courage entries give
			// "{\"attack\":0.05}"; with no guild, only inspire contributes.
			float value = DataPort.guild.userGuild.GetUserGuildScience(GuildScienceType.COURAGE).Count() * 100f / 100f / 100f;
            string str = "{\"attack\":" + value + "}";
            Property guildP = new Property();
            guildP.InitValueFromJson(str, string.Empty,true);
            guildScienceP += guildP;
        }
        if (sData != null && sData.ContainsKey("inspire"))
        {
            string str = "{\"attack\":" + sData["inspire"] + "}";
            Property guildP = new Property();
            guildP.InitValueFromJson(str, string.Empty,true);
            guildScienceP += guildP;
        }
        // _isUpRate is set on the summed Property before the final multiply, and the multiply
        // still runs when neither guild nor inspire added anything.
        guildScienceP._isUpRate = true;
        petData.FightProperty = p * guildScienceP;
        return vo;
    }
}
