/// <summary>
/// 界面状态; Show is 0: stateTransform is indexed by the value.
/// </summary>
public enum ViewState
{
    Show = 0,
    Hide = 1,
}
