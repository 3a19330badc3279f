/// <summary>
/// 2015年11月10日
/// 回购数据
/// </summary>
public class BuyBackVo
{

    /*****************************************************总表静态数据******************************************************/

    public Base_buyback baseData;

    /// <summary>
    /// 回购装备数据 0:没有得到，还未品鉴，1：已得到回购
    /// </summary>
    public int status;

    /// <summary>
    /// Both arguments must be numeric strings, because int.Parse throws on any other text.
    /// </summary>
    public BuyBackVo(string _baseID, string _status)
    {

        // Find returns null when no base record has the parsed id, which leaves baseData null.
        baseData = DataPort.bugBack.ListBase.Find(p => p.id == int.Parse(_baseID));
        status = int.Parse(_status);

    }

}
