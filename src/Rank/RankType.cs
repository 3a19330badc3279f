namespace Rank
{
    /// <summary>
    /// 排行类型
    /// </summary>
    public enum RankType
    {
        /// <summary>
        /// Fight is 0, so an unset RankType means Fight.
        /// </summary>
        Fight,//战斗力
        Pk,//守关
        Lv,//等级
    }
}
