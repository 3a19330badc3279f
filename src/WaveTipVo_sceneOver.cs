/// <summary>
/// 连续战斗换场景时的过场
/// </summary>
public class WaveTipVo_sceneOver : WaveTipVo
{
    public bool isIn;

    public WaveTipVo_sceneOver(bool isIn)
    {
        this.isIn = isIn;
        // Same Next type as the Go tip, but with no text and a time of 0.5.
        type = WaveTipType.Next;
        text = string.Empty;
        time = 0.5f;
    }
}
