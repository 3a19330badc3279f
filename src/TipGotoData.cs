/// <summary>
/// A notice of the "TipGoto" bar: its text, how long it stays and whether it has a go button.
/// </summary>
public class TipGotoData
{
    public string info = string.Empty;
    /// <summary>
    /// Seconds until the notice closes.
    /// </summary>
    public int closeTime;
    public bool isShowBtn = true;
    public TipGotoType tipGotoType;
}
