namespace Battle.Buff
{
    /// <summary>
    /// 计时 buff：到时移除，回调由 TimeHandleBuffData 带
    /// </summary>
    public class TimeHandleBuff : BaseBuff
    {
        protected override BaseBuffData CreateBuffData()
        {
            return new TimeHandleBuffData();
        }
    }
}
