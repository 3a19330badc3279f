/// <summary>
/// Money types of the top bar's extra slot (MainTop.SetMoneyTypeDic).
/// </summary>
public enum MONEY_TYPE
{
    // gift, the maid's money
    MONEY_MAID = 10,
}
