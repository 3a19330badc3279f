/*
 * Dispel. When applied, the data walks every buff on the target's controller and removes each data
 * entry that is in the Called state and has a duration strictly between 0 and 99999. All other
 * entries are left in place.
 */
namespace Battle.Buff
{
    public class DisperseBuffData : BaseBuff.BaseBuffData
    {
        public DisperseBuffData()
        {
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
 
        }
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            for (int i = 0; i < baseBuff.buffController.buffs.Count; i++)
            {
                for (int j = 0; j < baseBuff.buffController.buffs[i].buffs.Count; j++)
                {
                    if ( baseBuff.buffController.buffs[i].buffs[j].state == BuffState.Called)
                    {
                        if (baseBuff.buffController.buffs[i].buffs[j].duration > 0 && baseBuff.buffController.buffs[i].buffs[j].duration < 99999)
                        {
                            // RemoveBuffData runs on the entry, with its owning buff, before the
                            // entry leaves the list.
                            baseBuff.buffController.buffs[i].buffs[j].RemoveBuffData(baseBuff.buffController.buffs[i]);
                            baseBuff.buffController.buffs[i].buffs.RemoveAt(j);
                            // After RemoveAt, the next entry shifts into slot j. Stepping j back
                            // keeps the loop on that entry, so two adjacent removable entries are
                            // both removed.
                            j--;
                        }
                    }
                }
            }
        }
    }


    public class DisperseBuff : BaseBuff
    {
        public DisperseBuff()
        {
        }


        protected override BaseBuffData CreateBuffData()
        {
            return new DisperseBuffData();
        }

    }
}
