/*
 * Taunt. On application the data sets the controller's isRidicule flag and points the role's
 * attack-target finder at the buff owner. Removal clears the flag. The buff sets the flag again on
 * each active tick, and its AddBuff replaces an earlier entry instead of stacking.
 */
using System;
namespace Battle.Buff
{
    /// <summary>
    /// 嘲讽
    /// </summary>
    public class RidiculeBuffData : BaseBuff.BaseBuffData
    {
        public RidiculeBuffData()
        {
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            baseBuff.buffController.isRidicule = true;
            // owner as RoleBase is null when the owner is not a RoleBase.
            baseBuff.buffController.roleBase.findAtkArm.FindSelectForRidicule(owner as RoleBase);
        }

        public override void RemoveBuffData(BaseBuff buff)
        {
            base.RemoveBuffData(buff);
            // The flag is cleared after the base removal has run.
            buff.buffController.isRidicule = false;
        }
    }


    public class RidiculeBuff : BaseBuff
    {
        public RidiculeBuff()
        {
        }


        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isRidicule = true;
                return true;
            }
            return false;
        }
        protected override TypyOfPosBuffEff typyOfPosBuffEff => TypyOfPosBuffEff.Top;

        protected override BaseBuffData CreateBuffData()
        {
            return new RidiculeBuffData();
        }
        public override BaseBuffData AddBuff(int eid, UnityEngine.Object owner, BuffType type, User_skill_buff data, Property property, object obj)
        {
            // A dead role gets no taunt, and callers receive null.
            if (buffController.roleBase.IsDie)
            {
                return null;
            }
            // The entry at index 0 is dropped before the new one is added. With one entry present,
            // the list ends holding only the newest taunt.
            if (buffs.Count>0)
            {
                buffs.RemoveAt(0);
            }

            buffType = type;
            BaseBuffData bbd = CreateBuffData();
            bbd.property = property;
            bbd.buffType = type;
            InitBaseData(bbd, eid, owner, data);
            buffs.Add(bbd);
            return bbd;
        }
    }
}
