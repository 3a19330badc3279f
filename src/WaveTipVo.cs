/// <summary>
/// 波次提示内容
/// </summary>
public class WaveTipVo
{
    public WaveTipType type;
    /// <summary>
    /// 配置里写的提示语（为空时按 type 显示）
    /// </summary>
    public string text = string.Empty;
    public float time = 1.5f;

    public string Text
    {
        get { return string.IsNullOrEmpty(text) ? type.ToString() : text; }
    }
}
