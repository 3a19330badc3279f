/// <summary>
/// 前往提示
/// </summary>
public enum TipGotoType
{
    GulfTreasure,
    Flower999,
}
