/// <summary>
/// 连续战斗中一场赢后提示前进
/// </summary>
public class WaveTipVo_go : WaveTipVo
{
    /// <summary>
    /// Next type with the text Go. time is left as WaveTipVo sets it.
    /// </summary>
    public WaveTipVo_go()
    {
        type = WaveTipType.Next;
        text = "Go";
    }
}
