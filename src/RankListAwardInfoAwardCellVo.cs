/// <summary>
/// Wraps one Base_newrank_award record, the only data it carries.
/// </summary>
public class RankListAwardInfoAwardCellVo
{
    public Base_newrank_award baseData;
}
